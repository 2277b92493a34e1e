/*
 * Keeps the sit and walk cycles of a three-cat stack in phase by forcing each qualifying Animator
 * to the same normalized time every frame. It runs only between GameManager.OnLevelReset and
 * FuentonTriggerReaction.OnPlayerReached. The top and middle cats play Sit when their helper's
 * IsSitting is true, and the bottom cat plays Walk when IsWalkingAndBot is true. debug.x, debug.y
 * and debug.z are set to 1 for each cat that was forced.
 */
using UnityEngine;

public class SittingAnimationSync : MonoBehaviour
{
    [SerializeField]
    Animator animTop;

    [SerializeField]
    Animator animMid;

    [SerializeField]
    Animator animBot;

    [SerializeField]
    CatAnimatorHelper helperTop;

    [SerializeField]
    CatAnimatorHelper helperMid;

    [SerializeField]
    CatAnimatorHelper helperBot;

    [SerializeField]
    float animSpeed = 2;

    public Vector3 debug;

    bool activated;

    // Update is called once per frame
    void Update()
    {
        if (activated)
        {
            // Example: animSpeed 2 at Time.time 3.3 gives 6.6 % 1 = 0.6, so every qualifying cat
            // jumps to 60% of its clip. Each cycle lasts 1 / animSpeed seconds.
            jumpToTime((Time.time * animSpeed) % 1);
        }
    }

    void jumpToTime(float nTime)
    {
        if (helperTop.IsSitting())
        {
            animTop.Play("Sit", 0, nTime % 1);
            debug.x = 1;
        }
        else
        {
            debug.x = 0;
        }

        if (helperMid.IsSitting())
        {
            animMid.Play("Sit", 0, nTime % 1);
            debug.y = 1;
        }
        else
        {
            debug.y = 0;
        }

        if (helperBot.IsWalkingAndBot())
        {
            animBot.Play("Walk", 0, nTime % 1);
            debug.z = 1;
        }
        else
        {
            debug.z = 0;
        }
    }
    
    /// <summary>
    /// Returns the name of the last clip in the controller whose name matches the current state on
    /// layer 0, or an empty string if none matches.
    /// </summary>
    string CurrentAnimationName(Animator anim)
    {
        string nombre = string.Empty;

        foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(clip.name))
            {
                nombre = clip.name.ToString();
            }
        }

        return nombre;
    }

    #region hooks

    void Activate()
    {
        activated = true;
    }

    void Deactivate()
    {
        activated = false;
    }

    void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        GameManager.OnLevelReset += Activate;
        FuentonTriggerReaction.OnPlayerReached += Deactivate;
    }

    void Unsubscribe()
    {
        GameManager.OnLevelReset -= Activate;
        FuentonTriggerReaction.OnPlayerReached -= Deactivate;
    }
    #endregion
}
