/*
 * Keeps one instance across scene loads and forwards named events to the AnalyticsTracker on the
 * same object.
 */
using UnityEngine;
using UnityEngine.Analytics;

[DisallowMultipleComponent]
[RequireComponent(typeof(AnalyticsTracker))]
public class UnityAnalyticsController : MonoBehaviour
{
    public static UnityAnalyticsController Instance;
    private AnalyticsTracker _analyticsTracker;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            // Later copies destroy their object and return before they read the tracker.
            Destroy(gameObject);
            return;
        }

        _analyticsTracker = GetComponent<AnalyticsTracker>();
    }
    
    private void Start()
    {
    }
    
    public void TriggerEvent(string eventName)
    {
        // Each call overwrites the name on the one shared tracker, so every event goes through
        // that tracker.
        _analyticsTracker.eventName = eventName;
        _analyticsTracker.TriggerEvent();
    }
}
