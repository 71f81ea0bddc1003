/*
 * Builds and owns the on-screen debug overlay. It is a persistent singleton: in Awake it stretches
 * the assigned root over its canvas and creates six hidden corner panels, each a background Image
 * that stacks its children vertically and sizes itself to them. Other code passes RectTransforms
 * to SetAnchorPosition, which moves them into the chosen corner, shows that panel, and hides every
 * panel left with no children. EnableDebugGame switches the sibling DebugScreen and DebugFPS
 * components and the child Canvas on or off together. Awake must run before any SetAnchorPosition
 * call, because the panel fields stay null until then.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


[DisallowMultipleComponent]
public class DebugController : MonoBehaviour
{
    /// <summary>
    /// The surviving controller. Set by the first Awake and kept across scene loads; later copies
    /// destroy themselves.
    /// </summary>
    public static DebugController Instance;
    /// <summary>
    /// Selects one of the six corner panels built in Awake. SetAnchorPosition maps each value to
    /// its panel.
    /// </summary>
    public enum AnchorType
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// Root RectTransform holder. Awake stretches it and parents all six corner panels under it, so
    /// it must be assigned in the inspector or Awake fails at GetComponent.
    /// </summary>
    [SerializeField]
    private GameObject _debugGO;

    /// <summary>
    /// Corner panel objects are created at runtime, not serialized. SetAnchorPosition toggles their
    /// active state, and they are only shown while they hold at least one child.
    /// </summary>
    private GameObject _topLeftGO, _topCenterGO, _topRightGO;
    private GameObject _bottomLeftGO, _bottomCenterGO, _bottomRightGO;

    private RectTransform _debugRectTransform;

    /// <summary>
    /// Kept so SetAnchorPosition can reparent into a panel and read its childCount without calling
    /// GetComponent again.
    /// </summary>
    private RectTransform _topLeftRectTransform, _topCenterRectTransform, _topRightRectTransform;
    private RectTransform _bottomLeftRectTransform, _bottomCenterRectTransform, _bottomRightRectTransform;

    /// <summary>
    /// Background images, tinted in Awake and disabled there when _displayBackgrounds is off.
    /// </summary>
    private Image _topLeftImage, _topCenterImage, _topRightImage;
    private Image _bottomLeftImage, _bottomCenterImage, _bottomRightImage;

    private Canvas _debugCanvas;

    private DebugScreen _debugScreen;
    private DebugFPS _debugFPS;
    private DebugButton _debugButton;

    /// <summary>
    /// Read only once, in Awake. Changing it later has no effect on panels that already exist.
    /// </summary>
    [SerializeField]
    private bool _displayBackgrounds = true;
    /// <summary>
    /// Alpha of the black panel background, limited to 0–1 in the inspector. It is also read only
    /// in Awake.
    /// </summary>
    [SerializeField, Range(0, 1)]
    private float _backgroundAlpha = 0.35f;

    /// <summary>
    /// Enforces the singleton first and returns early on duplicates, so a second copy never builds
    /// a second set of panels.
    /// </summary>
    private void Awake()
    {
        // Unity's overloaded bool test also treats a destroyed Instance as missing, so a
        // replacement can claim the slot.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // The same object can reach this branch if Instance already points to it; only a
            // different object is removed.
            if (this != Instance)
            {
                Destroy(gameObject);
                return;
            }
        }

        // Takes the first Canvas on this object or its children, which is also what
        // EnableDebugGame toggles later.
        _debugCanvas = GetComponentInChildren<Canvas>();
        // Camera.main is looked up once here. The canvas keeps this camera even after a scene load
        // replaces the main camera.
        _debugCanvas.worldCamera = Camera.main;

        // One colour value shared by all six panel images.
        Color backgroundColor = Color.black.WithAlpha(_backgroundAlpha);

        // Zero offset and size combined with stretch anchors make the root fill its parent rect
        // exactly.
        _debugRectTransform = _debugGO.GetComponent<RectTransform>();
        _debugRectTransform.anchoredPosition = Vector2Extension.zero;
        _debugRectTransform.sizeDelta = Vector2Extension.zero;
        _debugRectTransform.SetStretchStretchAnchor();
        _debugRectTransform.pivot = Vector2Extension.half;
        _debugRectTransform.localScale = Vector3Extension.one;

        // TopLeft
        _topLeftGO = new GameObject("Top Left");
        // Each panel follows the same pattern: create it, parent it under the root, anchor it to
        // its corner and set a pivot on that corner, so the panel grows inward from the screen
        // edge as content is added.
        _topLeftRectTransform = _topLeftGO.AddComponent<RectTransform>();
        // worldPositionStays is false, so the new object keeps its local values relative to the
        // root instead of being adjusted to keep a world position.
        _topLeftRectTransform.SetParent(_debugRectTransform, false);
        _topLeftRectTransform.SetTopLeftAnchor();
        // Pivot (0,1) is the top-left corner, so when the panel resizes it extends to the right
        // and downward.
        _topLeftRectTransform.pivot = new Vector2(0, 1);

        // Stacks the panel's children top to bottom, with 2 units of padding on each side and 1
        // unit between items.
        VerticalLayoutGroup verticalLayoutGroup = _topLeftGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        // Preferred-size fitting on both axes shrinks the panel to its stacked children. With no
        // children it collapses, which is one reason empty panels are also deactivated.
        ContentSizeFitter contentSizeFitter = _topLeftGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        // The Image gives the panel its translucent background. It covers exactly the fitted size.
        _topLeftImage = _topLeftGO.AddComponent<Image>();
        _topLeftImage.color = backgroundColor;

        // TopCenter
        _topCenterGO = new GameObject("Top Center");
        _topCenterRectTransform = _topCenterGO.AddComponent<RectTransform>();
        _topCenterRectTransform.SetParent(_debugRectTransform, false);
        _topCenterRectTransform.SetTopCenterAnchor();
        _topCenterRectTransform.pivot = new Vector2(0.5f, 1);

        verticalLayoutGroup = _topCenterGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        contentSizeFitter = _topCenterGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        _topCenterImage = _topCenterGO.AddComponent<Image>();
        _topCenterImage.color = backgroundColor;

        // TopRight
        _topRightGO = new GameObject("Top Right");
        _topRightRectTransform = _topRightGO.AddComponent<RectTransform>();
        _topRightRectTransform.SetParent(_debugRectTransform, false);
        _topRightRectTransform.SetTopRightAnchor();
        // Pivot (1,1) keeps the panel's right edge on the screen edge while its width changes.
        _topRightRectTransform.pivot = new Vector2(1, 1);

        verticalLayoutGroup = _topRightGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        contentSizeFitter = _topRightGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        _topRightImage = _topRightGO.AddComponent<Image>();
        _topRightImage.color = backgroundColor;

        // BottomLeft
        _bottomLeftGO = new GameObject("Bottom Left");
        _bottomLeftRectTransform = _bottomLeftGO.AddComponent<RectTransform>();
        _bottomLeftRectTransform.SetParent(_debugRectTransform, false);
        _bottomLeftRectTransform.SetBottomLeftAnchor();
        // Pivot (0,0): bottom panels grow upward and to the right from their corner.
        _bottomLeftRectTransform.pivot = new Vector2(0, 0);

        verticalLayoutGroup = _bottomLeftGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        contentSizeFitter = _bottomLeftGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        _bottomLeftImage = _bottomLeftGO.AddComponent<Image>();
        _bottomLeftImage.color = backgroundColor;

        // BottomCenter
        _bottomCenterGO = new GameObject("Bottom Center");
        _bottomCenterRectTransform = _bottomCenterGO.AddComponent<RectTransform>();
        _bottomCenterRectTransform.SetParent(_debugRectTransform, false);
        _bottomCenterRectTransform.SetBottomCenterAnchor();
        _bottomCenterRectTransform.pivot = new Vector2(0.5f, 0);

        verticalLayoutGroup = _bottomCenterGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        contentSizeFitter = _bottomCenterGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        _bottomCenterImage = _bottomCenterGO.AddComponent<Image>();
        _bottomCenterImage.color = backgroundColor;

        // BottomRight
        _bottomRightGO = new GameObject("Bottom Right");
        _bottomRightRectTransform = _bottomRightGO.AddComponent<RectTransform>();
        _bottomRightRectTransform.SetParent(_debugRectTransform, false);
        _bottomRightRectTransform.SetBottomRightAnchor();
        _bottomRightRectTransform.pivot = new Vector2(1, 0);

        verticalLayoutGroup = _bottomRightGO.AddComponent<VerticalLayoutGroup>();
        verticalLayoutGroup.padding = new RectOffset(2, 2, 2, 2);
        verticalLayoutGroup.spacing = 1;
        verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;

        contentSizeFitter = _bottomRightGO.AddComponent<ContentSizeFitter>();
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        _bottomRightImage = _bottomRightGO.AddComponent<Image>();
        _bottomRightImage.color = backgroundColor;

        // BackgroundSetup
        if (!_displayBackgrounds)
        {
            // Only the Image components are disabled. The panels still exist and still handle
            // layout, so their content remains visible without a backdrop.
            _topLeftImage.enabled = false;
            _topCenterImage.enabled = false;
            _topRightImage.enabled = false;

            _bottomLeftImage.enabled = false;
            _bottomCenterImage.enabled = false;
            _bottomRightImage.enabled = false;
        }

        // All panels start hidden. SetAnchorPosition activates a panel only when something is
        // placed in it.
        _topLeftGO.SetActive(false);
        _topCenterGO.SetActive(false);
        _topRightGO.SetActive(false);

        _bottomLeftGO.SetActive(false);
        _bottomCenterGO.SetActive(false);
        _bottomRightGO.SetActive(false);
    }

    private void Start()
    {

    }

    /// <summary>
    /// Moves rectTransform into the panel chosen by anchor, keeping its local values. Calling it
    /// again with another anchor relocates the element.
    /// </summary>
    public void SetAnchorPosition(AnchorType anchor, RectTransform rectTransform)
    {
        switch (anchor)
        {
            case AnchorType.TopLeft:
                // The panel is activated before reparenting, so the element is placed under an
                // active parent.
                if (!_topLeftGO.activeInHierarchy)
                    _topLeftGO.SetActive(true);
                rectTransform.SetParent(_topLeftRectTransform, false);
                break;
            case AnchorType.TopCenter:
                if (!_topCenterGO.activeInHierarchy)
                    _topCenterGO.SetActive(true);
                rectTransform.SetParent(_topCenterRectTransform, false);
                break;
            case AnchorType.TopRight:
                if (!_topRightGO.activeInHierarchy)
                    _topRightGO.SetActive(true);
                rectTransform.SetParent(_topRightRectTransform, false);
                break;
            case AnchorType.BottomLeft:
                if (!_bottomLeftGO.activeInHierarchy)
                    _bottomLeftGO.SetActive(true);
                rectTransform.SetParent(_bottomLeftRectTransform, false);
                break;
            case AnchorType.BottomCenter:
                if (!_bottomCenterGO.activeInHierarchy)
                    _bottomCenterGO.SetActive(true);
                rectTransform.SetParent(_bottomCenterRectTransform, false);
                break;
            case AnchorType.BottomRight:
                if (!_bottomRightGO.activeInHierarchy)
                    _bottomRightGO.SetActive(true);
                rectTransform.SetParent(_bottomRightRectTransform, false);
                break;
        }

        // This sweep runs after every move. For example, moving the only element from TopLeft to
        // BottomRight leaves TopLeft with childCount 0, so TopLeft is hidden while BottomRight
        // stays shown. childCount also counts inactive children, so a panel that holds only hidden
        // elements stays active.
        if (_topLeftRectTransform.childCount == 0)
            _topLeftGO.SetActive(false);
        if (_topCenterRectTransform.childCount == 0)
            _topCenterGO.SetActive(false);
        if (_topRightRectTransform.childCount == 0)
            _topRightGO.SetActive(false);
        if (_bottomLeftRectTransform.childCount == 0)
            _bottomLeftGO.SetActive(false);
        if (_bottomCenterRectTransform.childCount == 0)
            _bottomCenterGO.SetActive(false);
        if (_bottomRightRectTransform.childCount == 0)
            _bottomRightGO.SetActive(false);
    }

    /// <summary>
    /// Same relocation as the two-argument overload, but it also sets the text's alignment
    /// according to the chosen corner before reparenting.
    /// </summary>
    public void SetAnchorPosition(AnchorType anchor, RectTransform rectTransform, TextMeshProUGUI text)
    {
        switch (anchor)
        {
            case AnchorType.TopLeft:
                if (!_topLeftGO.activeInHierarchy)
                    _topLeftGO.SetActive(true);
                // The alignment is set on the TextMeshPro component passed in, which does not have
                // to sit on rectTransform itself.
                text.alignment = TextAlignmentOptions.TopLeft;
                rectTransform.SetParent(_topLeftRectTransform, false);
                break;
            case AnchorType.TopCenter:
                if (!_topCenterGO.activeInHierarchy)
                    _topCenterGO.SetActive(true);
                text.alignment = TextAlignmentOptions.TopRight;
                rectTransform.SetParent(_topCenterRectTransform, false);
                break;
            case AnchorType.TopRight:
                if (!_topRightGO.activeInHierarchy)
                    _topRightGO.SetActive(true);
                text.alignment = TextAlignmentOptions.TopRight;
                rectTransform.SetParent(_topRightRectTransform, false);
                break;
            case AnchorType.BottomLeft:
                if (!_bottomLeftGO.activeInHierarchy)
                    _bottomLeftGO.SetActive(true);
                text.alignment = TextAlignmentOptions.TopLeft;
                rectTransform.SetParent(_bottomLeftRectTransform, false);
                break;
            case AnchorType.BottomCenter:
                if (!_bottomCenterGO.activeInHierarchy)
                    _bottomCenterGO.SetActive(true);
                text.alignment = TextAlignmentOptions.TopLeft;
                rectTransform.SetParent(_bottomCenterRectTransform, false);
                break;
            case AnchorType.BottomRight:
                if (!_bottomRightGO.activeInHierarchy)
                    _bottomRightGO.SetActive(true);
                text.alignment = TextAlignmentOptions.TopRight;
                rectTransform.SetParent(_bottomRightRectTransform, false);
                break;
        }

        if (_topLeftRectTransform.childCount == 0)
            _topLeftGO.SetActive(false);
        if (_topCenterRectTransform.childCount == 0)
            _topCenterGO.SetActive(false);
        if (_topRightRectTransform.childCount == 0)
            _topRightGO.SetActive(false);
        if (_bottomLeftRectTransform.childCount == 0)
            _bottomLeftGO.SetActive(false);
        if (_bottomCenterRectTransform.childCount == 0)
            _bottomCenterGO.SetActive(false);
        if (_bottomRightRectTransform.childCount == 0)
            _bottomRightGO.SetActive(false);
    }

    /// <summary>
    /// Switches the whole debug display on or off. Components are fetched again on every call, so
    /// ones added or removed since Awake are picked up; any that are missing are skipped by the
    /// null checks.
    /// </summary>
    public void EnableDebugGame(bool status)
    {
        _debugScreen = GetComponent<DebugScreen>();
        if (_debugScreen)
            _debugScreen.enabled = status;

        _debugFPS = GetComponent<DebugFPS>();
        if (_debugFPS)
            _debugFPS.enabled = status;

        _debugButton = GetComponent<DebugButton>();

        // Disabling the Canvas hides every panel at once without deactivating objects, so panel
        // contents and state survive the next enable.
        _debugCanvas = GetComponentInChildren<Canvas>();
        if (_debugCanvas)
            _debugCanvas.enabled = status;
    }
}
