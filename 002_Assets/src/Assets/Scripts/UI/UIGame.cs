/*
 * Gameplay screen. Display animates it in, pushes UIType.Game, starts the player through
 * PlayerController.StartGame, triggers the tutorial and sends an analytics event for the play.
 * Hide pops the Game entry. HideAllSprites and ShowAllSprites toggle the player, the enemies and
 * the player spawns together.
 */
using UnityEngine;

/// <summary>
/// This class represents a UI Game.
/// </summary>

[DisallowMultipleComponent]
public class UIGame : MonoBehaviour
{
    #region Private Fields
    private UIController _uiController;
    private UITutorial _uiTutorial;
    private UIAnimator _uiAnimator;
    private PlayerController _playerController;
    private PlayerSpawnsParentTransform _playerSpawnsParentTransform;
    #endregion

    #region Properties
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiTutorial = FindObjectOfType<UITutorial>();
        _uiAnimator = GetComponent<UIAnimator>();
        _playerController = FindObjectOfType<PlayerController>();
        _playerSpawnsParentTransform = FindObjectOfType<PlayerSpawnsParentTransform>();
    }

    void Start()
    {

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

        // Pushed before StartGame and the tutorial call, so ActiveUI is already Game when they
        // run.
        _uiController.PushUI(UIController.UIType.Game);

        _playerController.StartGame();

        _uiTutorial.DisplayTutorial();

        // The counter is only read here: exactly 1 sends GamePlay, and any other value, including
        // 0, sends GamePlayMultiple.
        if (GameController.Instance.GamePlayCounter == 1)
        {
            UnityAnalyticsController.Instance.TriggerEvent("GamePlay");
        }
        else
        {
            UnityAnalyticsController.Instance.TriggerEvent("GamePlayMultiple");
        }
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

    public void HideAllSprites()
    {
        _playerController.Hide();
        EnemyController.Instance.Hide();
        _playerSpawnsParentTransform.Hide();
    }

    public void ShowAllSprites()
    {
        _playerController.Show();
        EnemyController.Instance.Show();
        _playerSpawnsParentTransform.Show();
    }
    #endregion Methods
}
