/*
 * Keeps one persistent ad controller across scene loads, starts the Heyzap SDK, prefetches
 * incentivized, video and interstitial ads, and re-raises the SDK's display callbacks as static C#
 * events. The video and incentivized show methods call the SDK only when it reports an ad
 * available, while the interstitial and banner calls go straight through. Other scripts subscribe
 * to the Show, Hide and Fail events to react when an ad opens, closes or fails.
 */
using UnityEngine;
using Heyzap;

public class HeyzapManager : MonoBehaviour
{
    [SerializeField]
    private bool heyzapTest;

    public delegate void AdEvent();

    public static event AdEvent OnInterstitialShow;
    public static event AdEvent OnInterstitialHide;
    public static event AdEvent OnInterstitialFail;

    public static event AdEvent OnIncentivizedShow;
    public static event AdEvent OnIncentivizedHide;
    public static event AdEvent OnIncentivizedFail;

    public static HeyzapManager instance;

    #region SingletonCreation

    /// <summary>
    /// The first instance claims the singleton and survives scene loads; any later copy destroys
    /// its GameObject and returns before Init, so duplicates never start the SDK from Awake.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Init();
    }
    #endregion

    public void ShowMediationTest()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    public void Init()
    {
        // The heyzapTest flag picks which publisher ID string Start receives; both paths pass
        // FLAG_NO_OPTIONS.
        if(heyzapTest)
            HeyzapAds.Start("", HeyzapAds.FLAG_NO_OPTIONS);
        else
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

        // Fetching right after Start queues each ad type so later IsAvailable checks have
        // something to report.
        HZIncentivizedAd.Fetch();
        HZVideoAd.Fetch();
        HZInterstitialAd.Fetch();
        SetIncentivizedListener();
        SetInterstitialListener();
    }

    public void ShowVideoAd()
    {
        if (HZVideoAd.IsAvailable())
            HZVideoAd.Show();
    }

    public void ShowInterstitialAd()
    {
        HZInterstitialAd.Show();
    }

    public void ShowIncentivizedAd()
    {
        if(HZIncentivizedAd.IsAvailable())
            HZIncentivizedAd.Show();
    }

    public void ShowBannerAdTop()
    {
        var showOptions = new HZBannerShowOptions();
        showOptions.Position = HZBannerShowOptions.POSITION_TOP;
        HZBannerAd.ShowWithOptions(showOptions);
    }

    public void ShowBannerAdBot()
    {
        var showOptions = new HZBannerShowOptions();
        showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
        HZBannerAd.ShowWithOptions(showOptions);
    }

    public void HideBannerAd()
    {
        HZBannerAd.Hide();
    }

    public void DestroyBannerAd()
    {
        HZBannerAd.Destroy();
    }

    #region NormalAdListener

    private void SetInterstitialListener()
    {
        HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // The SDK reports its state as a string; only "show", "hide" and "failed" are
            // forwarded, each to its event when it has subscribers, and the ad tag is ignored.
            if (adState.Equals("show") && OnInterstitialShow != null)
                OnInterstitialShow.Invoke();
            if (adState.Equals("hide") && OnInterstitialHide != null)
                OnInterstitialHide.Invoke();
            if (adState.Equals("failed") && OnInterstitialFail != null)
                OnInterstitialFail.Invoke();
        };
        HZInterstitialAd.SetDisplayListener(listener);
    }

    private void SetIncentivizedListener()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show") && OnIncentivizedShow != null)
                OnIncentivizedShow.Invoke();
            if (adState.Equals("hide") && OnIncentivizedHide != null)
                OnIncentivizedHide.Invoke();
            if (adState.Equals("failed") && OnIncentivizedFail != null)
                OnIncentivizedFail.Invoke();
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }
    #endregion
}
