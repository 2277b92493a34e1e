/*
 * Runs the midpoint of the screen transition: an optional interstitial first, then the state
 * switch through OnMidTransition, then the "Open" animation.
 */
using UnityEngine;

public class TransitionAnimHelper : MonoBehaviour
{
    public delegate void MidTransition();
    public MidTransition OnMidTransition;

    [SerializeField]
    private Animator anim;

    public void Trans()
    {
        // The ad shows only when the manager exists, asks for one and an interstitial is ready;
        // otherwise Continue runs at once.
        if(CustomAdManager.instance != null && CustomAdManager.instance.ShouldShowAd() && Heyzap.HZInterstitialAd.IsAvailable())
        {
            CustomAdManager.instance.InterTransitionAd(Continue);
        }
        else
        {
            Continue();
        }
    }

    public void Continue()
    {
        if (OnMidTransition != null)
            OnMidTransition.Invoke();
        if(CustomAdManager.instance != null)
            CustomAdManager.instance.AlreadyContinued();
        anim.SetTrigger("Open");
    }
}
