/*
 * Drives the camera Animator from game events: player death fires the "Shake" trigger and going
 * home fires "Stop". Handlers are attached in Awake and removed in OnDestroy, so the static events
 * drop their reference when this object is destroyed.
 */
using UnityEngine;

public class CameraAnimationManager : MonoBehaviour
{
    [SerializeField] private Animator anim;

    private void StartShaking()
    {
        anim.SetTrigger("Shake");
    }

    private void StopShaking()
    {
        anim.SetTrigger("Stop");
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
        PlayerHealth.OnPlayerDeath += StartShaking;
        GameManager.OnGoingHome += StopShaking;
    }

    private void Unsubscribe()
    {
        PlayerHealth.OnPlayerDeath -= StartShaking;
        GameManager.OnGoingHome -= StopShaking;
    }
    #endregion
}
