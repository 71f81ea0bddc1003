/*
 * Difficulty picker that gates Medium and Hard behind serialized high-score thresholds. Display
 * animates the panel, turns white the button image of each tier the saved high score reaches and
 * pushes UIType.DifficultySelect. The Easy, Medium and Hard handlers set
 * GameController.Instance.CurrentDifficulty and start play through UIController.UIGame, or ask
 * UIInfo to explain a locked tier. UIGameOver reads the same thresholds through the public
 * properties.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class represents a UI Difficulty Select.
/// </summary>

[DisallowMultipleComponent]
public class UIDifficultySelect : MonoBehaviour
{
    #region Serialized Fields
    /// <summary>
    /// Inclusive thresholds: with _mediumUnlockScore 50, a high score of 50 unlocks Medium and 49
    /// does not.
    /// </summary>
    [SerializeField]
    private int _mediumUnlockScore;
    [SerializeField]
    private int _hardUnlockScore;
    [SerializeField]
    private Image _mediumButtonImage;
    [SerializeField]
    private Image _hardButtonImage;
    #endregion

    #region Private Fields
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    private PlayerController _playerController;
    private UIInfo _uiInfo;
    #endregion

    #region Properties
    public int MediumUnlockScore
    {
        get { return _mediumUnlockScore; }
        private set { _mediumUnlockScore = value; }
    }

    public int HardUnlockScore
    {
        get { return _hardUnlockScore; }
        private set { _hardUnlockScore = value; }
    }
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _playerController = FindObjectOfType<PlayerController>();
        _uiInfo = FindObjectOfType<UIInfo>();
    }
    #endregion MonoBehaviour Methods

    #region Methods
    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Only unlocked tiers are recolored; locked ones keep whatever color their image already
        // has, and nothing here sets the color back.
        if (SaveGameController.Instance.SaveGameData.HighScore >= _mediumUnlockScore)
        {
            _mediumButtonImage.color = Color.white;
        }

        if (SaveGameController.Instance.SaveGameData.HighScore >= _hardUnlockScore)
        {
            _hardButtonImage.color = Color.white;
        }

        _uiController.PushUI(UIController.UIType.DifficultySelect);
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }

        _uiAnimator.HideAnimation();

        _uiController.PopUI();
    }

    public void Easy()
    {
        // Always available. The difficulty is set before UIGame, which sees DifficultySelect
        // active, hides this panel and opens the game screen.
        GameController.Instance.CurrentDifficulty = GameController.Difficulty.Easy;

        _uiController.UIGame();
    }

    public void Medium()
    {
        // The threshold is checked again at click time, so a locked tier only shows the info
        // message and leaves CurrentDifficulty unchanged.
        if (SaveGameController.Instance.SaveGameData.HighScore >= _mediumUnlockScore)
        {
            GameController.Instance.CurrentDifficulty = GameController.Difficulty.Medium;

            _uiController.UIGame();
        }
        else
        {
            _uiInfo.FailedMediumDifficultySelectInfo();
        }
    }

    public void Hard()
    {
        // Same gate as Medium, using _hardUnlockScore and the Hard info message.
        if (SaveGameController.Instance.SaveGameData.HighScore >= _hardUnlockScore)
        {
            GameController.Instance.CurrentDifficulty = GameController.Difficulty.Hard;

            _uiController.UIGame();
        }
        else
        {
            _uiInfo.FailedHardDifficultySelectInfo();
        }
    }
    #endregion Methods
}
