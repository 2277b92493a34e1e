/*
 * Shows a level button's best coin count and extra props, refreshed each time the state machine
 * enters level select. A level whose number is at most the beaten-level count gets its props and
 * text shown with the saved coin total, and any higher level hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinHighscoreForButton : MonoBehaviour
{
    [SerializeField] private Text highscoreText;
    [SerializeField] private int levelNumber;
    [SerializeField] GameObject extraProps;

    private void CheckScore()
    {
        // Example: with 3 levels beaten, level 3 shows its score and level 4 stays hidden.
        if(SaveManager.LevelsBeat >= levelNumber)
        {
            extraProps.SetActive(true);
            highscoreText.gameObject.SetActive(true);
            highscoreText.text = SaveManager.GetCoins(levelNumber).ToString();
        }
        else
        {
            extraProps.SetActive(false);
            highscoreText.gameObject.SetActive(false);
        }
    }

    private void ManageStateChange(string state)
    {
        if(state == State.ST_LEVELSELECT)
        {
            CheckScore();
        }
    }

    #region Event Subscription
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        StateTransition.OnStateChange += ManageStateChange;
    }

    private void Unsubscribe()
    {
        StateTransition.OnStateChange -= ManageStateChange;
    }
    #endregion
}
