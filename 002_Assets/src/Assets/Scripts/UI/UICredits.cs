/*
 * Credits screen: Display and Hide animate the panel, optionally with the background, and push or
 * pop UIType.Credits on the UIController stack. The button handlers open store, social and rating
 * pages. Each handler plays the click sound and sends an analytics event before choosing a URL by
 * platform, and DisplayWebpage opens it only in the Windows editor, on Android and on iPhone.
 */
using UnityEngine;

/// <summary>
/// This class represents a UI Credits.
/// </summary>

[DisallowMultipleComponent]
public class UICredits : MonoBehaviour
{
    #region Private Fields
    private UIController _uiController;
    private UIAnimator _uiAnimator;
    #endregion

    #region Properties
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    void Start()
    {

    }
    #endregion MonoBehaviour Methods

    #region Methods
    /// <summary>
    /// UIController.UICredits passes false, so the background is left as it was; the push makes
    /// ActiveUI Credits, which UIHide and UIConfirm then read.
    /// </summary>
    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        _uiController.PushUI(UIController.UIType.Credits);

        UnityAnalyticsController.Instance.TriggerEvent("UICredits");
    }

    /// <summary>
    /// Must pair with an earlier Display, because PopUI removes whatever entry is on top of the
    /// stack.
    /// </summary>
    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }

        _uiAnimator.HideAnimation();

        _uiController.PopUI();
    }

    public void IxdetroGames()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        UnityAnalyticsController.Instance.TriggerEvent("UIButtonIxdetroGamesStore");

        // The Windows editor shares the Android branch; any other platform matches neither branch
        // and opens nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.Android)
        {
            DisplayWebpage("https://store.example/developer?id=Sample+Studio");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DisplayWebpage("https://apps.example/us/developer/sample-studio");
        }
    }

    public void IxdetroGamesFacebook()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        UnityAnalyticsController.Instance.TriggerEvent("UIButtonIxdetroGamesFacebook");

        DisplayWebpage("https://social.example/pg/Sample-Studio/about/");
    }

    public void RateGame()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        UnityAnalyticsController.Instance.TriggerEvent("UIButtonRateGame");

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.Android)
        {
            // Takes the store URLs held by GameController, split by platform the same way as
            // IxdetroGames.
            DisplayWebpage(GameController.Instance.AndroidURL);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DisplayWebpage(GameController.Instance.IOSURL);
        }
    }

    private void DisplayWebpage(string url)
    {
        // Second platform gate: anywhere else only a message is logged and no URL opens.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(url);
        }
        else
        {
            Debug.Log("Display webpage not implemented for this platform...");
        }
    }
    #endregion Methods
}
