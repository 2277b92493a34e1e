using System.Collections.Generic;
using UnityEngine;

[ System.Serializable ]
public class Level
{
	public GameObject levelObject;
	public int coins;
	public bool endless;
}

/// <summary>
/// Holds the levels, shows the one chosen and starts gameplay on it; records levels beaten.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public List< Level > levelObjects;
	public int currentLevel;

	public static bool levelAvailable;
	private static bool endlessMode;

	public static bool IsEndlessMode()
	{
		return endlessMode;
	}

	public void GoToLevel( int lvl )
	{
		currentLevel = lvl;
		// Past the last level nothing is available, and StateTransition shows the credits instead.
		levelAvailable = lvl < levelObjects.Count;
		endlessMode = levelAvailable && levelObjects[ lvl ].endless;

		for( int i = 0; i < levelObjects.Count; i++ )
			levelObjects[ i ].levelObject.SetActive( i == lvl );

		StateTransition.instance.TransitionToState( State.ST_GAMEPLAY );
	}

	public void NextLevel()
	{
		GoToLevel( currentLevel + 1 );
	}

	void SaveLevelBeat()
	{
		SaveManager.LevelsBeat = currentLevel + 1;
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
		GameManager.OnLevelEnd += SaveLevelBeat;
	}

	void UnSubscribe()
	{
		GameManager.OnLevelEnd -= SaveLevelBeat;
	}
}
