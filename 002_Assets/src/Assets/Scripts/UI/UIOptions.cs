/*
 * Drives the options panel and keeps the audio sliders and the vibrate and tutorial toggles in
 * step with the saved game data. Slider and toggle callbacks write changes into SaveGameData in
 * memory, and SaveGame runs only when the panel is hidden. UpdateGameUI works in the other
 * direction: it loads saved values into AudioController and the controls and refreshes the coin
 * and score views.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIOptions : MonoBehaviour
{
    [SerializeField] private Slider _backgroundMusicSlider;
    [SerializeField] private Slider _soundEffectsSlider;
    [SerializeField] private Toggle _vibrateToggle;
    [SerializeField] private Toggle _tutorialToggle;

    private UIController _uiController;
    private UIConfirm _uiConfirm;
    private UIViewCoin _uiViewCoin;
    private UIViewScore _uiViewScore;
    private UIAnimator _uiAnimator;

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiConfirm = FindObjectOfType<UIConfirm>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {
        // Applies the saved volumes and toggle states once at startup, before the panel is first
        // shown.
        UpdateGameUI();
    }

    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }
        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.Options);

        UnityAnalyticsController.Instance.TriggerEvent("UIOptions");
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }
        _uiAnimator.HideAnimation();
        _uiController.PopUI();

        // While the panel is open, changes are held only in memory; this call persists them when
        // it closes.
        SaveGameController.Instance.SaveGame();
    }

    /// <summary>
    /// Applies the slider value to the music immediately and records it in the save data, which is
    /// not written out until Hide.
    /// </summary>
    public void SetBackgroundMusicVolume(float volume)
    {
        AudioController.Instance.SetBackgroundMusicVolume(volume);
        SaveGameController.Instance.SaveGameData.BackgroundMusicVolume = volume;
    }

    public void SetSoundEffectsVolume(float volume)
    {
        AudioController.Instance.SetSoundEffectsVolume(volume);
        SaveGameController.Instance.SaveGameData.SoundEffectsVolume = volume;
    }

    /// <summary>
    /// Copies the new toggle state into the save data. SetupVibrate then writes the same value back
    /// to the toggle, so the toggle and the save data end up equal.
    /// </summary>
    public void SwitchVibrate()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();
        SaveGameController.Instance.SaveGameData.VibrateOn = _vibrateToggle.isOn;
        SetupVibrate();
    }

    public void SwitchTutorial()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();
        SaveGameController.Instance.SaveGameData.TutorialOn = _tutorialToggle.isOn;
        SetupTutorial();
    }

    public void ConfirmResetGame()
    {
        _uiConfirm.ResetGame();
    }

    /// <summary>
    /// Public so other code can rerun it after saved data changes. It reapplies the audio levels,
    /// resets the controls and refreshes the coin and score text.
    /// </summary>
    public void UpdateGameUI()
    {
        SetupBackgroundMusic();
        SetupSoundEffects();
        SetupVibrate();
        SetupTutorial();

        _uiViewCoin.UpdateCoinText();
        _uiViewScore.UpdateScoreText();
    }

    private void SetupBackgroundMusic()
    {
        // The volume goes to AudioController as well as to the slider, so the saved level is heard
        // before the player touches the slider.
        AudioController.Instance.SetBackgroundMusicVolume(SaveGameController.Instance.SaveGameData.BackgroundMusicVolume);
        _backgroundMusicSlider.value = SaveGameController.Instance.SaveGameData.BackgroundMusicVolume;
    }

    private void SetupSoundEffects()
    {
        AudioController.Instance.SetSoundEffectsVolume(SaveGameController.Instance.SaveGameData.SoundEffectsVolume);
        _soundEffectsSlider.value = SaveGameController.Instance.SaveGameData.SoundEffectsVolume;
    }

    private void SetupVibrate()
    {
        _vibrateToggle.isOn = SaveGameController.Instance.SaveGameData.VibrateOn;
    }

    private void SetupTutorial()
    {
        _tutorialToggle.isOn = SaveGameController.Instance.SaveGameData.TutorialOn;
    }

    public void GodMode()
    {
    }
}
