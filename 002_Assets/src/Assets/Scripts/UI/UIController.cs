/*
 * Keeps a stack of UIType values recording which screen is on top, and routes screen changes
 * through entry points such as UIGame, UIMainMenu and UIHide. Screen components call PushUI from
 * their Display and PopUI from their Hide, so ActiveUI stays equal to the top entry, and each
 * entry point reads ActiveUI to decide which screen to hide and which to show. Awake seeds the
 * stack with UIType.Display before Start opens the configured first screen. Update turns the
 * Escape key into UIHide, the single back action.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class represents a UI Controller.
/// </summary>

[DisallowMultipleComponent]
public class UIController : MonoBehaviour
{
    #region Serialized Fields
    /// <summary>
    /// When set, Awake makes sure the child Canvas has an enabled RectMask2D, so UI content is
    /// clipped to the canvas rectangle.
    /// </summary>
    [SerializeField]
    private bool _enableRectMask;
    [SerializeField]
    private GameObject _uiBackgroundGO;
    [SerializeField]
    private GameObject _uiMiddlegroundGO;
    /// <summary>
    /// Mirrors the top of _uiStack and is serialized read-only so the current screen can be watched
    /// in the inspector; change it only through PushUI and PopUI.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    private UIType _activeUI;
    /// <summary>
    /// Chooses which screen Start opens and which one HideAllUIExceptFirstUI leaves in display
    /// position.
    /// </summary>
    [SerializeField]
    private FirstUIType _firstUI;
    /// <summary>
    /// When true, Awake snaps every UIAnimator to its hidden position except the first UI's, before
    /// any screen is displayed.
    /// </summary>
    [SerializeField]
    private bool _hideAllExceptFirstUIOnLaunch;
    #endregion

    #region Private Fields
    private Canvas _canvas;
    private UIGame _uiGame;
    private UIMainMenu _uiMainMenu;
    private UIDifficultySelect _uiDifficultySelect;
    private UIOptions _uiOptions;
    private UICredits _uiCredits;
    private UIShop _uiShop;
    private UIPause _uiPause;
    private UIGameOver _uiGameOver;
    private UITutorial _uiTutorial;
    private UIConfirm _uiConfirm;
    private UIInfo _uiInfo;
    private UICrossPromotion _uiCrossPromotion;
    /// <summary>
    /// ActiveUI value just before the latest PushUI. PopUI leaves it unchanged, so after a pop it
    /// can name a screen that is no longer beneath the top. UIHide reads it to decide how Info and
    /// CrossPromotion close.
    /// </summary>
    private UIType _previousUI;
    /// <summary>
    /// History of opened screens with Display at the bottom. PopUI peeks after popping, so popping
    /// that last entry makes Peek throw InvalidOperationException.
    /// </summary>
    private Stack<UIType> _uiStack = new Stack<UIType>();
    #endregion

    #region Properties
    public GameObject UIBackgroundGO
    {
        get { return _uiBackgroundGO; }
        private set { _uiBackgroundGO = value; }
    }

    public GameObject UIMiddlegroundGO
    {
        get { return _uiMiddlegroundGO; }
        private set { _uiMiddlegroundGO = value; }
    }

    /// <summary>
    /// Returns the live stack itself, so a caller that pushes or pops through it bypasses the
    /// ActiveUI and PreviousUI updates.
    /// </summary>
    public Stack<UIType> UIStack
    {
        get { return _uiStack; }
        private set { _uiStack = value; }
    }

    public UIType ActiveUI
    {
        get { return _activeUI; }
        private set { _activeUI = value; }
    }

    public UIType PreviousUI
    {
        get { return _previousUI; }
        private set { _previousUI = value; }
    }
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        // Hiding runs first and looks up its objects on its own, because the screen fields below
        // are not assigned yet at this point.
        HideAllUIExceptFirstUIOnLaunch();

        _canvas = GetComponentInChildren<Canvas>();
        // Gives the canvas the main camera, which it uses when rendering in Screen Space - Camera
        // or World Space mode.
        _canvas.worldCamera = Camera.main;

        // Each screen is looked up once by type; a screen missing from the scene leaves its field
        // null, and the entry point that uses it then throws.
        _uiGame = FindObjectOfType<UIGame>();
        _uiMainMenu = FindObjectOfType<UIMainMenu>();
        _uiDifficultySelect = FindObjectOfType<UIDifficultySelect>();
        _uiOptions = FindObjectOfType<UIOptions>();
        _uiCredits = FindObjectOfType<UICredits>();
        _uiShop = FindObjectOfType<UIShop>();
        _uiPause = FindObjectOfType<UIPause>();
        _uiGameOver = FindObjectOfType<UIGameOver>();
        _uiTutorial = FindObjectOfType<UITutorial>();
        _uiConfirm = FindObjectOfType<UIConfirm>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _uiCrossPromotion = FindObjectOfType<UICrossPromotion>();

        if (_enableRectMask)
        {
            // Reuses an existing RectMask2D and only enables it, rather than adding a second one.
            if (_canvas.GetComponent<RectMask2D>() == null)
            {
                _canvas.gameObject.AddComponent<RectMask2D>();
            }
            else
            {
                _canvas.GetComponent<RectMask2D>().enabled = true;
            }
        }

        // Base entry, so PopUI after the first real screen can still Peek; it also means ActiveUI
        // is Display when Start runs.
        PushUI(UIType.Display);
    }

    void Start()
    {
        // UIInfo.Hacked is called before the first screen opens, while ActiveUI is still Display.
        if (SaveGameController.Instance.Hacked)
        {
            _uiInfo.Hacked();
        }

        UnityAnalyticsController.Instance.TriggerEvent("GameLaunch");

        // First UI To Be Displayed
        if (_firstUI == FirstUIType.MainMenu)
        {
            UIMainMenu();
        }
        else if (_firstUI == FirstUIType.Game)
        {
            UIGame();
        }
    }

    void Update()
    {
        // Keyboard Input
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // No back button handling on iOS
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return;
            }

            // Hacked Game so press back button will do nothing
            if (SaveGameController.Instance.Hacked)
            {
                return;
            }

            // Confirm UI is for Quit Application so if in Confirm UI no action is needed
            if (_activeUI == UIType.Confirm)
            {
                return;
            }

            UIHide();
        }
    }
    #endregion MonoBehaviour Methods

    #region Methods
    /// <summary>
    /// Saves the current screen as previous before pushing. Example: with Game active,
    /// PushUI(Pause) leaves PreviousUI Game, ActiveUI Pause and the stack, bottom to top, [Display,
    /// Game, Pause].
    /// </summary>
    public void PushUI(UIType activeUI)
    {
        _previousUI = _activeUI;
        _uiStack.Push(activeUI);
        _activeUI = activeUI;
    }

    /// <summary>
    /// Removes the top entry and makes the new top active, without touching PreviousUI. Example:
    /// [Display, Game, Pause] becomes [Display, Game] with ActiveUI Game.
    /// </summary>
    public void PopUI()
    {
        _uiStack.Pop();
        _activeUI = _uiStack.Peek();
    }

    /// <summary>
    /// Opens gameplay from the active screen, hiding that screen first and then displaying the game
    /// screen without its background. The Display branch covers launching straight into the game.
    /// The GameOver branch closes the overlay with Hide(true), which also resumes the game.
    /// </summary>
    public void UIGame()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.Display)
        {
            _uiGame.Display(false);
        }
        else if (_activeUI == UIType.MainMenu)
        {
            _uiMainMenu.Hide(false);
            _uiGame.Display(false);
        }
        else if (_activeUI == UIType.DifficultySelect)
        {
            _uiDifficultySelect.Hide(false);
            _uiGame.Display(false);
        }
        else if (_activeUI == UIType.GameOver)
        {
            _uiGameOver.Hide(true);
            _uiGame.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// From Pause, UIHide first closes the pause overlay, then the game screen is hidden so its
    /// Game entry is popped before the menu shows. GameOver follows the same order after closing
    /// its overlay together with the middleground.
    /// </summary>
    public void UIMainMenu()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.Display)
        {
            _uiMainMenu.Display(false);
        }
        else if (_activeUI == UIType.Options)
        {
            _uiOptions.Hide(false);
            _uiMainMenu.Display(false);
        }
        else if (_activeUI == UIType.Pause)
        {
            UIHide();
            _uiGame.Hide(false);
            _uiMainMenu.Display(false);
        }
        else if (_activeUI == UIType.GameOver)
        {
            _uiGameOver.Hide(true);
            _uiGame.Hide(false);
            _uiMainMenu.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// UIOptions, UICredits and UIShop follow the same pattern: they open only from MainMenu, and
    /// from any other screen they just log and change nothing.
    /// </summary>
    public void UIDifficultySelect()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.MainMenu)
        {
            _uiMainMenu.Hide(false);
            _uiDifficultySelect.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }


    public void UIOptions()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.MainMenu)
        {
            _uiMainMenu.Hide(false);
            _uiOptions.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    public void UICredits()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.MainMenu)
        {
            _uiMainMenu.Hide(false);
            _uiCredits.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    public void UIShop()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.MainMenu)
        {
            _uiMainMenu.Hide(false);
            _uiShop.Display(false);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    public void UIPause()
    {
        // The click sound is gated on PauseEnabled, but the Display call below still runs whenever
        // Game is active.
        if (_uiPause.PauseEnabled)
        {
            AudioController.Instance.PlayButtonClickSoundEffect();
        }

        if (_activeUI == UIType.Game)
        {
            _uiPause.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    public void UIGameOver()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.Game)
        {
            _uiGameOver.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    public void UITutorial()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        if (_activeUI == UIType.Game)
        {
            _uiTutorial.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// Every listed branch makes the same Display(true) call; the list only limits which screens
    /// may open the confirm panel.
    /// </summary>
    public void UIConfirm()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Game
        if (_activeUI == UIType.Game)
        {
            _uiConfirm.Display(true);
        }
        // Main Menu
        else if (_activeUI == UIType.MainMenu)
        {
            _uiConfirm.Display(true);
        }
        // Options
        else if (_activeUI == UIType.Options)
        {
            _uiConfirm.Display(true);
        }
        // Credits
        else if (_activeUI == UIType.Credits)
        {
            _uiConfirm.Display(true);
        }
        // Shop
        else if (_activeUI == UIType.Shop)
        {
            _uiConfirm.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// Allowed over Display, Game, GameOver, DifficultySelect, MainMenu, Options, Credits and Shop;
    /// with Pause, Tutorial, Confirm, Info or CrossPromotion active it only logs.
    /// </summary>
    public void UIInfo()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Display
        if (_activeUI == UIType.Display)
        {
            _uiInfo.Display(true);
        }
        // Game
        else if (_activeUI == UIType.Game)
        {
            _uiInfo.Display(true);
        }
        // GameOver
        else if (_activeUI == UIType.GameOver)
        {
            _uiInfo.Display(true);
        }
        // DifficultySelect
        else if (_activeUI == UIType.DifficultySelect)
        {
            _uiInfo.Display(true);
        }
        // Main Menu
        else if (_activeUI == UIType.MainMenu)
        {
            _uiInfo.Display(true);
        }
        // Options
        else if (_activeUI == UIType.Options)
        {
            _uiInfo.Display(true);
        }
        // Credits
        else if (_activeUI == UIType.Credits)
        {
            _uiInfo.Display(true);
        }
        // Shop
        else if (_activeUI == UIType.Shop)
        {
            _uiInfo.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// Only MainMenu, Credits and GameOver may open the cross-promotion panel.
    /// </summary>
    public void UICrossPromotion()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Main Menu
        if (_activeUI == UIType.MainMenu)
        {
            _uiCrossPromotion.Display(true);
        }
        // Credits
        else if (_activeUI == UIType.Credits)
        {
            _uiCrossPromotion.Display(true);
        }
        // GameOver
        else if (_activeUI == UIType.GameOver)
        {
            _uiCrossPromotion.Display(true);
        }
        else
        {
            Debug.Log("The display for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// Back action used by Update and by UICrossPromotion.Yes. It usually closes the top screen and
    /// returns to its parent, but Game opens Pause instead, MainMenu asks UIConfirm to quit, and
    /// GameOver restarts play through UIGame.
    /// </summary>
    public void UIHide()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Game
        if (_activeUI == UIType.Game)
        {
            _uiPause.Display(true);
        }
        // Main Menu
        else if (_activeUI == UIType.MainMenu)
        {
            _uiConfirm.QuitApplication();
        }
        // Difficulty Select
        else if (_activeUI == UIType.DifficultySelect)
        {
            _uiDifficultySelect.Hide(false);
            _uiMainMenu.Display(false);
        }
        // Options
        else if (_activeUI == UIType.Options)
        {
            _uiOptions.Hide(false);
            _uiMainMenu.Display(false);
        }
        // Credits
        else if (_activeUI == UIType.Credits)
        {
            _uiCredits.Hide(false);
            _uiMainMenu.Display(false);
        }
        // Shop
        else if (_activeUI == UIType.Shop)
        {
            _uiShop.Hide(false);
            _uiMainMenu.Display(false);
        }
        // Pause
        else if (_activeUI == UIType.Pause)
        {
            _uiPause.Hide(true);
        }
        // GameOver
        else if (_activeUI == UIType.GameOver)
        {
            UIGame();
        }
        // Tutorial
        else if (_activeUI == UIType.Tutorial)
        {
            _uiTutorial.Hide(true);
        }
        // Confirm
        else if (_activeUI == UIType.Confirm)
        {
            _uiConfirm.Hide(true);
        }
        // Info
        else if (_activeUI == UIType.Info)
        {
            // PreviousUI, set when Info was pushed, names the screen underneath. Info gets false
            // over the three overlays listed and true over anything else, the same rule as the
            // CrossPromotion branch below.
            if (_previousUI == UIType.Pause ||
                _previousUI == UIType.GameOver ||
                _previousUI == UIType.Tutorial)
            {
                _uiInfo.Hide(false);
            }
            else
            {
                _uiInfo.Hide(true);
            }
        }
        // Cross Promotion
        else if (_activeUI == UIType.CrossPromotion)
        {
            // The flag is hideUIMiddleground. Over GameOver, whose Display(true) also showed the
            // middleground, false keeps that layer for the game-over screen still underneath. Over
            // MainMenu or Credits, true removes it together with the panel.
            if (_previousUI == UIType.Pause ||
                _previousUI == UIType.GameOver ||
                _previousUI == UIType.Tutorial)
            {
                _uiCrossPromotion.Hide(false);
            }
            else
            {
                _uiCrossPromotion.Hide(true);
            }
        }
        else
        {
            Debug.Log("The hide for this UI is not implemented yet...");
        }
    }

    /// <summary>
    /// Disables the two Button components rather than removing listeners, so clicks on the
    /// background and middleground stop reaching their handlers; nothing here enables them again.
    /// </summary>
    public void RemoveUIBackgroundButtonListeners()
    {
        UIBackgroundGO.GetComponent<Button>().enabled = false;
        UIMiddlegroundGO.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// Inspector button for edit mode, also run from Awake. It hides every UIAnimator and then
    /// moves only the first UI's animator back to its display position, looking screens up directly
    /// because the cached fields are not set yet.
    /// </summary>
    [DisableInPlayMode]
    [Button("Hide All UI Except First UI", ButtonSizes.Small)]
    public void HideAllUIExceptFirstUI()
    {
        HideAllUI();

        if (_firstUI == FirstUIType.MainMenu)
        {
            UIMainMenu uiMainMenu = FindObjectOfType<UIMainMenu>();
            UIAnimator uiMainMenuUIAnimator = uiMainMenu.GetComponent<UIAnimator>();
            uiMainMenuUIAnimator.SetDisplayPosition();
        }
        else if (_firstUI == FirstUIType.Game)
        {
            UIGame uiGame = FindObjectOfType<UIGame>();
            UIAnimator uiGameUIAnimator = uiGame.GetComponent<UIAnimator>();
            uiGameUIAnimator.SetDisplayPosition();
        }
    }

    public void HideAllUIExceptFirstUIOnLaunch()
    {
        if (!_hideAllExceptFirstUIOnLaunch)
        {
            return;
        }

        HideAllUIExceptFirstUI();
    }

    [DisableInPlayMode]
    [Button("Hide All UI", ButtonSizes.Small)]
    private void HideAllUI()
    {
        // FindObjectsOfType searches the whole scene but returns active objects only, so animators
        // on inactive objects keep their positions.
        UIAnimator[] uiAnimators = FindObjectsOfType<UIAnimator>();

        for (int i = 0; i < uiAnimators.Length; i++)
        {
            uiAnimators[i].SetHidePosition();
        }
    }
    #endregion Methods

    #region Enums
    /// <summary>
    /// Only MainMenu and Game can be chosen; Start and HideAllUIExceptFirstUI act on exactly these
    /// two values.
    /// </summary>
    private enum FirstUIType
    {
        MainMenu = 0,
        Game = 1
    }

    /// <summary>
    /// One value per screen, plus Display, which Awake pushes as the bottom stack entry before any
    /// screen has opened.
    /// </summary>
    public enum UIType
    {
        Display = 0,
        Game = 1,
        MainMenu = 2,
        DifficultySelect = 3,
        Options = 4,
        Credits = 5,
        Shop = 6,
        Pause = 7,
        GameOver = 8,
        Tutorial = 9,
        Confirm = 10,
        Info = 11,
        CrossPromotion = 12
    }
    #endregion Enums
}
