// Stand-in for Fabric Answers and Crashlytics (Fabric.Answers.Answers, Fabric.Crashlytics.Crashlytics): records its calls, sends nothing.
using System.Collections.Generic;

// Each keeps the calls it is given in a static list `recorded`.
namespace Fabric.Answers
{
    public class Answers
    {
        // The calls it was given, oldest first (the last 1000).
        public static readonly List<string> recorded = new List<string>();

        static void record(string call)
        {
            if (recorded.Count >= 1000) recorded.RemoveAt(0);
            recorded.Add(call);
        }

        static string describe(Dictionary<string, object> attributes)
        {
            if (attributes == null) return "";
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> a in attributes) parts.Add(a.Key + "=" + a.Value);
            return " {" + string.Join(", ", parts) + "}";
        }

        public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            record("Login " + method + " " + success + describe(customAttributes));
        }

        public static void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
        {
            record("LevelStart " + level + describe(customAttributes));
        }

        public static void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            record("LevelEnd " + level + " " + score + " " + success + describe(customAttributes));
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            record("Custom " + eventName + describe(customAttributes));
        }

        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            record("Purchase " + price + " " + currency + " " + success + " " + itemName + " " + itemType + " " + itemId + describe(customAttributes));
        }
    }
}

namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        // The custom exceptions it was given, oldest first (the last 1000).
        public static readonly List<string> recorded = new List<string>();

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            if (recorded.Count >= 1000) recorded.RemoveAt(0);
            recorded.Add(name + ": " + reason + (stackTraceString != reason ? " (" + stackTraceString + ")" : ""));
        }
    }
}
