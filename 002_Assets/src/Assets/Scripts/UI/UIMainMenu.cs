/*
 * Controls the main menu panel. Display animates it in (optionally with the background layer),
 * pushes MainMenu on the UIController stack, ends any running game through PlayerController and
 * logs an analytics event. Hide reverses the animations and pops the stack.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UIMainMenu : MonoBehaviour
{
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    private PlayerController _playerController;

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _playerController = FindObjectOfType<PlayerController>();
    }

    private void Start()
    {
        
    }

    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }
        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.MainMenu);

        // Called on every Display, so each return to the menu asks PlayerController to end the
        // current game early.
        _playerController.EndGameEarly();

        UnityAnalyticsController.Instance.TriggerEvent("UIMainMenu");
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
}
