/*
 * Counts coins picked up during a run, shows them on the result screen, saves the best count and
 * reports scores and achievements. Awake pools coinsInPool full and coinsInPool empty icons under
 * coinCounter. Pickups raise the count, a level end or player death shows and saves it, and a
 * level reset zeroes it unless a checkpoint is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultScreenCoinCounter : MonoBehaviour
{
    [SerializeField] private Transform coinCounter;
    [SerializeField] private GameObject coinFull;
    [SerializeField] private GameObject coinEmpty;

    private List<GameObject> fullCoins;
    private List<GameObject> emptyCoins;

    [SerializeField] private int coinsInPool;
    [SerializeField] private LevelManager lvlManager;
    [SerializeField] private Text counterText;

    private int currentPickedCoins = 0;

    private void Initialize()
    {
        fullCoins = new List<GameObject>();
        emptyCoins = new List<GameObject>();

        for (int i = 0; i < coinsInPool; i++)
            fullCoins.Add(Instantiate(coinFull, coinCounter));

        for (int i = 0; i < coinsInPool; i++)
            emptyCoins.Add(Instantiate(coinEmpty, coinCounter));
    }

    private bool DidGetAllCoins()
    {
        int counter = 0;
        // Levels map to save slots by their index in levelObjects; any level whose saved best is
        // below its coin total means not all coins are collected.
        foreach (Level level in lvlManager.levelObjects)
        {
            if (level.coins > SaveManager.GetCoins(counter))
                return false;
            counter++;
        }
        return true;    
    }

    private void ShowCoins()
    {
        if (LevelManager.IsEndlessMode())
        {
            ShowCoinsEndless();
        }
        else
        {
            // In normal levels, pool slots below the level's coin total show full up to the picked
            // count and empty after it, and extra slots are hidden; e.g. 5 coins, 3 picked and a
            // pool of 8 show 3 full, 2 empty and hide 3.
            int coinsInLvl = lvlManager.levelObjects[lvlManager.currentLevel].coins;

            for (int i = 0; i < coinsInPool; i++)
            {
                if (i < coinsInLvl)
                {
                    fullCoins[i].SetActive(i < currentPickedCoins);
                    emptyCoins[i].SetActive(i >= currentPickedCoins);
                }
                else
                {
                    fullCoins[i].SetActive(false);
                    emptyCoins[i].SetActive(false);
                }
            }
        }
        SaveCoins();
    }

    private void ShowCoinsEndless()
    {
        counterText.text = currentPickedCoins.ToString();
    }

    private void SaveCoins()
    {
        // SetCoins stores only a higher value, so a worse run leaves the best count untouched.
        SaveManager.SetCoins(lvlManager.currentLevel, currentPickedCoins);
        if (LevelManager.IsEndlessMode())
            PlayGamesScript.instance.RegisterScore(currentPickedCoins);
        else if (DidGetAllCoins())
            PlayGamesScript.instance.UnlockAchAllCoins();
    }

    private void AddCoin()
    {
        currentPickedCoins++;
        if(LevelManager.IsEndlessMode())
        {
            // These checks run on every pickup in endless mode, so the unlock calls repeat for
            // each coin after a threshold is reached.
            if (currentPickedCoins >= PlayGamesScript.bronzeCoins)
                PlayGamesScript.instance.UnlockAchBronze();
            if (currentPickedCoins >= PlayGamesScript.silverCoins)
                PlayGamesScript.instance.UnlockAchSilver();
            if (currentPickedCoins >= PlayGamesScript.goldCoins)
                PlayGamesScript.instance.UnlockAchGold();
        }
    }

    
    private void ResetCoins()
    {
        if (Checkpoint.currentCheckpoint == null)
            currentPickedCoins = 0;
    }

    #region Event Subscription
    private void Awake()
    {
        Initialize();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        GameManager.OnLevelReset += ResetCoins;
        GameManager.OnLevelEnd += ShowCoins;
        PlayerHealth.OnPlayerDeath += ShowCoins;
        Coin.OnPickUpCoin += AddCoin;
    }

    private void Unsubscribe()
    {
        GameManager.OnLevelReset -= ResetCoins;
        GameManager.OnLevelEnd -= ShowCoins;
        PlayerHealth.OnPlayerDeath -= ShowCoins;
        Coin.OnPickUpCoin -= AddCoin;
    }
    #endregion
}
