/*
 * Decides when to show ads: Heyzap interstitials between transitions, a top AdMob banner during
 * the "GamePlay" state, and rewarded videos. Game events keep playerDead and levelJustEnded
 * current. ShouldShowAd allows an interstitial only after a death or a level end, outside the
 * editor and endless mode, without NoAds, and once TimeBetweenAds seconds have passed since the
 * last ad. InterTransitionAd always hands control back through the given callback: at once when no
 * ad is shown, otherwise when the ad fails or hides and from a two-second timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Heyzap;
using GoogleMobileAds.Api;

public class CustomAdManager : MonoBehaviour
{
	public static CustomAdManager instance;
	[SerializeField]
	private float TimeBetweenAds = 120;
	private static AdFinished OnAdFinished;
	public delegate void AdFinished();

	private float lastTimeAd = 0;

	[SerializeField]
	private GameObject debugTextWrapper;
	[SerializeField]
	private Text debugText;

	private bool bannerLoaded = false;
	private BannerView bannerView;

	private bool playerDead = false;
	private bool levelJustEnded = false;



	void Awake()
	{
		if( instance == null )
		{
			instance = this;
			DontDestroyOnLoad( gameObject );
		}
		else if( instance != this )
		{
			Destroy( gameObject );
			return;
		}

		// Starting at minus half the interval lets the first interstitial come earlier: with 120,
		// one is allowed once Time.time exceeds 60.
		lastTimeAd = -TimeBetweenAds / 2;

		Subscribe();
	}

	void Start ()
	{
		
	}

	void OnDestroy()
	{
		Unsubscribe();
	}

	void Subscribe()
	{
		PlayerHealth.OnPlayerDeath += PlayerJustDied;
		GameManager.OnLevelReset += PlayerJustRespawned;
		GameManager.OnGoingHome += PlayerJustRespawned;
		GameManager.OnLevelEnd += LevelEnded;
		// Any state change clears levelJustEnded, so a level end only counts until the next state
		// change.
		StateTransition.OnStateChange += NotLevelEnded;
		StateTransition.OnStateChange += BannerByState;
    }

	void Unsubscribe()
	{
		PlayerHealth.OnPlayerDeath -= PlayerJustDied;
		GameManager.OnLevelReset -= PlayerJustRespawned;
		GameManager.OnGoingHome -= PlayerJustRespawned;
		GameManager.OnLevelEnd -= LevelEnded;
		StateTransition.OnStateChange -= NotLevelEnded;
		StateTransition.OnStateChange -= BannerByState;
	}

	public void ShowEndLevelAd()
	{
		HZInterstitialAd.SetDisplayListener( EndLevelAdEvent );
		HeyzapManager.instance.ShowInterstitialAd();
	}

	void EndLevelAdEvent(string adState, string adTag)
	{
	}

	void EndLevelAdHide()
	{
		HeyzapManager.OnInterstitialFail -= EndLevelAdHide;
		HeyzapManager.OnInterstitialHide -= EndLevelAdHide;
	}

	/// <summary>
	/// With NoAds set the banner is removed in every state; otherwise only "GamePlay" requests one.
	/// </summary>
	void BannerByState( string st )
	{
		if( !SaveManager.NoAds)
		{
			if( st == "GamePlay" )
				RequestBanner();
			else
				DestroyAdmobBanner();
		}
		else
		{
			DestroyAdmobBanner();
		}
	}

	void EndLevelAdShow()
	{
		HeyzapManager.OnInterstitialShow -= EndLevelAdShow;
	}

	public void RequestBanner()
	{
		// The previous view is destroyed first so a new request does not leave an earlier banner
		// on screen.
		DestroyAdmobBanner();
		Debug.Log( "requesting banner" );
		string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		bannerView = new BannerView( adUnitId, AdSize.SmartBanner, AdPosition.Top );
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd( request );
	}

	public void DestroyAdmobBanner()
	{
		Debug.Log( "destroying banner" );
		if( bannerView != null )
		{
			bannerView.Destroy();
		}
	}

	public void InterTransitionAd( AdFinished adFinishedDo )
	{
		if( ShouldShowAd() )
		{
			// The listener is set before the availability check; on "failed" or "hide" it requests
			// the banner again and runs the callback.
			HZInterstitialAd.SetDisplayListener( ( string adState, string adTag ) =>
			{
				if (  adState.Equals( "failed" ) || adState.Equals( "hide" ) )
				{
					RequestBanner();
					adFinishedDo();
				}
			} );

			if( HZInterstitialAd.IsAvailable())
			{
				DestroyAdmobBanner();
                lastTimeAd = Time.time;
				HZInterstitialAd.Show();
				// The stored callback is run by RunOnAdFinished two seconds later as well, so the
				// listener and this timer can both call back; AlreadyContinued clears only the
				// stored one.
				OnAdFinished = adFinishedDo;
				Invoke( "RunOnAdFinished", 2.0f );
			}
			else
			{
                adFinishedDo();
			}
		}
		else
		{
	        adFinishedDo();
		}
	}

	private void RunOnAdFinished()
	{
		if( OnAdFinished != null )
			OnAdFinished.Invoke();
	}

	public void AlreadyContinued()
	{
		OnAdFinished = null;
	}

	public bool ShouldShowAd()
	{
		Debug.Log("Asking for Ad " + playerDead + " - " + levelJustEnded + " - " + SaveManager.NoAds + " - " + ( Time.time > lastTimeAd + TimeBetweenAds ) );
		if( SaveManager.NoAds )
			return false;

		if( Application.isEditor )
			return false;

		if( LevelManager.IsEndlessMode() )
			return false;

		// With TimeBetweenAds 120 and the last ad at 200, an ad after a death is allowed only once
		// Time.time passes 320.
		if( playerDead || levelJustEnded )
		{
			if( Time.time > lastTimeAd + TimeBetweenAds )
				return true;
			else
				return false;
		}

		return false;
	}

	void PlayerJustDied()
	{
		playerDead = true;
	}

	void PlayerJustRespawned()
	{
		playerDead = false;
	}

	void LevelEnded()
	{
		levelJustEnded = true;
	}

	void NotLevelEnded( string st )
	{
		levelJustEnded = false;
	}

	public void ShowMediationTest()
	{
		HeyzapManager.instance.ShowMediationTest();
	}

	public void ToggleDebugText()
	{
		debugTextWrapper.SetActive( !debugTextWrapper.activeSelf );
	}

	public void RewardedVideoAd( AdFinished adFinishedDo )
	{
		// When no incentivized ad is available nothing happens and the callback is never run.
		if( HZIncentivizedAd.IsAvailable() )
		{
			HZIncentivizedAd.AdDisplayListener listener = ( string adState, string adTag ) =>
			{
				// Only a completed view runs the callback; every other state just gets appended to
				// the debug text.
				if( adState.Equals( "incentivized_result_complete" ) )
				{
					// The user has watched the entire video and should be given a reward.
					adFinishedDo();
				}

				if ( adState.Equals( "incentivized_result_incomplete" ))
				{
					// The user did not watch the entire video and should not be given a reward.
				}
				debugText.text += "\n" + adState;
			};

			HZIncentivizedAd.SetDisplayListener( listener );

			HZIncentivizedShowOptions options = new HZIncentivizedShowOptions();
			options.Tag = "RewardedEndlessMode";
			HZIncentivizedAd.ShowWithOptions( options );
		}
	}
}
