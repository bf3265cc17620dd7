// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): records the custom events, sends nothing.
using System.Collections.Generic;

// It keeps the custom events it is given in Analytics.recorded.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        // The events it was given, oldest first (the last 1000).
        public static readonly List<string> recorded = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
            List<string> parts = new List<string>();
            if (eventData != null)
                foreach (KeyValuePair<string, object> p in eventData) parts.Add(p.Key + "=" + p.Value);
            if (recorded.Count >= 1000) recorded.RemoveAt(0);
            recorded.Add(customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
