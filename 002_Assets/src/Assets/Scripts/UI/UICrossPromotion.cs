/*
 * Shows one randomly chosen entry from a serialized list of games and opens that game's store page
 * on request. Display animates the panel, optionally with the middleground, pushes
 * UIType.CrossPromotion and then calls Setup, which picks the entry and fills the name text and
 * image. Yes opens the entry's URL and goes back through UIController.UIHide, whose call to Hide
 * pops the stack and clears the selection. CheckUICrossPromotionrBeforePublish separately
 * validates the list.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class represents a UI Cross Promotion.
/// </summary>

[DisallowMultipleComponent]
public class UICrossPromotion : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField]
    private TextMeshProUGUI _gameNameText;
    [SerializeField]
    private Image _gameImage;
    [ReadOnly]
    [SerializeField]
    private CrossPromotionGameData _selectedCrossPromotionGameData;
    [SerializeField]
    private List<CrossPromotionGameData> _crossPromotionGameDataList;
    #endregion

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
    public void Display(bool displayUIMiddleground)
    {
        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        _uiController.PushUI(UIController.UIType.CrossPromotion);

        UnityAnalyticsController.Instance.TriggerEvent("UICrossPromotion");

        // Setup runs last, after the push and the analytics event, so the text and image are
        // filled while the show animation is already under way.
        Setup();
    }

    public void Hide(bool hideUIMiddleground)
    {
        if (hideUIMiddleground)
        {
            _uiAnimator.HideMiddlegroundAnimation();
        }

        _uiAnimator.HideAnimation();

        _uiController.PopUI();

        _selectedCrossPromotionGameData = null;
    }

    public void Yes()
    {
        AudioController.Instance.PlayButtonClickSoundEffect();

        UnityAnalyticsController.Instance.TriggerEvent("UICrossPromotionButtonYes");

        // The Windows editor uses the Android URL. UIHide below runs on every platform, including
        // an unsupported one, so the panel closes either way.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL(_selectedCrossPromotionGameData.AndroidURL);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(_selectedCrossPromotionGameData.IOSURL);
        }
        else
        {
            Debug.LogError("Cross Promotion - Platform not supported!");
        }

        _uiController.UIHide();
    }

    public void CheckUICrossPromotionrBeforePublish()
    {
        // Only logs errors and returns at the first problem found: an empty list, or an entry with
        // an empty name, a null sprite or an empty URL. Later entries are not checked after that.
        if (_crossPromotionGameDataList.Count <= 0)
        {
            Debug.LogError("Build Error - UI Cross Promotion Game List is empty.\nWill fail publish build.");
            return;
        }

        for (int i = 0; i < _crossPromotionGameDataList.Count; i++)
        {
            if (_crossPromotionGameDataList[i].Name == string.Empty ||
                _crossPromotionGameDataList[i].Sprite == null ||
                _crossPromotionGameDataList[i].AndroidURL == string.Empty ||
                _crossPromotionGameDataList[i].IOSURL == string.Empty)
            {
                Debug.LogError("Build Error - UI Cross Promotion Game Data has an empty field in Game List.\nWill fail publish build.");
                return;
            }
        }
    }

    public void SetupView()
    {

    }

    private void Setup()
    {
        // A fresh entry is picked on every Display, so opening the panel again can show a
        // different game.
        _selectedCrossPromotionGameData = _crossPromotionGameDataList.GetRandomItem();

        _gameNameText.text = _selectedCrossPromotionGameData.Name;
        _gameImage.sprite = _selectedCrossPromotionGameData.Sprite;
    }
    #endregion Methods
}
