// Stand-in for Unity's runtime services: Time, Input (simulated touch and keys), Debug (standard
// output plus Application.logMessageReceived), Application (settings the start sets; OpenURL and
// Quit print), Screen, SystemInfo, QualitySettings, Handheld and the Android bridge (they print what
// they are asked to do), Profiler and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double TimeD, UnscaledD, RealtimeD;
        private static float _timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)TimeD;
        /// <summary>
        /// Summed from simulated frames only, whereas Unity's follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)RealtimeD;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Math.Max(0f, value);
        }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * _timeScale;
            TimeD += deltaTime;
            UnscaledD += frame;
            RealtimeD += frame;
        }

        internal static void Reset()
        {
            TimeD = UnscaledD = RealtimeD = 0;
            deltaTime = unscaledDeltaTime = 0;
            _timeScale = 1f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly Queue<(Vector2? position, TouchPhase phase)> Queued = new Queue<(Vector2?, TouchPhase)>();
        private static Touch? _touch;

        /// <summary>
        /// Stored but ignored here: this stub never holds more than one touch, while Unity reports
        /// every finger when multi-touch is on.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => _touch.HasValue ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !_touch.HasValue)
            {
                throw new ArgumentException("Index out of bounds.");
            }

            return _touch.Value;
        }

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        internal static void Queue(Vector2? position, TouchPhase phase) => Queued.Enqueue((position, phase));

        internal static void BeginFrame()
        {
            Down.UnionWith(Pending);
            Pending.Clear();

            if (Queued.Count > 0)
            {
                var (position, phase) = Queued.Dequeue();

                if (phase == TouchPhase.Began || _touch.HasValue)
                {
                    _touch = new Touch { position = position ?? _touch.Value.position, phase = phase };
                }
            }
            else if (_touch.HasValue)
            {
                var t = _touch.Value;
                t.phase = TouchPhase.Stationary;
                _touch = t;
            }
        }

        internal static void EndFrame()
        {
            Down.Clear();

            if (_touch.HasValue && _touch.Value.phase == TouchPhase.Ended)
            {
                _touch = null;
            }
        }

        internal static void Reset()
        {
            Pending.Clear();
            Down.Clear();
            Queued.Clear();
            _touch = null;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));

        public static void LogException(Exception exception)
        {
            var condition = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("Exception: " + condition);
            Application.Raise(condition, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, Environment.StackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string productName { get; set; } = "Rock Paper Scissors";
        public static string identifier { get; set; } = "com.samplestudio.roshambo";

        // Setting: UNITY_PERSISTENT_DATA_PATH, or the start's --data argument; else a folder of the user's.
        public static string persistentDataPath
        {
            get
            {
                var path = _persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RockPaperScissors");
                Directory.CreateDirectory(path);
                return path;
            }
            set => _persistentDataPath = value;
        }

        /// <summary>
        /// Only LAN or not reachable: unlike Unity, a carrier data link is never reported.
        /// </summary>
        public static NetworkReachability internetReachability => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void OpenURL(string url) => Console.WriteLine("Application: open URL " + url);

        public static void Quit()
        {
            Console.WriteLine("Application: quit");
            Engine.Quitting = true;
        }

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void ResetLog() => logMessageReceived = null;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 0f;
        /// <summary>
        /// The refresh rate is fixed at 60 here; Unity reports the display's.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum GraphicsDeviceType { Null = 4 }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// Fixed placeholders; Unity reports the actual graphics device.
        /// </summary>
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVersion => "NULL 1.0";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static int graphicsShaderLevel => 0;
        public static int graphicsMemorySize => 0;
        /// <summary>
        /// The memory the .NET GC may use, in MiB, rather than the physical RAM Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576);
        /// <summary>
        /// The machine name, where Unity gives the hardware model.
        /// </summary>
        public static string deviceModel => Environment.MachineName;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: vibrate");
    }

    // The Android bridge: prints each call it is asked to make.
    public class AndroidJavaObject
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            // Returns this same object or the type's default instead of a value from Java, as
            // Unity's bridge would.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(_className + "." + methodName) : default;
        }

        public T GetStatic<T>(string fieldName)
        {
            var value = _className + "." + fieldName;
            return typeof(T) == typeof(string) ? (T)(object)value : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : default;
        }

        private void Print(string methodName, object[] args) => Console.WriteLine($"Android: {_className}.{methodName}({string.Join(", ", args.Select(x => x?.ToString()))})");

        public override string ToString() => _className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// Figures from the .NET GC, not Unity's native memory counters.
        /// </summary>
        public static long GetTotalReservedMemoryLong() => GC.GetGCMemoryInfo().TotalCommittedBytes;
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
    }
}
