// Shared by the stand-ins that only record their calls (analytics, crash reports, tracking, Facebook events):
// the calls they were given, the last 1000, oldest first.
using System.Collections.Generic;

internal static class Recorder
{
    internal static readonly List<string> calls = new List<string>();

    internal static void record(string call)
    {
        if (calls.Count >= 1000) calls.RemoveAt(0);
        calls.Add(call);
    }

    internal static string describe(IDictionary<string, object> values)
    {
        if (values == null) return "";
        List<string> parts = new List<string>();
        foreach (KeyValuePair<string, object> v in values) parts.Add(v.Key + "=" + v.Value);
        return " {" + string.Join(", ", parts) + "}";
    }
}
