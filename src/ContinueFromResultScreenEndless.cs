/*
 * Handles the endless-mode result screen: revive from the stored checkpoint, possibly after a
 * rewarded video, or restart from scratch. The video button shows only when a checkpoint exists
 * and a rewarded ad is available, checked in Awake and after each player death.
 */
using UnityEngine;

public class ContinueFromResultScreenEndless : MonoBehaviour
{
    [SerializeField] 
    private GameObject videoRewardButton;

    public delegate void PlayerRevived();
    public static event PlayerRevived OnPlayerRevived;

    public void WatchVideoRewardAd()
    {
        // Without an ad manager the revive runs at once; otherwise it runs as the rewarded ad's
        // callback.
        if(CustomAdManager.instance != null)
            CustomAdManager.instance.RewardedVideoAd(ContinueFromCheckpoint);
        else
            ContinueFromCheckpoint();
    }

    public void ContinueFromCheckpoint()
    {
        GameManager.instance.StartFakeTransition();
        if(OnPlayerRevived != null)
            OnPlayerRevived();
    }

    public void ContinueRestart()
    {
        // Clearing the checkpoint lets components that check it, such as the tile pooler and the
        // coin counter, treat the next reset as a fresh start.
        Checkpoint.currentCheckpoint = null;
        GameManager.instance.StartFakeTransition();
    }


    private void CheckIfButtonShouldBeActive()
    {
        videoRewardButton.SetActive(Checkpoint.currentCheckpoint != null && Heyzap.HZIncentivizedAd.IsAvailable());
    }

    #region Event Subscription
    private void Awake()
    {
        CheckIfButtonShouldBeActive();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        PlayerHealth.OnPlayerDeath += CheckIfButtonShouldBeActive;
    }

    private void Unsubscribe()
    {
        PlayerHealth.OnPlayerDeath -= CheckIfButtonShouldBeActive;
    }
    #endregion
}
