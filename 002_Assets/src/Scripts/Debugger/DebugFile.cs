/*
 * Keeps a small rolling text log, Debug.dat, in Application.persistentDataPath. Awake creates the
 * file if it is missing, and Log appends one timestamped, labelled line per call, first trimming
 * the oldest lines once the count reaches _maxMessages. Log does nothing to the file if it is
 * absent, and only reports that through Debug.Log.
 */
using System.IO;
using UnityEngine;


[DisallowMultipleComponent, RequireComponent(typeof(DebugController))]
public class DebugFile : MonoBehaviour
{
    public enum LogType
    {
        Log,
        LogWarning,
        LogError,
        LogException
    }

    /// <summary>
    /// Line count at which Log starts trimming the file before appending.
    /// </summary>
    [SerializeField]
    private int _maxMessages = 15;

    private void Awake()
    {
        // Unity calls Awake even when the component is disabled, so this check skips creating the
        // file in that case.
        if (!enabled)
            return;

        if (!File.Exists($"{Application.persistentDataPath}/Debug.dat"))
        {
            // File.Create returns an open FileStream. Disposing it right away releases the handle
            // so later reads and writes can open the file.
            File.Create($"{Application.persistentDataPath}/Debug.dat").Dispose();
        }
    }

    private void Start()
    {

    }
    
    /// <summary>
    /// Reads the whole file, rewrites it when trimming, then appends, so every call costs a full
    /// read.
    /// </summary>
    public void Log(object message, LogType log)
    {
        if (File.Exists($"{Application.persistentDataPath}/Debug.dat"))
        {
            string finalMessage = string.Empty;

            if (log == LogType.Log)
                finalMessage = $"{System.DateTime.Now} - Log: {message}";
            else if (log == LogType.LogWarning)
                finalMessage = $"{System.DateTime.Now} - LogWarning: {message}";
            else if (log == LogType.LogError)
                finalMessage = $"{System.DateTime.Now} - LogError: {message}";
            else if (log == LogType.LogException)
                finalMessage = $"{System.DateTime.Now} - LogException: {message}";

            string messages = string.Empty;
            string[] lines = File.ReadAllLines($"{Application.persistentDataPath}/Debug.dat");
            if (lines.Length >= _maxMessages)
            {
                for (int x = 1; x < lines.Length; x++)
                {
                    if (x <= _maxMessages)
                        messages += lines[x] + "\n";
                }
                File.WriteAllText($"{Application.persistentDataPath}/Debug.dat", messages);
            }

            File.AppendAllText($"{Application.persistentDataPath}/Debug.dat", finalMessage + System.Environment.NewLine);
        }
        else
        {
            Debug.Log("DebugFile - File does not exist!");
        }
    }
}
