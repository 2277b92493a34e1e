using UnityEngine;

/// <summary>
/// Hands the camera limit of each level that is enabled on to the camera sliders.
/// </summary>
public class CameraLimit : MonoBehaviour
{
	public delegate void CameraLimitEnabled( Transform limit );
	public static event CameraLimitEnabled OnCameraLimitEnabled;

	void TakeLevel( LevelSetterHelper helper )
	{
		if( OnCameraLimitEnabled != null )
			OnCameraLimitEnabled( helper.cameraLimit );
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
		LevelSetterHelper.OnLevelEnabled += TakeLevel;
	}

	void UnSubscribe()
	{
		LevelSetterHelper.OnLevelEnabled -= TakeLevel;
	}
}
