// Stand-in for Fabric Answers and Crashlytics (Fabric.Answers.Answers, Fabric.Crashlytics.Crashlytics): records its calls, sends nothing.
using System.Collections.Generic;

// Each keeps the calls it is given (Recorder).
namespace Fabric.Answers
{
    public class Answers
    {
        public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Recorder.record("Login " + method + " " + success + Recorder.describe(customAttributes));
        }

        public static void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
        {
            Recorder.record("LevelStart " + level + Recorder.describe(customAttributes));
        }

        public static void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Recorder.record("LevelEnd " + level + " " + score + " " + success + Recorder.describe(customAttributes));
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            Recorder.record("Custom " + eventName + Recorder.describe(customAttributes));
        }

        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            Recorder.record("Purchase " + price + " " + currency + " " + success + " " + itemName + " " + itemType + " " + itemId + Recorder.describe(customAttributes));
        }
    }
}

namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        // The custom exceptions it was given, oldest first (the last 1000).

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Recorder.record(name + ": " + reason + (stackTraceString != reason ? " (" + stackTraceString + ")" : ""));
        }
    }
}
