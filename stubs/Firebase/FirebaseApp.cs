// Stand-in for the Firebase Unity SDK's app (Firebase.FirebaseApp) and its backend, a JSON file named by WORDSEARCH_FIREBASE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

// The backend is one JSON file named by the environment variable WORDSEARCH_FIREBASE (none: empty remote config and
// no messages):
//   {"remoteConfig": {"key": "value", ...}, "messages": [{"key": "value", ...}, ...]}
// It is read when the app checks its dependencies (once per start). Tasks complete on later frames (game time).
namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        FirebaseApp() { }

        // Available, unless WORDSEARCH_FIREBASE names a file that cannot be read as the backend's JSON.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            bool ok = FirebaseBackend.load();
            return FirebaseBackend.completeLater(ok ? DependencyStatus.Available : DependencyStatus.UnavailableOther, 0f);
        }
    }

    internal static class FirebaseBackend
    {
        public const string ENVIRONMENT_VARIABLE = "WORDSEARCH_FIREBASE";

        internal static readonly Dictionary<string, string> remoteConfig = new Dictionary<string, string>();
        // Messages not yet delivered this run, in the file's order.
        internal static readonly List<Dictionary<string, string>> messages = new List<Dictionary<string, string>>();

        internal static bool load()
        {
            remoteConfig.Clear();
            messages.Clear();
            string path = Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE);
            if (string.IsNullOrEmpty(path)) return true;
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(path));
                if (root["remoteConfig"] is JObject config)
                    foreach (JProperty p in config.Properties()) remoteConfig[p.Name] = text(p.Value);
                if (root["messages"] is JArray list)
                    foreach (JToken m in list)
                    {
                        if (!(m is JObject data)) continue;
                        Dictionary<string, string> message = new Dictionary<string, string>();
                        foreach (JProperty p in data.Properties()) message[p.Name] = text(p.Value);
                        messages.Add(message);
                    }
                Debug.Log("[firebase] backend " + path + ": " + remoteConfig.Count + " remote config values, " + messages.Count + " messages");
                return true;
            }
            catch (Exception e)
            {
                Debug.Log("[firebase] cannot read " + path + ": " + e.Message);
                remoteConfig.Clear();
                messages.Clear();
                return false;
            }
        }

        static string text(JToken value)
        {
            if (value.Type == JTokenType.String) return (string)value;
            if (value.Type == JTokenType.Null) return "";
            return value.ToString(Newtonsoft.Json.Formatting.None);
        }

        internal static Task<T> completeLater<T>(T result, float seconds)
        {
            TaskCompletionSource<T> source = new TaskCompletionSource<T>();
            Engine.after(Engine.FRAME_TIME + seconds, () => source.SetResult(result));
            return source.Task;
        }
    }
}
