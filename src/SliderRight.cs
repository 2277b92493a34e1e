/*
 * Moves this object to the right at speed units per second while activated, stopping once it
 * reaches the x of a limit Transform if one has been received. Activation follows game events: it
 * turns on at level reset, and off on player death, on going home, or on
 * FuentonTriggerReaction.OnPlayerReached.
 */
using UnityEngine;

public class SliderRight : MonoBehaviour {

    bool activated;

    [SerializeField]
    float speed;

    Transform limit;

    [SerializeField]
    bool hasCamera;

    void Update () {
        if (activated)
        {
            // With no limit the movement is unbounded. Once the object passes the limit it stops
            // without snapping back.
            if(limit == null || transform.position.x < limit.position.x)
            {
                transform.position += Vector3.right * speed * Time.deltaTime;
            }
        }
	}

    #region events
    void TakeCameraLimit(Transform camLimit)
    {
        limit = camLimit;
    }

    public void Activate()
    {
        activated = true;
    }

    public void Deactivate()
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
        PlayerHealth.OnPlayerDeath += Deactivate;
        GameManager.OnLevelReset += Activate;
        GameManager.OnGoingHome += Deactivate;
        FuentonTriggerReaction.OnPlayerReached += Deactivate;
        // Only objects with hasCamera set listen for CameraLimit events, so other objects never
        // receive a limit.
        if (hasCamera)
        {
            CameraLimit.OnCameraLimitEnabled += TakeCameraLimit;
        }
        
    }

    void UnSubscribe()
    {
        PlayerHealth.OnPlayerDeath -= Deactivate;
        GameManager.OnLevelReset -= Activate;
        GameManager.OnGoingHome -= Deactivate;
        FuentonTriggerReaction.OnPlayerReached -= Deactivate;
        if (hasCamera)
        {
            CameraLimit.OnCameraLimitEnabled -= TakeCameraLimit;
        }
    }
    #endregion
}
