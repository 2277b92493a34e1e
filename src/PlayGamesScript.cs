using UnityEngine;

/// <summary>
/// Persistent singleton reporting the endless score to the leaderboard and unlocking the coin
/// achievements through the games service; each achievement is reported once.
/// </summary>
public class PlayGamesScript : MonoBehaviour
{
	public static PlayGamesScript instance;

	public static int bronzeCoins = 25;
	public static int silverCoins = 50;
	public static int goldCoins = 100;

	private const string leaderboardEndless = "YOUR_ENDLESS_LEADERBOARD_ID";
	private const string achBronze = "YOUR_BRONZE_ACHIEVEMENT_ID";
	private const string achSilver = "YOUR_SILVER_ACHIEVEMENT_ID";
	private const string achGold = "YOUR_GOLD_ACHIEVEMENT_ID";
	private const string achAllCoins = "YOUR_ALL_COINS_ACHIEVEMENT_ID";

	void Awake()
	{
		if( instance == null )
		{
			instance = this;
			DontDestroyOnLoad( gameObject );
		}
		else if( instance != this )
		{
			Destroy( gameObject );
			return;
		}

		Social.localUser.Authenticate( ( bool success ) => { } );
	}

	public void RegisterScore( int score )
	{
		Social.ReportScore( score, leaderboardEndless, ( bool success ) => { } );
	}

	public void UnlockAchBronze()
	{
		UnlockAchievement( achBronze );
	}

	public void UnlockAchSilver()
	{
		UnlockAchievement( achSilver );
	}

	public void UnlockAchGold()
	{
		UnlockAchievement( achGold );
	}

	public void UnlockAchAllCoins()
	{
		UnlockAchievement( achAllCoins );
	}

	void UnlockAchievement( string id )
	{
		// Remembered once the service accepts it, so later calls report nothing.
		if( SaveManager.GetAchievement( id ) )
			return;
		Social.ReportProgress( id, 100.0, ( bool success ) =>
		{
			if( success )
				SaveManager.SetAchievement( id, true );
		} );
	}
}
