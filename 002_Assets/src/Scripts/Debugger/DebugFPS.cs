/*
 * Builds a clickable on-screen text overlay that shows frame rate, a running average, memory use
 * and optional device details. Awake creates its own GameObject with a RectTransform, Button and
 * TextMeshProUGUI, and DebugController places that object by anchor. Every frame, Update counts
 * one frame. Once `_updateInterval` seconds of real time have passed, it computes the rates,
 * rebuilds the text in a reused StringBuilder and starts a new measuring window. Clicking the
 * label calls ChangeAnchorPosition, and Update applies the new anchor on the next frame.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using StringBuilder = System.Text.StringBuilder;
using Object = UnityEngine.Object;

[DisallowMultipleComponent]
[RequireComponent(typeof(DebugController))]
public class DebugFPS : MonoBehaviour
{
    /// <summary>
    /// Can be changed in the inspector or by ChangeAnchorPosition, and Update repositions the label
    /// whenever it differs from `_previousAnchor`.
    /// </summary>
    [SerializeField] private DebugController.AnchorType _anchor;
    [SerializeField] private TMP_FontAsset _fontAsset;
    [SerializeField] private float _updateInterval = 1f;
    private DebugController.AnchorType _previousAnchor;
    /// <summary>
    /// Starts at 0, so the first window is measured from application startup.
    /// </summary>
    private float _lastInterval;
    private int _frames;

    /// <summary>
    /// TextMeshPro colour tags in RGBA hex, written in front of each line of text.
    /// </summary>
    private string _goodColor = "<#5BF96FFF>";
    private string _warningColor = "<#ECE058FF>";
    private string _errorColor = "<#F95B5BFF>";
    private string _deviceColor = "<#C3C3C3FF>";

    private string _fpsColor;
    private string _fpsAvgColor;
    private string _memColor;

    /// <summary>
    /// Sum of every window's fps and the count of windows since start, so the average covers the
    /// whole session, not a sliding span.
    /// </summary>
    private float _framesAvg = 0;
    private float _framesAvgTick = 0;

    [SerializeField] private float _primaryFontSize = 4.5f;
    [SerializeField] private float _secondaryFontSize = 4.5f;

    [SerializeField] private bool _editor = false;
    [SerializeField] private bool _fpsData = true;
    [SerializeField] private bool _memory = true;
    [SerializeField] private bool _platform = false;
    [SerializeField] private bool _cpuModel = false;
    [SerializeField] private bool _gpuModel = false;
    [SerializeField] private bool _gpuApi = false;
    [SerializeField] private bool _gpuSpec = false;
    [SerializeField] private bool _ramSize = false;
    [SerializeField] private bool _screenData = false;
    [SerializeField] private bool _deviceModel = false;

    private RectTransform _rectTransform;
    private Button _button;
    private TextMeshProUGUI _text;
    private StringBuilder _stringBuilder;
    private DebugController _debugController;

    private void Awake()
    {
        // If disabled at Awake nothing is created, and `_stringBuilder` stays null, which makes
        // Update return at once if the component is enabled later.
        if (!this.enabled) { return; }

        _stringBuilder = new StringBuilder();
        // Searches the scene for a DebugController instead of calling GetComponent on this object.
        _debugController = FindObjectOfType<DebugController>();

        // The label lives on a separate GameObject, and its Button lets a click on the text move
        // it.
        GameObject targetObject = new GameObject("Debug FPS");
        _rectTransform = targetObject.AddComponent<RectTransform>();
        _button = targetObject.AddComponent<Button>();
        _button.onClick.AddListener(ChangeAnchorPosition);
        _text = targetObject.AddComponent<TextMeshProUGUI>();
        if (_fontAsset != null) { _text.font = _fontAsset; }
        _text.enableWordWrapping = false;
        _text.fontSize = _primaryFontSize;
        _text.isOverlay = true;
        _debugController.SetAnchorPosition(_anchor, _rectTransform, _text);
        // Recording the anchor now stops Update from repositioning the label on its first frame.
        _previousAnchor = _anchor;
    }

    private void Start() {}

    private void Update()
    {
        if (_stringBuilder == null) { return; }

        if (_anchor != _previousAnchor)
        {
            _debugController.SetAnchorPosition(_anchor, _rectTransform, _text);

            // Top anchors move the label to the front of its siblings and other anchors move it to
            // the back, which sets its order among siblings in the UI.
            if (_anchor == DebugController.AnchorType.TopLeft || _anchor == DebugController.AnchorType.TopCenter || _anchor == DebugController.AnchorType.TopRight)
            {
                _rectTransform.SetAsFirstSibling();
            }
            else
            {
                _rectTransform.SetAsLastSibling();
            }

            _previousAnchor = _anchor;
        }

        // Reapplies `_primaryFontSize`, so inspector edits take effect while running.
        if ((int)_text.fontSize != _primaryFontSize)
        {
            _text.fontSize = _primaryFontSize;
        }

        _frames++;
        // Real time is not scaled by `Time.timeScale`, so the readout keeps updating while the
        // game is paused that way.
        float time = Time.realtimeSinceStartup;

        // Example: with an interval of 1 and 60 frames over 1.02 s, fps is about 58.8 and ms about
        // 17.
        if (time > _lastInterval + _updateInterval)
        {
            float fps = _frames / (time - _lastInterval);
            // The Max guards against dividing by zero when fps is 0.
            float ms = 1000f / Mathf.Max(fps, 0.00001f);

            // Example: windows of 60 and 41 fps give a sum of 101 and a tick count of 2, so fpsAvg
            // is truncated to 50 and msAvg is 20.
            _framesAvgTick += 1;
            _framesAvg += fps;
            int fpsAvg = (int)(_framesAvg / _framesAvgTick);

            float msAvg = 1000f / Mathf.Max(fpsAvg, 0.00001f);

            var fpsAvgStr = fpsAvg.ToString();
            var msAvgStr = msAvg.ToString("#.##");

            // Below 10 fps shows red, below 30 shows yellow, and anything higher shows green. The
            // average uses the same bands.
            if (fps < 10)
            {
                _fpsColor = _errorColor;
            }
            else if (fps < 30)
            {
                _fpsColor = _warningColor;
            }
            else
            {
                _fpsColor = _goodColor;
            }

            if (fpsAvg < 10)
            {
                _fpsAvgColor = _errorColor;
            }
            else if (fpsAvg < 30)
            {
                _fpsAvgColor = _warningColor;
            }
            else
            {
                _fpsAvgColor = _goodColor;
            }

            // Clearing the length reuses the builder's buffer instead of allocating a new one each
            // window.
            _stringBuilder.Length = 0;

            // Bold is added only when no custom font is set, and the tag is closed near the end of
            // the text.
            if (_fontAsset == null)
            {
                _stringBuilder.Append("<b>");
            }

            if (_fpsData)
            {
                _stringBuilder
                    .Append(_fpsColor)
                    .Append("FPS: ")
                    .Append(fps.ToString("#"))
                    .Append(" [")
                    .Append(ms.ToString("#.##"))
                    .Append(" MS]\n");

                _stringBuilder
                    .Append(_fpsAvgColor)
                    .Append("AVG: ")
                    .Append(fpsAvgStr)
                    .Append(" [")
                    .Append(msAvgStr)
                    .Append(" MS]\n");
            }

            if (_memory)
            {
                // Dividing by 1048576 (bytes per MiB) turns the reserved and allocated byte counts
                // into megabytes.
                float memoryTotal = Profiler.GetTotalReservedMemoryLong() / 1048576f;
                var memoryTotalStr = memoryTotal.ToString("#.##");

                float memoryAlloc = Profiler.GetTotalAllocatedMemoryLong() / 1048576f;
                var memoryAllocStr = memoryAlloc.ToString("#.##");

                // Both memory lines share one colour, chosen from the reserved total: under 25 MB
                // is green, under 50 MB is yellow, and anything more is red.
                if (memoryTotal < 25f)
                {
                    _memColor = _goodColor;
                }
                else if (memoryTotal < 50f)
                {
                    _memColor = _warningColor;
                }
                else
                {
                    _memColor = _errorColor;
                }

                _stringBuilder
                    .Append(_memColor)
                    .Append("MEM TOTAL: ")
                    .Append(memoryTotalStr)
                    .Append(" MB\n");

                _stringBuilder
                    .Append(_memColor)
                    .Append("MEM ALLOC: ")
                    .Append(memoryAllocStr)
                    .Append(" MB\n");
            }

            // The grey colour and the size tag are left open, so they apply to every device line
            // that follows.
            _stringBuilder.Append(_deviceColor);
            _stringBuilder.Append("<size=").Append(_secondaryFontSize).Append(">");

            if (_platform)
            {
                _stringBuilder
                    .Append("OS: ")
                    .Append(SystemInfo.operatingSystem)
                    .Append(" [")
                    .Append(Application.platform)
                    .Append("]\n");
            }

            if (_cpuModel)
            {
                _stringBuilder
                    .Append("CPU: ")
                    .Append(SystemInfo.processorType)
                    .Append(" [")
                    .Append(SystemInfo.processorCount)
                    .Append(" cores]\n");
            }

            if (_gpuModel)
            {
                _stringBuilder
                    .Append("GPU: ")
                    .Append(SystemInfo.graphicsDeviceName)
                    .Append("\n");
            }

            if (_gpuApi)
            {
                _stringBuilder
                    .Append("GPU: ")
                    .Append(SystemInfo.graphicsDeviceVersion)
                    .Append(" [")
                    .Append(SystemInfo.graphicsDeviceType)
                    .Append("]\n");
            }

            if (_gpuSpec)
            {
                _stringBuilder.Append("GPU: SM: ");

                int gpuShaderVersion = SystemInfo.graphicsShaderLevel;

                // Shader levels are two-digit numbers, so 45 prints as "4.5". Values outside 10 to
                // 99 print "N/A".
                if (gpuShaderVersion >= 10 && gpuShaderVersion <= 99)
                {
                    _stringBuilder.Append(gpuShaderVersion / 10).Append('.').Append(gpuShaderVersion % 10);
                }
                else
                {
                    _stringBuilder.Append("N/A");
                }

                _stringBuilder.Append(", VRAM: ");

                int gpuMemorySize = SystemInfo.graphicsMemorySize;

                // A size of 0 or less means the device did not report it.
                if (gpuMemorySize > 0)
                {
                    _stringBuilder.Append(gpuMemorySize).Append(" MB\n");
                }
                else
                {
                    _stringBuilder.Append("N/A\n");
                }
            }

            if (_ramSize)
            {
                int ramMemorySize = SystemInfo.systemMemorySize;

                // Unlike VRAM, the RAM line is left out entirely when the size is unknown.
                if (ramMemorySize > 0)
                {
                    _stringBuilder.Append("RAM: ").Append(ramMemorySize).Append(" MB\n");
                }
            }

            if (_screenData)
            {
                Resolution resolution = Screen.currentResolution;
                _stringBuilder
                    .Append("SCR: ")
                    .Append(resolution.width)
                    .Append("x")
                    .Append(resolution.height)
                    .Append("@")
                    .Append(resolution.refreshRate)
                    .Append("Hz [window size: ")
                    .Append(Screen.width)
                    .Append("x")
                    .Append(Screen.height);

                float screenDpi = Screen.dpi;
                // `Screen.dpi` is 0 when the platform cannot report it, so the DPI part is then
                // skipped.
                if (screenDpi > 0f)
                {
                    _stringBuilder.Append(", DPI: ").Append(screenDpi).Append("]\n");
                }
                else
                {
                    _stringBuilder.Append("]\n");
                }
            }

            if (_deviceModel)
            {
                _stringBuilder.Append("Model: ").Append(SystemInfo.deviceModel).Append("\n");
            }

            if (_fontAsset == null)
            {
                _stringBuilder.Append("</b>");
            }

            // The text is assigned only once per window, which keeps mesh rebuilds to the update
            // rate.
            _text.text = _stringBuilder.ToString();

            // Resetting the count and the window start begins the next measuring window from this
            // frame.
            _frames = 0;
            _lastInterval = time;
        }
    }

    /// <summary>
    /// Button click handler that swaps left and right for corner anchors. Center anchors stay where
    /// they are, and Update moves the label on the next frame.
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
