using UnityEngine;

/// <summary>
/// A coin in a level: picked up and hidden when the player touches it, shown again on a level reset
/// unless the reset comes from a checkpoint.
/// </summary>
public class Coin : MonoBehaviour
{
	public delegate void PickUpCoin();
	public static event PickUpCoin OnPickUpCoin;

	void OnTriggerEnter2D( Collider2D other )
	{
		if( other.CompareTag( "Player" ) )
		{
			gameObject.SetActive( false );
			if( OnPickUpCoin != null )
				OnPickUpCoin();
		}
	}

	void ShowAgain()
	{
		// A checkpoint revival keeps picked coins picked, as ResultScreenCoinCounter keeps their count.
		if( Checkpoint.currentCheckpoint == null )
			gameObject.SetActive( true );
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
		GameManager.OnLevelReset += ShowAgain;
	}

	void UnSubscribe()
	{
		GameManager.OnLevelReset -= ShowAgain;
	}
}
