/*
 * Mirrors the state of one Platformer cat into its Animator each frame and answers pose queries
 * that are used to keep several cats' sit and walk cycles in step. Update copies the platformer's
 * flags into animator bools. Grounded comes from CheckGrounded, which treats a cat standing on
 * another cat as grounded only when the cat beneath it, or the one below that, is grounded. Death
 * and Respawn are subscribed to the static PlayerHealth and GameManager events. They toggle both
 * the IsDead bool and the isDead field, which IsSitting and IsWalkingAndBot check.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatAnimatorHelper : MonoBehaviour
{

    [SerializeField]
    private Animator anim;

    [SerializeField]
    private Platformer platformer;

    /// <summary>
    /// Set by Death and cleared by Respawn; while it is true, IsSitting and IsWalkingAndBot return
    /// false.
    /// </summary>
    private bool isDead;

    private bool debug;

    //Strings
    const string CATONTOP = "CatOnTop";
    const string CATONBOT = "CatOnBot";
    const string GROUNDED = "Grounded";
    const string ISJUMPING = "IsJumping";
    const string ISFALLING = "IsFalling";
    const string ISDEAD = "IsDead";

    const string DEATH = "Death";
    const string HITTOP = "HitTop";
    const string RESPAWN = "Respawn";
    const string JUMP = "Jump";

    void Update()
    {
        //bools
        anim.SetBool(ISJUMPING, platformer.isJumping);
        anim.SetBool(GROUNDED, CheckGrounded());
        anim.SetBool(CATONBOT, platformer.isOverCat);
        anim.SetBool(CATONTOP, platformer.isUnderCat);
        anim.SetBool(ISFALLING, platformer.isFalling);

        // Pressing K toggles slow motion. The first press sets Time.timeScale to 0.1 and the next
        // restores 1, and debug records which of the two is active.
        if (Input.GetKeyDown(KeyCode.K))
        {
            if (debug)
            {
                Time.timeScale = 1f;
                debug = !debug;
            } else
            {
                debug = !debug;
                Time.timeScale = 0.1f;
            }
        }

    }

    /// <summary>
    /// Returns whether the cat is standing in a spot that should have his sitting/walking animation halted
    /// </summary>
    /// <returns></returns>
    bool CheckGrounded()
    {
        if (platformer.isGrounded)
        {
            if (platformer.isOverCat)
            {
                //if he's in the middle but theres also one down, check for the one down
                if (platformer.lowerCat.isOverCat)
                {
                    // With three cats stacked, the middle cat's lowerCat is itself over a cat, so
                    // grounding is decided by the cat two levels down.
                    return platformer.lowerCat.lowerCat.isGrounded;
                } else
                {
                    return platformer.lowerCat.isGrounded;
                }
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Receive event -> animation triggers
    /// </summary>
    void Death()
    {
        anim.SetTrigger(DEATH);
        anim.SetBool(ISDEAD, true);
        isDead = true;
    }

    void Respawn()
    {
        isDead = false;
        anim.SetBool(ISDEAD, false);
    }

    /// <summary>
    /// Used to sync animations
    /// </summary>
    public bool IsSitting()
    {
        // True when the cat is grounded, alive and not rising, and it is either resting on another
        // cat, or carrying a cat while standing on none (the bottom of a stack).
        return ((CheckGrounded() && platformer.isOverCat && !isDead && !platformer.isJumping) || (platformer.isUnderCat && !platformer.isOverCat && CheckGrounded() && !isDead && !platformer.isJumping)) ;
    }

    public bool IsWalkingAndBot()
    {
        // Matches the bottom cat of a stack: it carries a cat, stands on none, and is grounded and
        // alive.
        return !platformer.isOverCat && CheckGrounded() && !isDead && platformer.isUnderCat;
    }

    #region Events
    /// <summary>
    /// Subscribing in Awake and unsubscribing in OnDestroy stops the static events from keeping
    /// handlers of destroyed objects.
    /// </summary>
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
        // animations events
        GameManager.OnLevelReset += Respawn;
        PlayerHealth.OnPlayerDeath += Death;
    }

    void UnSubscribe()
    {
        // animations events
        GameManager.OnLevelReset -= Respawn;
        PlayerHealth.OnPlayerDeath -= Death;
    }
    #endregion
}
