/*
 * Drives one cat in a vertical stack of cats through a Rigidbody2D. Each Update recomputes contact
 * flags from raycasts and the linked upperCat and lowerCat: on a cat, under a cat, grounded,
 * rising, falling and blocked above. When the jump button is pressed, the stack jumps together.
 * Start divides the Inspector values by pixelsPerUnit, so tuning is done in pixel units, and
 * FixedUpdate caps downward speed. Static game events switch the cat between active, dead and
 * going-home states; activated gates jumping and controlable gates input.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Platformer : MonoBehaviour {

    [SerializeField]
    private Rigidbody2D myRb;

    [SerializeField]
    private int pixelsPerUnit;

    [SerializeField]
    private float jumpStrenght;

    [SerializeField]
    private float gravity;

    [SerializeField]
    private float maxFallSpeed;

    [SerializeField]
    private float groundedDistance;

    [SerializeField]
    private float groundedOffset;

    [SerializeField]
    private Vector2 velocityOnDeath;

    [SerializeField]
    private LayerMask catLayer;

    [SerializeField]
    private GameObject visuals;

    [SerializeField]
    UnityEngine.Events.UnityEvent JumpUEv;

    //sensitives var, to translate rigidbody2d values
    float m_maxSpeed;
    float m_jumpStrenght;
    float m_gravity;
    float m_maxFallSpeed;
    Vector2 m_velocityOnDeath;

    //references
    public Platformer upperCat;
    public Platformer lowerCat;

    //transforms
    public Transform bottom;
    public Transform top;

    #region hidden vars

    /// <summary>
    /// activated turns false after death or going home. controlable starts false and becomes true
    /// only through Respawn, so input is ignored until GameManager.OnLevelReset fires.
    /// </summary>
    bool activated = true;
    bool controlable;

    /// <summary>
    /// Horizontal localPosition captured in Start. While the cat is controllable, Update pins x
    /// back to this value so the cat cannot drift sideways.
    /// </summary>
    float originalX;
    [HideInInspector]
    public bool isGrounded;
    [HideInInspector]
    public bool isUnderSomething;
    [HideInInspector]
    public bool isUnderCat;
    [HideInInspector]
    public bool isOverCat;
    [HideInInspector]
    public bool isJumping;
    [HideInInspector]
    public bool isFalling;
    #endregion

    #region Editor vars
    [SerializeField]
    float hitTopDistance = 0.2f;

    [SerializeField]
    float hitTopOffset = 1.95f;

    [SerializeField]
    string jumpButton;

    #endregion
    #region Vectors

    /// <summary>
    /// Ray origins are offset along world up from the pivot: groundedOffset for the downward ground
    /// probe, and hitTopOffset (1.95 by default) for the upward head probe.
    /// </summary>
    Vector3 groundedCheckPos
    {
        get { return transform.position + Vector3.up * groundedOffset; }
    }
    Vector3 hitTopCheckPos
    {
        get { return transform.position + Vector3.up * hitTopOffset; }
    }
    #endregion 

    void Start () {


        originalX = transform.localPosition.x;

        //Physics2d sensitives values to sense
        m_jumpStrenght = jumpStrenght / pixelsPerUnit;
        m_gravity = gravity / pixelsPerUnit;
        m_maxFallSpeed = maxFallSpeed / pixelsPerUnit;
        m_velocityOnDeath = velocityOnDeath / pixelsPerUnit;

        //gravity
        myRb.gravityScale = m_gravity;

    }

    private void FixedUpdate()
    {
        //Fall speed limit
        if (myRb.velocity.y < -m_maxFallSpeed)
        {
            myRb.velocity = new Vector2(myRb.velocity.x, -m_maxFallSpeed);
        }
    }

    void Update () {
        //Check relatives between cats
        CheckOverCat();
        CheckUnderCat();

        //check if grounded
        CheckGrounded();

        //check if it's jumping or falling
        CheckIsJumping();
        CheckIsFalling();

        //check if it's under something
        CheckUnderSomething();

        // Dead, going-home, or not-yet-respawned cats neither jump nor get their x pinned.
        if (controlable && activated)
        {
            //jump with the jump button
            if (CrossPlatformInputManager.GetButtonDown(jumpButton))
            {
                JumpAll();
            }

            //freeze the horizontal movement
            Vector3 auxV = transform.localPosition;
            auxV.x = originalX;
            transform.localPosition = auxV;
        }
    }

    /// <summary>
    /// Jump if possible, the cat on top of mine and makes the lower cat to fall
    /// </summary>
    void JumpAll()
    {
        //check for death
        if (!activated)
        {
            return;
        }

        // JumpUEv fires only when this cat itself can jump. Jump is called either way and repeats
        // the same check.
        if (CanJump())
        {
            if (JumpUEv != null)
            {
                JumpUEv.Invoke();
            }
        }

        Jump();

        //if its the cat on the use, make the ones above jump and the lower cat fall
        if (isGrounded)
        {
            if (upperCat && upperCat.isOverCat)
            {
                
                upperCat.Jump();

                if (upperCat.upperCat && upperCat.upperCat.isOverCat)
                {
                    upperCat.upperCat.Jump();
                }
            }

            if (lowerCat)
            {

                lowerCat.Fall();
            }
        }
    }

    #region Steps
    /// <summary>
    /// Applies jump strenght on Y
    /// </summary>
    public void Jump()
    {
        if (CanJump())
        {
            // This replaces the whole velocity, so any horizontal speed is zeroed.
            myRb.velocity = Vector2.up * m_jumpStrenght;
        }

    }

    /// <summary>
    /// Is grounded and its availible
    /// </summary>
    /// <returns></returns>
    private bool CanJump()
    {
        // A cat with something overhead may still jump if that something is its own upper cat,
        // since that cat is launched in the same JumpAll.
        return isGrounded && (isUnderCat || !isUnderSomething);
    }

    public void Fall()
    {
        // Sets a downward velocity equal in size to the jump speed, whether or not the cat is
        // grounded.
        myRb.velocity = Vector2.up * m_jumpStrenght * -1;
    }
    #endregion

    #region Checks
    /// <summary>
    /// Checks if gravity should be applied
    /// </summary>
    void CheckGrounded()
    {
        // The raycast uses no layer mask, so any collider within groundedDistance below the probe
        // point counts as ground.
        if (Physics2D.Raycast(groundedCheckPos, Vector2.up * -1, groundedDistance))
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }

    void CheckUnderSomething()
    {
        if (Physics2D.Raycast(hitTopCheckPos, Vector2.up, hitTopDistance))
        {
            isUnderSomething = true;
        } else
        {
            isUnderSomething = false;
        }
    }

    void CheckOverCat()
    {
        if(lowerCat != null)
        {
            // Gap between this cat's bottom marker and the lower cat's top marker. A gap of
            // groundedDistance or less, including overlap (a negative gap), counts as resting on
            // it.
            isOverCat = bottom.position.y - lowerCat.top.position.y <= groundedDistance;
        }
        else
        {
            isOverCat = false;
        }
    }

    void CheckUnderCat()
    {
        if (upperCat != null)
        {
            // Taken from the upper cat's own flag rather than measured here.
            isUnderCat = upperCat.isOverCat;
        }
        else
        {
            isUnderCat = false;
        }
    }

    void CheckIsJumping()
    {
        // The 0.1 dead zone keeps tiny vertical jitter from flipping these flags. Speeds between
        // -0.1 and 0.1 set neither jumping nor falling.
        isJumping = myRb.velocity.y > 0.1f;
    }

    void CheckIsFalling()
    {
        isFalling = myRb.velocity.y < -0.1f;
    }
    #endregion

    #region Events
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
        PlayerHealth.OnPlayerDeath += Death;
        GameManager.OnLevelReset += Respawn;
        GameManager.OnGoingHome += DisableGoingHome;
        MetaTriggerReaction.OnPlayerReached += DeactivateControls;
        FuentonTriggerReaction.OnPlayerReached += DisableVisuals;
    }

    void UnSubscribe()
    {
        PlayerHealth.OnPlayerDeath -= Death;
        GameManager.OnLevelReset -= Respawn;
        GameManager.OnGoingHome -= DisableGoingHome;
        MetaTriggerReaction.OnPlayerReached -= DeactivateControls;
        FuentonTriggerReaction.OnPlayerReached -= DisableVisuals;
    }

    void DisableVisuals()
    {
        visuals.SetActive(false);
    }

    void EnableVisuals()
    {
        visuals.SetActive(true);
    }

    /// <summary>
    /// Disables jumping and launches the cat with half the death velocity, which Start has already
    /// scaled by pixelsPerUnit.
    /// </summary>
    void Death()
    {
        activated = false;
        myRb.velocity = m_velocityOnDeath / 2f;
    }

    /// <summary>
    /// Clears the contact flags so stale values do not carry over before the next Update recomputes
    /// them, then restores input and visuals.
    /// </summary>
    void Respawn()
    {
        activated = true;
        isGrounded = false;
        isUnderSomething = false;
        isUnderCat = false;
        isOverCat = false;
        isJumping = false;
        ActivateControls();
        EnableVisuals();
    }

    void DeactivateControls()
    {
        controlable = false;
    }

    void ActivateControls()
    {
        controlable = true;
    }

    /// <summary>
    /// Freezes the body: velocity goes to zero and the body becomes kinematic, so gravity stops
    /// moving it, and jumping and input are switched off.
    /// </summary>
    void DisableGoingHome()
    {
        myRb.velocity = Vector2.zero;
        myRb.isKinematic = true;
        activated = false;
        DeactivateControls();
    }
    #endregion
}
