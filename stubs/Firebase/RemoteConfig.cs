// Stand-in for Firebase Remote Config (Firebase.RemoteConfig.FirebaseRemoteConfig): fetches the backend file's key/values.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

// The static API of the SDK's 4.x-6.x line: a fetch returns the backend file's "remoteConfig" key/values and
// ActivateFetched makes them the ones read.
namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly string value;
        internal ConfigValue(string value) { this.value = value; }

        public string StringValue { get { return value ?? ""; } }
    }

    public static class FirebaseRemoteConfig
    {
        public const float FETCH_SECONDS = 0.5f;

        static Dictionary<string, string> fetched;
        static readonly Dictionary<string, string> active = new Dictionary<string, string>();

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            TaskCompletionSource<bool> source = new TaskCompletionSource<bool>();
            UnityEngine.Engine.after(UnityEngine.Engine.FRAME_TIME + FETCH_SECONDS, () =>
            {
                fetched = new Dictionary<string, string>(FirebaseBackend.remoteConfig);
                source.SetResult(true);
            });
            return source.Task;
        }

        // Makes the last fetched values active; false when there was nothing new to activate.
        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            active.Clear();
            foreach (KeyValuePair<string, string> pair in fetched) active[pair.Key] = pair.Value;
            fetched = null;
            return true;
        }

        public static IEnumerable<string> Keys { get { return new List<string>(active.Keys); } }

        public static ConfigValue GetValue(string key)
        {
            string value;
            return new ConfigValue(key != null && active.TryGetValue(key, out value) ? value : "");
        }
    }
}
