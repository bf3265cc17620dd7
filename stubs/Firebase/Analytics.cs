// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics, Parameter): records its calls, sends nothing.
using System.Collections.Generic;

// It keeps the user properties and events it is given in Recorder.
namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }

        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }

        public override string ToString() { return name + "=" + value; }
    }

    public sealed class FirebaseAnalytics
    {
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        FirebaseAnalytics() { }

        public static void SetUserProperty(string name, string property) { Recorder.record("UserProperty " + name + "=" + property); }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Recorder.record("Event " + name + " {" + parameterName + "=" + parameterValue + "}");
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            List<string> parts = new List<string>();
            if (parameters != null)
                foreach (Parameter p in parameters) parts.Add(p.ToString());
            Recorder.record("Event " + name + " {" + string.Join(", ", parts) + "}");
        }
    }
}
