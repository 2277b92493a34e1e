/*
 * Runs the level flow. A player death slows time and, after levelResetTime, calls
 * StartFakeTransition, which restores speed and triggers the transition animation. The animation's
 * midpoint calls ResetLevel, which either shows the result screen after an endless-mode death or
 * raises OnLevelReset. State changes from StateTransition switch gameplay on or off, reset the
 * level on "GamePlay", and pick the music.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
	public delegate void StateChange();
	public static event StateChange OnLevelReset;
	public static event StateChange OnLevelEnd;
	public static event StateChange OnGoingHome;

	private bool onGameplay = false;

	[ SerializeField ]
	private Animator fakeTransitionAnim;
	[ SerializeField ]
	private TransitionAnimHelper animHelper;
	[ SerializeField ]
	private float timescaleOnDeath = 0.5f;
	[ SerializeField ]
	private float levelResetTime = 0.5f;
	[ SerializeField ]
	private GameObject pauseButton;

	public Text debugText;

	public Transform playerTransform;

	public static GameManager instance;

	[SerializeField]
	private GameObject resultScreen;
	private bool onResultScreen = false;
	private bool endlessDeath = false;

	void Awake()
	{
		if( instance == null )
			instance = this;
		else
			Destroy( this.gameObject );

		Subscribe();
	}

	public void RequestBanner()
	{
		CustomAdManager.instance.RequestBanner();
	}

	public void DestroyBanner()
	{
		CustomAdManager.instance.DestroyAdmobBanner();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		PlayerHealth.OnPlayerDeath += TimedLevelReset;
		StateTransition.OnStateChange += ManageStateChange;
		MetaTriggerReaction.OnPlayerReached += EndLevel;
		animHelper.OnMidTransition += ResetLevel;
	}

	void UnSubscribe()
	{
		PlayerHealth.OnPlayerDeath -= TimedLevelReset;
		StateTransition.OnStateChange -= ManageStateChange;
		MetaTriggerReaction.OnPlayerReached -= EndLevel;
		animHelper.OnMidTransition -= ResetLevel;
	}

	void TimedLevelReset()
	{
		Time.timeScale = timescaleOnDeath;
		// Invoke runs on scaled time, so with the defaults of 0.5 and 0.5 the transition starts
		// about one real second after death.
		Invoke( "StartFakeTransition", levelResetTime );
	}

	void EndLevel()
	{
		AudioManager.instance.StopAllAudio();
		AudioManager.instance.PlayAudio("EndLevelMusic");
		pauseButton.SetActive( false );
		if( OnLevelEnd != null )
			OnLevelEnd();
	}

	public void StartFakeTransition()
	{
		Time.timeScale = 1.0f;

		// A transition started from the result screen leaves endlessDeath false, so it resets the
		// level instead of showing results again.
		if( !onResultScreen && LevelManager.IsEndlessMode() )
			endlessDeath = true;

		fakeTransitionAnim.SetTrigger( "Transition" );
	}

	void ResetLevel()
	{
		if( onGameplay )
		{
			if( endlessDeath )
			{
				ShowResultScreen();
			}
			else
			{
				HideresultScreen();
				if( OnLevelReset != null )
					OnLevelReset();
				// The checkpoint is cleared only after OnLevelReset runs, so reset handlers can
				// still read it.
				Checkpoint.currentCheckpoint = null;
			}
		}
	}

	void ShowResultScreen()
	{
		resultScreen.SetActive( true );
		onResultScreen = true;
		endlessDeath = false;
	}

	void HideresultScreen()
	{
		resultScreen.SetActive( false );
		onResultScreen = false;
	}

	void ManageStateChange( string state )
	{
		if( state == "GamePlay" )
		{
			endlessDeath = false;
			onGameplay = true;
			Checkpoint.currentCheckpoint = null;
			fakeTransitionAnim.gameObject.SetActive( true );
			// Here onGameplay is true and endlessDeath is false, so this hides the result screen
			// and raises OnLevelReset.
			ResetLevel();
			AudioManager.instance.StopAllAudio();
			AudioManager.instance.PlayAudio("LevelMusic");
		}
		else
		{
			Checkpoint.currentCheckpoint = null;
			HideresultScreen();
			onGameplay = false;
			// Cancels a pending StartFakeTransition so leaving gameplay during the death pause
			// does not restart the level, and restores the normal speed that it would have restored.
			CancelInvoke();
			Time.timeScale = 1.0f;
			fakeTransitionAnim.gameObject.SetActive( false );

		}

		if ( state == "Home" || state == "Result" )
		{
			AudioManager.instance.StopAllAudio();
			AudioManager.instance.PlayAudio("MenuMusic");
		}

		if (state == "LevelSelect")
		{
			AudioManager.instance.StopAllAudio();
			AudioManager.instance.PlayAudio("LevelSelectMusic");
		}

    }

	/// <summary>
	/// OnGoingHome is raised first, then gameplay is switched off and any pending transition is
	/// cancelled, just as when leaving gameplay through a state change.
	/// </summary>
	public void GoingHome()
	{
		if( OnGoingHome != null )
			OnGoingHome();
		onGameplay = false;
		CancelInvoke();
		fakeTransitionAnim.gameObject.SetActive( false );
		Time.timeScale = 1.0f;
	}
}
