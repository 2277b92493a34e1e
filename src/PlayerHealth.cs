/*
 * Detects the player touching a trigger tagged hazardTag. It moves and triggers a splash animator,
 * then broadcasts death through the static OnPlayerDeath delegate and a serialized UnityEvent. The
 * static activated flag is shared by every PlayerHealth instance. It starts false, is set by
 * GameManager.OnLevelReset and cleared on the first hit, so later hits are ignored until the next
 * reset.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public delegate void Playerdeath();
    public static Playerdeath OnPlayerDeath;

    [SerializeField]
    UnityEngine.Events.UnityEvent OnPlayerDeathUEv;

    [SerializeField]
    string hazardTag;

    [SerializeField]
    Animator hitSplash;

    static bool activated;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (PlayerHealth.activated && other.CompareTag(hazardTag))
        {
            // Places the splash half a unit above this object.
            hitSplash.transform.position = transform.position + Vector3.up * 0.5f;
            hitSplash.SetTrigger("Splash");
            if (OnPlayerDeath != null)
            {
                OnPlayerDeath();
            }
            if (OnPlayerDeathUEv != null)
            {
                OnPlayerDeathUEv.Invoke();
            }
            Deactivate();
        }

    }

    #region events
    void Activate()
    {
        activated = true;
    }

    static void Deactivate()
    {
        activated = false;
    }

    void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        GameManager.OnLevelReset += Activate;
    }

    void UnSubscribe()
    {
        GameManager.OnLevelReset -= Activate;
    }
    #endregion
}
