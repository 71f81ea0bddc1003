/*
 * Drives one reusable confirmation dialog for three actions. QuitApplication, ResetGame and
 * RewardBasedVideoAd each store the pending action and fill in the texts through Setup, then ask
 * UIController to open the dialog. Yes later acts on whichever action was stored last. Display and
 * Hide run the UIAnimator panel animation, can also show or hide the middleground overlay, and
 * push or pop the dialog on UIController.
 */
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIConfirm : MonoBehaviour
{
    UIController _uiController;
    UIOptions _uiOptions;
    UIAnimator _uiAnimator;

    [SerializeField]
    TextMeshProUGUI _titleText;
    [SerializeField]
    TextMeshProUGUI _contentText;

    ConfirmType _confirm;

    void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiOptions = FindObjectOfType<UIOptions>();
        _uiAnimator = GetComponent<UIAnimator>();
    }
    void Start()
    {

    }

    public void Display(bool displayUIMiddleground)
    {
        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }
        _uiAnimator.DisplayAnimation();
        // Each Display pushes one UI entry and each Hide pops one, so the two calls should be
        // paired.
        _uiController.PushUI(UIController.UIType.Confirm);
    }
    public void Hide(bool hideUIMiddleground)
    {
        if (hideUIMiddleground)
        {
            _uiAnimator.HideMiddlegroundAnimation();
        }
        _uiAnimator.HideAnimation();
        _uiController.PopUI();
    }
    public void Yes()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();
        if (_confirm == ConfirmType.QuitApplication)
        {
            // When running in the Windows editor, confirming quit does nothing; on other platforms
            // it calls Application.Quit.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                //Nothing
            }
            else
            {
                Application.Quit();
            }
        }
        else if (_confirm == ConfirmType.ResetGame)
        {
            // UIHide is called twice so that two UI levels close. The saved data is then reset and
            // saved before the game UI is refreshed, so the UI reads the reset values.
            _uiController.UIHide();
            _uiController.UIHide();
            SaveGameController.Instance.SaveGameData.ResetGame();
            SaveGameController.Instance.SaveGame();
            _uiOptions.UpdateGameUI();
        }
        else if (_confirm == ConfirmType.RewardBasedVideoAd)
        {
            // The dialog is closed before the reward video is requested.
            _uiController.UIHide();
            AdController.Instance.DisplayRewardBasedVideo();
        }
    }

    public void QuitApplication()
    {
        ConfirmType confirmType = ConfirmType.QuitApplication;
        string titleText = "Exit Game";
        string contentText = "Would you like to <#FF5765FF>exit the game</color>?";
        Setup(confirmType, titleText, contentText);
        _uiController.UIConfirm();
    }
    public void ResetGame()
    {
        ConfirmType confirmType = ConfirmType.ResetGame;
        string titleText = "Reset Game";
        string contentText = "Are you sure you want to <#FF5765FF>reset the game</color>?";
        Setup(confirmType, titleText, contentText);
        _uiController.UIConfirm();
    }
    public void RewardBasedVideoAd()
    {
        // In the Windows editor the method returns early and the dialog never opens.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Reward based video ad does not work in Unity Editor. It will work on a mobile device.");
            return;
        }
        ConfirmType confirmType = ConfirmType.RewardBasedVideoAd;
        string titleText = "Reward Video Ad";
        string contentText;
        // Only the coin amount in the text depends on progress: 300 if hard is unlocked, else 200
        // if medium is unlocked, else 100.
        if (SaveGameController.Instance.SaveGameData.HardDifficultyUnlocked)
        {
            contentText = "Watch whole video to get <#EBFF57FF>300 coins</color>?";
        }
        else if (SaveGameController.Instance.SaveGameData.MediumDifficultyUnlocked)
        {
            contentText = "Watch whole video to get <#EBFF57FF>200 coins</color>?";
        }
        else
        {
            contentText = "Watch whole video to get <#EBFF57FF>100 coins</color>?";
        }
        Setup(confirmType, titleText, contentText);
        _uiController.UIConfirm();
    }
    /// <summary>
    /// Until Setup runs, _confirm keeps its default value of zero, which is QuitApplication.
    /// </summary>
    void Setup(ConfirmType confirm, string titleText, string contentText)
    {
        _confirm = confirm;
        _titleText.text = titleText;
        _contentText.text = contentText;
    }

    public enum ConfirmType
    {
        QuitApplication,
        ResetGame,
        RewardBasedVideoAd
    }
}
