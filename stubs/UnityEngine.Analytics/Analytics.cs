// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): records the custom events, sends nothing.
using System.Collections.Generic;

// It keeps the custom events it is given in Recorder.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
            Recorder.record(customEventName + Recorder.describe(eventData));
            return AnalyticsResult.Ok;
        }
    }
}
