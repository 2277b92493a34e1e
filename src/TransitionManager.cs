/*
 * Plays the level-end and result-screen transitions. When FuentonTriggerReaction reports the
 * player reached it, the FullTransition trigger fires, and TransitionToResult sets the result
 * state before triggering CloseOpenStateChange.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    [SerializeField]
    private Animator bandejaAnimator;
    [SerializeField]
    private Animator transitionAnimator;
    [SerializeField]
    private Animator myAnim;
    [SerializeField]
    private StateTransition trans;

    private void LevelEnding()
    {
        myAnim.SetTrigger("FullTransition");
    }

    public void TransitionToResult()
    {
        // Writing currentState directly skips TransitionToState's own "Transition" trigger; the
        // stored value is what GoToCurrentState applies the next time it runs.
        trans.currentState = State.ST_RESULT;
        transitionAnimator.SetTrigger("CloseOpenStateChange");
    }

    private void RunBandeja()
    {
        bandejaAnimator.SetTrigger("ShootOnce");
    }

    private void CloseOpenTransition()
    {
        transitionAnimator.SetTrigger("CloseOpen");
    }

    #region Event Subscription
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        FuentonTriggerReaction.OnPlayerReached += LevelEnding;
    }

    private void Unsubscribe()
    {
        FuentonTriggerReaction.OnPlayerReached -= LevelEnding;
    }
    #endregion
}
