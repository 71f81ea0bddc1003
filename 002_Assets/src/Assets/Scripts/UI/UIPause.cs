/*
 * Shows the pause panel and freezes play. Display pushes Pause on the UIController stack, hides
 * the game sprites and calls GameController.PauseGame. Hide pops the stack, restores the sprites
 * and resumes the game.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UIPause : MonoBehaviour
{
    [SerializeField]
    private bool _pauseEnabled = true;
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    private UIGame _uiGame;

    public bool PauseEnabled
    {
        get { return _pauseEnabled; }
        private set { _pauseEnabled = value; }
    }

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _uiGame = FindObjectOfType<UIGame>();
    }

    private void Start()
    {
        
    }

    public void Display(bool displayUIMiddleground)
    {
        // When pausing has been disabled through SetPause(false), Display returns before any
        // animation, stack push or game pause.
        if (!_pauseEnabled)
        {
            return;
        }

        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }
        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.Pause);

        _uiGame.HideAllSprites();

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

        _uiGame.ShowAllSprites();
        
        GameController.Instance.ResumeGame();
    }

    /// <summary>
    /// This flag only gates Display; Hide runs regardless of it.
    /// </summary>
    public void SetPause(bool state)
    {
        _pauseEnabled = state;
    }
}
