using UnityEngine;

/// <summary>
/// The bowl at the end of the level: fires when the player lands in it, starting the end sequence.
/// </summary>
public class FuentonTriggerReaction : MonoBehaviour
{
	public delegate void PlayerReached();
	public static event PlayerReached OnPlayerReached;

	void OnTriggerEnter2D( Collider2D other )
	{
		if( other.CompareTag( "Player" ) && OnPlayerReached != null )
			OnPlayerReached();
	}
}
