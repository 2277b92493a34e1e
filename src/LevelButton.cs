/*
 * Drives one level-select button. Set supplies its sprite, level index and manager. Each time the
 * state becomes "LevelSelect", it shows the unlocked sprite, makes the button interactable, and
 * shows the coin marker when the saved coins for the level reach the level's coin count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	[ SerializeField ]
	private Image myImg;
	private Sprite unlockedImage;
	[ SerializeField ]
	private Button myBtn;
	[ SerializeField ]
	private GameObject completedCoinsMarker;

	private int levelNumber;
	private LevelManager lvlMgr;

	private bool unlocked = false;

	public void Set( Sprite sprite, int lvl, LevelManager lvM )
	{
		unlockedImage = sprite;
		levelNumber = lvl;
		lvlMgr = lvM;
	}

	void CheckState()
	{
		UnlockLevel();
		CheckCompleteCoins();
	}

	void CheckCompleteCoins()
	{
		// With 5 coins saved and a level worth 5, the marker is shown; with 4 it is hidden.
		if( SaveManager.GetCoins( levelNumber ) >= lvlMgr.levelObjects[ levelNumber ].coins )
		{
			completedCoinsMarker.SetActive( true );
		}
		else
		{
			completedCoinsMarker.SetActive( false );
		}
	}

	void UnlockLevel()
	{
		myImg.sprite = unlockedImage;
		myBtn.interactable = true;
		unlocked = true;
	}

	void ManageStateChange( string state )
	{
		if( state == "LevelSelect" )
			CheckState();
	}

	public void GoToLevel()
	{
		// The click only passes the index given by Set to the manager.
		lvlMgr.GoToLevel( levelNumber );
	}

	void Awake()
	{
		Subscribe();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		StateTransition.OnStateChange += ManageStateChange;
	}

	void UnSubscribe()
	{
		StateTransition.OnStateChange -= ManageStateChange;
	}
}
