/*
 * Describes one named clip set in the inspector. Init adds a dedicated AudioSource to the given
 * container and copies the loop, volume and playOnAwake settings into it. Play, Stop and enabled
 * check initialized first: Play and Stop log an error, and enabled reads false and ignores writes.
 * Mute sets the volume to 0 and UnMute restores localVolume.
 */
using System;
using UnityEngine;


[ Serializable ]
public class GameSound
{
	public string name;
	public AudioClip clip;
	public bool loop;
	public bool playOnAwake;
	[ Range( 0f, 1f ) ]
	public float localVolume = 1;

	private AudioSource source;
	private bool initialized;

	public bool enabled
	{
		get
		{
			if( initialized )
				return source.enabled;
			return false;
		}
		set
		{
			if( initialized )
				source.enabled = value;
		}
	}

	public void Init( GameObject audioSourceContainer )
	{
		source = audioSourceContainer.AddComponent< AudioSource >();
		source.clip = clip;
		source.loop = loop;
		source.volume = localVolume;
		source.playOnAwake = playOnAwake;

		initialized = true;
	}

	public void Play()
	{
		if( initialized )
			source.Play();
		else
			Debug.LogError( "Tried to play an uninitialized sound: " + name );
	}

	public void Stop()
	{
		if( initialized )
			source.Stop();
		else
			Debug.LogError( "Trying to stop an uninitialized sound: " + name );
	}

	public void Mute()
	{
		source.volume = 0;
	}

	public void UnMute()
	{
		source.volume = localVolume;
	}
}
