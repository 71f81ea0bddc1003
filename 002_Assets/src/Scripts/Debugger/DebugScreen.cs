/*
 * Keeps an on-screen overlay of the most recent log messages, each tinted by severity. Awake
 * builds a clickable TextMeshProUGUI object, places it through DebugController and creates the
 * message list. Each public Log method wraps its message in a colour tag, drops the oldest entry
 * once `_maxMessages` is reached, appends the new entry and rebuilds the whole text. Clicking the
 * label flips it between left and right, and Update repositions it when the anchor has changed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[DisallowMultipleComponent]
[RequireComponent(typeof(DebugController))]
public class DebugScreen : MonoBehaviour
{
    [SerializeField] private DebugController.AnchorType _anchor;
    /// <summary>
    /// Limit on stored lines. Once it is reached, each new message removes the oldest one.
    /// </summary>
    [SerializeField] private int _maxMessages = 7;
    [SerializeField] private float _fontSize = 4.5f;
    [SerializeField] private TMP_FontAsset _fontAsset;

    private DebugController.AnchorType _previousAnchor;
    private string _normalColor = "<#FFFFFFFF>";
    private string _warningColor = "<#ECE058FF>";
    private string _errorColor = "<#F95B5BFF>";
    private string _exceptionColor = "<#E35BF9FF>";

    private RectTransform _rectTransform;
    private Button _button;
    private TextMeshProUGUI _text;
    private List<string> _textArray;
    private DebugController _debugController;

    private void Awake()
    {
        // The Log methods rely on `_text` and `_textArray`, which exist only if the component was
        // enabled during Awake.
        if (!this.enabled) { return; }

        _debugController = FindObjectOfType<DebugController>();

        GameObject targetObject = new GameObject("Debug Screen");
        _rectTransform = targetObject.AddComponent<RectTransform>();
        _button = targetObject.AddComponent<Button>();
        _button.onClick.AddListener(ChangeAnchorPosition);
        _text = targetObject.AddComponent<TextMeshProUGUI>();
        if (_fontAsset != null) { _text.font = _fontAsset; }
        _text.enableWordWrapping = false;
        _text.fontSize = _fontSize;
        _text.isOverlay = true;
        _debugController.SetAnchorPosition(_anchor, _rectTransform, _text);

        // Top anchors put this label at the back of its siblings and other anchors put it at the
        // front, the reverse of the order DebugFPS uses.
        if (_anchor == DebugController.AnchorType.TopLeft || _anchor == DebugController.AnchorType.TopCenter || _anchor == DebugController.AnchorType.TopRight)
        {
            _rectTransform.SetAsLastSibling();
        }
        else
        {
            _rectTransform.SetAsFirstSibling();
        }

        _previousAnchor = _anchor;

        _textArray = new List<string>();
    }

    private void Start() {}

    private void Update()
    {
        if (_anchor != _previousAnchor)
        {
            _debugController.SetAnchorPosition(_anchor, _rectTransform, _text);

            if (_anchor == DebugController.AnchorType.TopLeft || _anchor == DebugController.AnchorType.TopCenter || _anchor == DebugController.AnchorType.TopRight)
            {
                _rectTransform.SetAsLastSibling();
            }
            else
            {
                _rectTransform.SetAsFirstSibling();
            }

            _previousAnchor = _anchor;
        }
    }

    public void Log(object message)
    {
        // The message is turned into text through string concatenation, so a null message adds
        // only the tags.
        string str = _normalColor + message + "</color>\n";

        // Example: with a limit of 7 and 7 stored, index 0 is removed before the add, so the count
        // stays at 7.
        if (_textArray.Count >= _maxMessages)
        {
            _textArray.RemoveAt(0);
        }

        _textArray.Add(str);

        // The whole visible text is rebuilt from the list on every call, oldest line first.
        _text.text = string.Empty;

        for (int i = 0; i < _textArray.Count; i++)
        {
            _text.text += _textArray[i];
        }
    }

    public void LogWarning(object message)
    {
        string str = _warningColor + message + "</color>\n";

        if (_textArray.Count >= _maxMessages)
        {
            _textArray.RemoveAt(0);
        }

        _textArray.Add(str);

        _text.text = string.Empty;

        for (int i = 0; i < _textArray.Count; i++)
        {
            _text.text += _textArray[i];
        }
    }

    public void LogError(object message)
    {
        string str = _errorColor + message + "</color>\n";

        if (_textArray.Count >= _maxMessages)
        {
            _textArray.RemoveAt(0);
        }

        // Clearing before adding gives the same result as the other methods, because the text is
        // rebuilt from the full list afterwards.
        _text.text = string.Empty;
        _textArray.Add(str);

        for (int i = 0; i < _textArray.Count; i++)
        {
            _text.text += _textArray[i];
        }
    }

    public void LogException(object message)
    {
        string str = _exceptionColor + message + "</color>\n";

        if (_textArray.Count >= _maxMessages)
        {
            _textArray.RemoveAt(0);
        }

        // Same buffer handling as the other Log methods, with the exception colour.
        _text.text = string.Empty;
        _textArray.Add(str);

        for (int i = 0; i < _textArray.Count; i++)
        {
            _text.text += _textArray[i];
        }
    }

    /// <summary>
    /// Only corner anchors change, and the new position is applied by Update on the next frame.
    /// </summary>
    private void ChangeAnchorPosition()
    {
        if (_anchor == DebugController.AnchorType.TopLeft)
        {
            _anchor = DebugController.AnchorType.TopRight;
        }
        else if (_anchor == DebugController.AnchorType.TopRight)
        {
            _anchor = DebugController.AnchorType.TopLeft;
        }
        else if (_anchor == DebugController.AnchorType.BottomLeft)
        {
            _anchor = DebugController.AnchorType.BottomRight;
        }
        else if (_anchor == DebugController.AnchorType.BottomRight)
        {
            _anchor = DebugController.AnchorType.BottomLeft;
        }
    }
}
