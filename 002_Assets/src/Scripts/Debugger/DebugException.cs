/*
 * Forwards every exception reported through Unity's log callback to the DebugFile log and the
 * DebugScreen display, if either exists in the scene. It subscribes in Awake and unsubscribes in
 * OnDestroy, and it writes both the message and the stack trace passed through
 * RemoveEverythingAfterFirst.
 */
using UnityEngine;


[DisallowMultipleComponent, RequireComponent(typeof(DebugController))]
public class DebugException : MonoBehaviour
{
    private DebugFile _debugFile;
    private DebugScreen _debugScreen;
    
    private void Awake()
    {
        // Unity calls Awake even on a disabled component, so this check is what keeps a disabled
        // handler from subscribing.
        if (!enabled)
            return;

        // Either lookup can return null. HandleUnityLog checks each one before using it.
        _debugFile = FindObjectOfType<DebugFile>();
        _debugScreen = FindObjectOfType<DebugScreen>();

        Application.logMessageReceived += HandleUnityLog;
    }

    private void Start()
    {

    }

    private void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so this is harmless when Awake
        // returned early.
        Application.logMessageReceived -= HandleUnityLog;
    }

    private void HandleUnityLog(string logString, string stackTrace, LogType log)
    {
        // Logs, warnings, errors and asserts are ignored here. Only LogType.Exception is
        // forwarded.
        if (log == LogType.Exception)
        {
            if (_debugFile != null)
            {
                _debugFile.Log(logString, DebugFile.LogType.LogException);
                _debugFile.Log(stackTrace.RemoveEverythingAfterFirst(")"), DebugFile.LogType.LogException);
            }

            if (_debugScreen != null)
            {
                _debugScreen.LogException(logString);
                _debugScreen.LogException(stackTrace.RemoveEverythingAfterFirst(")"));
            }
        }
    }
}
