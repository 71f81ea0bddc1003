/*
 * Animates one UI panel, the first child of this object, in and out with DOTween. It also shows
 * and hides two full-screen overlays, a background and a middleground, taken from the scene's
 * UIController. Awake caches the camera and the overlay components, sizes both overlays to the
 * camera's pixel size and works out where the overlays go when shown. DisplayAnimation and
 * HideAnimation branch on serialized modes, and every tween uses SetUpdate(true), so it runs even
 * while Time.timeScale is zero. SetDisplayPosition and SetHidePosition are inspector buttons that
 * place the panel for preview outside play mode.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
public class UIAnimator : MonoBehaviour
{
    Camera _mainCamera;
    UIController _uiController;

    [SerializeField]
    DisplayAnimationType _displayAnimation;
    [SerializeField]
    HideAnimationType _hideAnimation;

    /// <summary>
    /// Set in Awake to (0, camera pixel height, 0). Both overlays are moved here when shown and to
    /// _hidePositionBackground when hidden.
    /// </summary>
    Vector3 _displayPositionBackground;
    RectTransform _backgroundRectTransform;
    RectTransform _middlegroundRectTransform;
    /// <summary>
    /// The first child's RectTransform, which every panel tween moves or scales.
    /// </summary>
    RectTransform _uiRectTransform;
    Image _backgroundImage;
    Button _backgroundButton;
    Image _middlegroundImage;
    Button _middlegroundButton;

    /// <summary>
    /// Odin hides this field in the inspector while the mode is ScaleAtCenter, because that display
    /// mode never reads _displayPosition.
    /// </summary>
    [HideIf("DisplayPositionValidation", true)]
    [SerializeField]
    Vector3 _displayPosition = Vector3.zero;
    [HideIf("HidePositionValidation", true)]
    [SerializeField]
    Vector3 _hidePosition = Vector3.zero;
    /// <summary>
    /// Never serialized or reassigned, so hidden overlays always sit at anchored position zero.
    /// </summary>
    Vector3 _hidePositionBackground = Vector3.zero;
    [SerializeField]
    Ease _displayEase = Ease.OutBack;
    [SerializeField]
    Ease _hideEase = Ease.OutBack;
    /// <summary>
    /// The inspector limits the display time to 0 to 0.14 seconds and the hide time to 0 to 0.09
    /// seconds.
    /// </summary>
    [Range(0f, 0.14f)]
    [SerializeField]
    float _displayDuration = 0.14f;
    [Range(0f, 0.09f)]
    [SerializeField]
    float _hideDuration = 0.09f;

    void Awake()
    {
        _mainCamera = Camera.main;
        _uiController = FindObjectOfType<UIController>();
        _backgroundRectTransform = _uiController.UIBackgroundGO.GetComponent<RectTransform>();
        _backgroundImage = _backgroundRectTransform.GetComponent<Image>();
        _backgroundButton = _backgroundRectTransform.GetComponent<Button>();
        _middlegroundRectTransform = _uiController.UIMiddlegroundGO.GetComponent<RectTransform>();
        _middlegroundImage = _middlegroundRectTransform.GetComponent<Image>();
        _middlegroundButton = _middlegroundRectTransform.GetComponent<Button>();
        // Requires the panel to be the first child. The Display and Hide methods below rely on
        // every reference filled here, so Awake must run before they are called.
        _uiRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
        _displayPositionBackground = new Vector3(0f, _mainCamera.pixelHeight, 0f);
        // Both overlays are sized to the camera's pixel dimensions, for example 1080 by 1920, so
        // they cover the full view.
        _backgroundRectTransform.sizeDelta = new Vector2(_mainCamera.pixelWidth, _mainCamera.pixelHeight);
        _middlegroundRectTransform.sizeDelta = new Vector2(_mainCamera.pixelWidth, _mainCamera.pixelHeight);
    }
    void Start()
    {

    }

    public void DisplayAnimation()
    {
        if (_displayAnimation == DisplayAnimationType.NormalToPosition)
        {
            // The panel snaps to the hide position and full scale before sliding, so the slide
            // always starts from the same place even if a scale-out hide left it at zero scale.
            _uiRectTransform.anchoredPosition = _hidePosition;
            _uiRectTransform.SetPivot(new Vector2(0.5f, 1f));
            _uiRectTransform.localScale = Vector3.one;
            _uiRectTransform.DOAnchorPos3D(_displayPosition, _displayDuration, false).SetEase(_displayEase).SetUpdate(true);
        }
        else if (_displayAnimation == DisplayAnimationType.ScaleAtPosition)
        {
            // If the pivot already equals Vector2Extension.half, the panel is placed at half the
            // display position, for example (0, -400) becomes (0, -200). Otherwise the position is
            // set under a top-centre pivot and the pivot is then switched.
            if (_uiRectTransform.pivot == Vector2Extension.half)
            {
                _uiRectTransform.anchoredPosition = _displayPosition / 2;
                _uiRectTransform.localScale = Vector3.zero;
                _uiRectTransform.DOScale(Vector3.one, _displayDuration).SetEase(_displayEase).SetUpdate(true);
            }
            else
            {
                _uiRectTransform.SetPivot(new Vector2(0.5f, 1f));
                _uiRectTransform.anchoredPosition = _displayPosition;
                _uiRectTransform.SetPivot(Vector2Extension.half);
                _uiRectTransform.localScale = Vector3.zero;
                _uiRectTransform.DOScale(Vector3.one, _displayDuration).SetEase(_displayEase).SetUpdate(true);
            }
        }
        else if (_displayAnimation == DisplayAnimationType.ScaleAtCenter)
        {
            _uiRectTransform.SetPivot(Vector2Extension.half);
            // Screen.width / 2 is integer division, so a width of 1081 gives 540. Only the y of
            // the converted world point is applied to the panel's world position.
            Vector2 screenPointToWorldPoint = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, _mainCamera.nearClipPlane));
            _uiRectTransform.position = _uiRectTransform.position.NewY(screenPointToWorldPoint.y);
            _uiRectTransform.localScale = Vector3.zero;
            _uiRectTransform.DOScale(Vector3.one, _displayDuration).SetEase(_displayEase).SetUpdate(true);            
        }        
    }
    public void HideAnimation()
    {
        if (_hideAnimation == HideAnimationType.NormalToPosition)
        {
            // Here the pivot is assigned directly rather than through SetPivot as in the display
            // path.
            _uiRectTransform.pivot = new Vector2(0.5f, 1f);
            _uiRectTransform.localScale = Vector3.one;
            _uiRectTransform.DOAnchorPos3D(_hidePosition, _hideDuration, false).SetEase(_hideEase).SetUpdate(true);
        }
        else if (_hideAnimation == HideAnimationType.ScaleAtCenterOfGameObject)
        {
            _uiRectTransform.SetPivot(Vector2Extension.half);
            _uiRectTransform.localScale = Vector3.one;
            _uiRectTransform.DOScale(Vector3.zero, _hideDuration).SetEase(_hideEase).SetUpdate(true);
        }
    }
    public void DisplayBackgroundAnimation()
    {
        // Each overlay accepts clicks only between its display and hide calls. Display fades it to
        // 0.8 alpha over 0.1 seconds, while hide only moves it and leaves the alpha as it is.
        _backgroundButton.interactable = true;
        _backgroundRectTransform.anchoredPosition = _displayPositionBackground;
        _backgroundImage.DOFade(0.8f, 0.1f).SetEase(Ease.Linear).SetUpdate(true);
    }
    public void DisplayMiddlegroundAnimation()
    {
        _middlegroundButton.interactable = true;
        _middlegroundRectTransform.anchoredPosition = _displayPositionBackground;
        _middlegroundImage.DOFade(0.8f, 0.1f).SetEase(Ease.Linear).SetUpdate(true);
    }
    public void HideBackgroundAnimation()
    {
        _backgroundButton.interactable = false;
        _backgroundRectTransform.anchoredPosition = _hidePositionBackground;
    }
    public void HideMiddlegroundAnimation()
    {
        _middlegroundButton.interactable = false;
        _middlegroundRectTransform.anchoredPosition = _hidePositionBackground;
    }
    /// <summary>
    /// Awake has not run outside play mode, so the panel reference is fetched again here.
    /// </summary>
    [DisableInPlayMode]
    [Button("Set Display Position")]
    public void SetDisplayPosition()
    {
        _uiRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
        if (_displayAnimation == DisplayAnimationType.NormalToPosition)
        {
            _uiRectTransform.anchoredPosition = _displayPosition;
        }
        else if (_displayAnimation == DisplayAnimationType.ScaleAtPosition)
        {
            _uiRectTransform.anchoredPosition = _displayPosition;
        }
        else if (_displayAnimation == DisplayAnimationType.ScaleAtCenter)
        {
            // Camera.main is used directly because _mainCamera is only set in Awake.
            Vector2 screenPointToWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
            _uiRectTransform.position = _uiRectTransform.position.NewY(screenPointToWorldPoint.y);
            Vector2 anchoredPosition = _uiRectTransform.anchoredPosition;
            // The panel is raised by half its height, so a sizeDelta.y of 600 adds 300 to the
            // anchored y.
            anchoredPosition.y += _uiRectTransform.sizeDelta.y / 2f;
            _uiRectTransform.anchoredPosition = anchoredPosition;
        }
    }
    
    [DisableInPlayMode]
    [Button("Set Hide Position")]
    public void SetHidePosition()
    {
        _uiRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
        if (_hideAnimation == HideAnimationType.NormalToPosition)
        {
            _uiRectTransform.anchoredPosition = _hidePosition;
        }
        else if (_hideAnimation == HideAnimationType.ScaleAtCenterOfGameObject)
        {
            // ScaleAtCenterOfGameObject has no hide position of its own, so the preview puts the
            // panel at zero offset from its anchors.
            _uiRectTransform.anchoredPosition3D = Vector3.zero;
        }      
    }
    
    /// <summary>
    /// Odin calls these two checks for the HideIf attributes on the position fields.
    /// </summary>
    bool DisplayPositionValidation()
    {
        if (_displayAnimation == DisplayAnimationType.ScaleAtCenter) return true;
        return false;
    }
    bool HidePositionValidation()
    {
        if (_hideAnimation == HideAnimationType.ScaleAtCenterOfGameObject) return true;
        return false;
    }

    enum DisplayAnimationType
    {
        NormalToPosition,
        ScaleAtPosition,
        ScaleAtCenter
    }
    enum HideAnimationType
    {
        NormalToPosition,
        ScaleAtCenterOfGameObject
    }
}
