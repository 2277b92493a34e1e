using UnityEngine;

/// <summary>
/// The finish line: fires when the player reaches the end of the level.
/// </summary>
public class MetaTriggerReaction : MonoBehaviour
{
	public delegate void PlayerReached();
	public static event PlayerReached OnPlayerReached;

	void OnTriggerEnter2D( Collider2D other )
	{
		if( other.CompareTag( "Player" ) && OnPlayerReached != null )
			OnPlayerReached();
	}
}
