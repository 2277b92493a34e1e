using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSceneAsync : MonoBehaviour {

    [SerializeField]
    private string levelName; //path of scene file
    [SerializeField]
    private float waitTime; //amount of time the buffer is on screen
    [SerializeField]
    private TransitionAnimHelper animHelper; //for subscribing to transition animation helper
    [SerializeField]
    private Animator anim; //to start transition animation
    private AsyncOperation async; //handles async load
	// Use this for initialization

	public void Start () {

        StartCoroutine(Load());

	}//end Start ()

    private IEnumerator Load()
    {

        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");

        yield return new WaitForSeconds(waitTime); //wait before starting transition

        async = SceneManager.LoadSceneAsync(levelName); //set the next scene to load async
        // Set at once so the new level cannot replace this one before the animation reaches its
        // midpoint.
        async.allowSceneActivation = false; //scene will load but wont be able to activate until set to true

        // With activation held off, Unity stops progress at 0.9 rather than 1, so waiting for 1
        // would never end.
        while (async.progress < 0.9f)
        {
            yield return null;//wait untill the scene is "loaded" 
        }

        // Fired only once loading is nearly done, so the mid-transition callback never activates a
        // half-loaded scene.
        anim.SetTrigger("Transition");//start transition animation

    }//end Load()

    public void ActivateScene()
    {

           async.allowSceneActivation = true; //scene is done loading and animation is done, run activation

    }//end ActivateScene()

    private void Awake()
    {

        Subscribe();

    }//end Awake()

    private void OnDestroy()
    {

        // Pairs with Awake's subscription so the helper stops calling into this destroyed object.
        UnSubscribe();

    }//end OnDestroy()

    private void Subscribe()
    {

        animHelper.OnMidTransition += ActivateScene;

    }//end Subscribe

    private void UnSubscribe()
    {

        animHelper.OnMidTransition -= ActivateScene;

    }//end UnSubscribe()




}//end LoadSceneAsync
