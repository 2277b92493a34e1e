/*
 * Runs a menu state machine: each State pairs a name with a GameObject, and entering a state
 * activates its object and deactivates the rest. A transition request only stores the target and
 * fires the animator; the switch happens when the animation helper reports the middle of the
 * transition. After the switch, the UnityEvent and the static OnStateChange are raised. The first
 * instance keeps the singleton role and later copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class State
{
    public const string ST_HOME = "Home";
    public const string ST_LEVELSELECT = "LevelSelect";
    public const string ST_GAMEPLAY = "GamePlay";
    public const string ST_RESULT = "Result";
    public const string ST_CREDITS = "Credits";
    public const string ST_PAUSE = "Pause";

    public string name;
    public GameObject linkedGameObject;

    public void Setactive(bool active)
    {
        linkedGameObject.SetActive(active);
    }
}

public class StateTransition : MonoBehaviour
{
    public string currentState = State.ST_HOME;

    [SerializeField] private State[] states;
    [SerializeField] private Animator myAnim;
    [SerializeField] private TransitionAnimHelper myAnimHelper;

    public UnityEvent StateChangeUEvent;

    public delegate void StateChange(string state);
    public static event StateChange OnStateChange;

    public static StateTransition instance;

    private void GoToCurrentState()
    {
        // Gameplay is redirected to credits when LevelManager reports no level available.
        if (currentState == State.ST_GAMEPLAY && !LevelManager.levelAvailable)
            currentState = State.ST_CREDITS;
        for (int i = 0; i < states.Length; i++)
        {
            // Names are compared with currentState, so a state that matches no entry leaves every
            // object off.
            states[i].Setactive(states[i].name == currentState);
        }
        RaiseStateChangeEvents();
    }

    private void RaiseStateChangeEvents()
    {
        if (StateChangeUEvent != null)
            StateChangeUEvent.Invoke();
        if (OnStateChange != null)
            OnStateChange(currentState);
    }

    public void TransitionToState(string state)
    {
        currentState = state;
        myAnim.SetTrigger("Transition");
    }

    private void Start()
    {
        if (currentState != string.Empty)
            GoToCurrentState();
        // Start raises the events even when currentState is empty, so listeners always hear the
        // initial state.
        RaiseStateChangeEvents();
    }

    #region Event Subscription
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Subscribe();
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    private void Subscribe()
    {
        myAnimHelper.OnMidTransition += GoToCurrentState;
    }

    private void UnSubscribe()
    {
        myAnimHelper.OnMidTransition -= GoToCurrentState;
    }
    #endregion
}
