/*
 * A projectile hazard that, once armed by a level reset, fires when the player enters its trigger
 * detector. It notifies listeners through the static OnWarning event and drives the Animator's
 * warning and flight phases. Awake shows the sprite that matches type and mirrors it for
 * direction. It also places the detector to the left (negative local x) by the distance the player
 * covers during warning plus flight. StartedFlight and FinishedFlight are public, and midflight
 * tells Respawn whether the animation needs resetting.
 */
using UnityEngine;

public class Proyectil : MonoBehaviour
{

    [SerializeField]
    Animator anim;
    [SerializeField]
    float playerSpeed;

    [SerializeField]
    Transform triggerDetector;

    [SerializeField]
    float warningTime = 1;

    [SerializeField]
    float flightTime = 0.5f;

    [SerializeField]
    string playerTag = "Player";

    bool activated;

    public GameObject[] sprites;

    public SpriteType type;

    public bool right = true;

    bool midflight;

    #region events
    public delegate void AnimProjectile(float time, float height, bool right);
    public static event AnimProjectile OnWarning;
    
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (activated && collision.CompareTag(playerTag))
        {
            // The projectile is disarmed before firing, so it fires once per reset.
            activated = false;
            StartShooting();
        }
    }

    /// <summary>
    /// Method to start sound instantly and animation
    /// </summary>
    void StartShooting()
    {
        //start sound
        if(OnWarning != null)
        {
            // Listeners receive a delay of the warning time plus half the flight time. With the
            // defaults this is 1 + 0.5 / 2 = 1.25 seconds.
            OnWarning(warningTime + flightTime / 2 , transform.position.y, right);
        }
        
        // These parameters hold reciprocals of durations. warningTime 1 gives 1, and flightTime
        // 0.5 gives 1 / 1.25 = 0.8.
        anim.SetFloat("Warning", 1/ warningTime);
        anim.SetFloat("Flight", 1/ (flightTime *2.5f));
        anim.SetBool("Right", right);
        anim.SetTrigger("Shoot");
    }

    void Respawn()
    {
        if (midflight)
        {
            midflight = false;
            anim.SetTrigger("Respawn");
        }
        activated = true;
    }

    /// <summary>
    /// Adjust the player trigger according to the speed of the player and the timings
    /// </summary>
    void SetTriggerPosition()
    {
        // Example: playerSpeed 4 with the default timings gives 4 * 1 + 4 * 0.5 = 6, so the
        // detector sits at local (-6, 0).
        triggerDetector.localPosition = (Vector2.zero - Vector2.right * (playerSpeed * warningTime + playerSpeed * flightTime));
        triggerDetector.gameObject.SetActive(true);
    }


    public void StartedFlight()
    {
        midflight = true;
    }
    
    public void FinishedFlight()
    {
        midflight = false;
    }


    public enum SpriteType : int
    {
        Cuchilla,
        Cuchillo,
        CuchiTenedor,
    }

    private void Awake()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            // Only the element whose index equals the enum value is shown, so the order of sprites
            // must follow SpriteType.
            sprites[i].SetActive(i == (int)type);

            if ((int)type == i)
            {
                Vector3 tScale = sprites[i].transform.localScale;
                tScale.x = right ? 1 : -1;
                sprites[i].transform.localScale = tScale;
            }
        }

        SetTriggerPosition();

        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        GameManager.OnLevelReset += Respawn;
    }

    void Unsubscribe()
    {
        GameManager.OnLevelReset -= Respawn;
    }
}
