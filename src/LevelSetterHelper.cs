/*
 * Each time it is enabled, announces itself through the static OnLevelEnabled so listeners can
 * read its cameraLimit.
 */
using UnityEngine;

public class LevelSetterHelper : MonoBehaviour
{
	public Transform cameraLimit;

	public delegate void LevelEnabled( LevelSetterHelper helper );
	public static event LevelEnabled OnLevelEnabled;

	void OnEnable()
	{
		if( OnLevelEnabled != null )
			OnLevelEnabled( this );
	}

}
