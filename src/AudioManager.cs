/*
 * Acts as a single scene-wide audio service. On Awake the first instance claims the static
 * instance, gives every GameSound its own AudioSource on sourcesContainer, and then reapplies the
 * mute flag saved under "AudioMuted". Sounds are found by name with a linear scan, so the first
 * entry with a matching name wins and a miss only logs an error. Muting and unmuting save the
 * flag, raise OnMutedStateChange, and then set each sound's volume.
 */
using System.Collections.Generic;
using UnityEngine;
using SecPlayerPrefs;

public class AudioManager : MonoBehaviour
{
	[SerializeField ]
	private GameObject sourcesContainer;
	[ SerializeField ]
	private List<GameSound> gameSounds;

	public int numberOfSources = 0;

	public static AudioManager instance;

	private bool muted = false;

	public delegate void MutedStateChange( bool mute );
	public static event MutedStateChange OnMutedStateChange;

	public GameSound GetGamesoundFor( string name )
	{
		for( int i = 0; i < gameSounds.Count; i++ )
		{
			if( gameSounds[ i ].name == name )
			{
				return gameSounds[ i ];
			}
		}
		Debug.LogError( "Trying to get non existent audio: " + name );
		return null;
	}

	public void PlayAudio( string name)
	{
		for( int i = 0; i < gameSounds.Count; i++ )
		{
			if( gameSounds[ i ].name == name )
			{
				gameSounds[ i ].Play();
				return;
			}
		}
		Debug.LogError( "Trying to play an unexisting sound" );
	}

	public void StopAllAudio()
	{
		for( int i = 0; i < gameSounds.Count; i++ )
		{
			gameSounds[ i ].Stop();
		}
	}

	public void MuteAllAudio()
	{
		muted = true;
		SecurePlayerPrefs.SetBool( "AudioMuted", muted );
		if( OnMutedStateChange != null )
			OnMutedStateChange( muted );

		for( int i = 0; i < gameSounds.Count; i++ )
		{
			gameSounds[ i ].Mute();
		}
	}

	public void UnmuteAllAudio()
	{
		muted = false;
		SecurePlayerPrefs.SetBool( "AudioMuted", muted );
		if( OnMutedStateChange != null )
			OnMutedStateChange( muted );

		for( int i = 0; i < gameSounds.Count; i++ )
		{
			gameSounds[ i ].UnMute();
		}
	}

	void Awake()
	{
		if( SingletonSet() )
		{
			InitGameSounds();
			// This must run after InitGameSounds, because Mute writes the volume of the
			// AudioSource that Init creates.
			CheckMutedState();
		}
	}

	void InitGameSounds()
	{
		for( int i = 0; i < gameSounds.Count; i++ )
		{
			gameSounds[ i ].Init( sourcesContainer );
		}
	}

	bool SingletonSet()
	{
		if( instance == null )
		{
			instance = this;
			return true;
		}
		else
		{
			// Later copies destroy their GameObject and skip initialization, so instance stays the
			// first manager.
			Destroy( gameObject );
			return false;
		}
	}

	void CheckMutedState()
	{
		muted = SecurePlayerPrefs.GetBool( "AudioMuted" );
		if( muted )
			MuteAllAudio();
	}
}
