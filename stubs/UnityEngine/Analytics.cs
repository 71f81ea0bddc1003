// Stand-in for Unity Analytics' AnalyticsTracker: triggering an event prints its name.
using System;

namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public string eventName;

        public void TriggerEvent() => Console.WriteLine("Analytics: " + eventName);
    }
}
