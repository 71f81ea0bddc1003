/*
 * Game-over overlay shown on top of the game screen. Display animates it, pushes UIType.GameOver,
 * writes the score and high score from the save data and counts the game over for analytics. It
 * then shows at most one progress notice through UIInfo, requests an interstitial ad and pauses
 * the game. Hide pops the entry and resumes. OpenShop reaches the shop by chaining
 * UIController.UIMainMenu and UIShop.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// This class represents a UI Game Over.
/// </summary>

[DisallowMultipleComponent]
public class UIGameOver : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField]
    private TextMeshProUGUI _scoreTextMeshProUgui;
    [SerializeField]
    private TextMeshProUGUI _highScoreTextMeshProUgui;
    #endregion

    #region Private Fields
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    private UIDifficultySelect _uiDifficultySelect;
    private UIInfo _uiInfo;
    #endregion

    #region Properties
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _uiDifficultySelect = FindObjectOfType<UIDifficultySelect>();
        _uiInfo = FindObjectOfType<UIInfo>();
    }

    void Start()
    {

    }
    #endregion MonoBehaviour Methods

    #region Methods
    public void Display(bool displayUIMiddleground)
    {
        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        _uiController.PushUI(UIController.UIType.GameOver);

        _scoreTextMeshProUgui.text = "Score: " + SaveGameController.Instance.SaveGameData.Score;
        _highScoreTextMeshProUgui.text = "High Score: " + SaveGameController.Instance.SaveGameData.HighScore;

        // Incremented before it is read, so the first game over sees 1 and sends GameOver, and
        // every later one sends GameOverMultiple.
        GameController.Instance.IncrementGameOverCounter();
        if (GameController.Instance.GameOverCounter == 1)
        {
            UnityAnalyticsController.Instance.TriggerEvent("GameOver");
        }
        else
        {
            UnityAnalyticsController.Instance.TriggerEvent("GameOverMultiple");
        }

        // The else-if chain shows at most one notice per game over, checked in this order: shop
        // enticement at 100 coins or more, Medium unlock, Hard unlock. Each notice is flagged and
        // saved so it appears once. Example: a first run passing both thresholds, with fewer than
        // 100 coins, shows only the Medium notice, and Hard waits for the next game over.
        if (!SaveGameController.Instance.SaveGameData.ShopEnticementShown &&
            SaveGameController.Instance.SaveGameData.Coin >= 100)
        {
            _uiInfo.ShopEnticement();

            SaveGameController.Instance.SaveGameData.ShopEnticementShown = true;
            SaveGameController.Instance.SaveGame();
        }
        else if (!SaveGameController.Instance.SaveGameData.MediumDifficultyUnlocked &&
            SaveGameController.Instance.SaveGameData.HighScore >= _uiDifficultySelect.MediumUnlockScore)
        {
            _uiInfo.MediumDifficultyUnlockedInfo();

            SaveGameController.Instance.SaveGameData.MediumDifficultyUnlocked = true;
            SaveGameController.Instance.SaveGame();
        }
        else if (!SaveGameController.Instance.SaveGameData.HardDifficultyUnlocked &&
            SaveGameController.Instance.SaveGameData.HighScore >= _uiDifficultySelect.HardUnlockScore)
        {
            _uiInfo.HardDifficultyUnlockedInfo();

            SaveGameController.Instance.SaveGameData.HardDifficultyUnlocked = true;
            SaveGameController.Instance.SaveGame();
        }

        AdController.Instance.DisplayInterstitial();

        // Pausing comes last, after the ad request and any save writes; Hide undoes it with
        // ResumeGame.
        GameController.Instance.PauseGame();
    }

    public void Hide(bool hideUIMiddleground)
    {
        if (hideUIMiddleground)
        {
            _uiAnimator.HideMiddlegroundAnimation();
        }

        _uiAnimator.HideAnimation();

        _uiController.PopUI();

        GameController.Instance.ResumeGame();
    }

    public void OpenShop()
    {
        // Order matters: UIShop opens only from MainMenu, so UIMainMenu must run first to close
        // the game-over and game screens and show the menu.
        _uiController.UIMainMenu();
        _uiController.UIShop();
    }
    #endregion Methods
}
