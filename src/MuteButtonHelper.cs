/*
 * Keeps exactly one of the mute and unmute buttons visible: the saved AudioMuted flag sets the
 * starting state in Awake, and AudioManager's mute-change event updates it afterwards.
 */
using UnityEngine;
using SecPlayerPrefs;

public class MuteButtonHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject muteButton;
    [SerializeField]
    private GameObject unmuteButton;

    private void ChangeState(bool muted)
    {
        // When muted, only the unmute button shows.
        muteButton.SetActive(!muted);
        unmuteButton.SetActive(muted);
    }

    #region Event Subscription

    private void Awake()
    {
        ChangeState(SecurePlayerPrefs.GetBool("AudioMuted"));
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        AudioManager.OnMutedStateChange += ChangeState;
    }

    private void Unsubscribe()
    {
        AudioManager.OnMutedStateChange -= ChangeState;
    }
    #endregion
}
