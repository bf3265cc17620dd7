// Stand-in for the Unity player's services: Time (game time, advanced by Engine), Debug (prints to the console),
// Application, Screen, SystemInfo, SceneManager (the host builds each scene), PlayerPrefs (kept in a file),
// Resources (reads the copied Resources/ folder; art is a blank placeholder) and JsonUtility (Newtonsoft.Json
// under Unity's field rules).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FRAME_TIME;
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage
    {
        Basque, Catalan, Dutch, English, French, German, Indonesian, Italian, Polish, Portuguese, Spanish, Swedish, Unknown
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string identifier { get { return "com.worchy.wordsearch"; } }
        public static string version { get { return "1.6.0"; } }
        public static int targetFrameRate;
        // The player's language; the host may set it from its environment.
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("WORDSEARCH_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wordsearch");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            PlayerPrefs.Save();
            Engine.quitRequested = true;
        }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        public static SleepTimeout sleepTimeout;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Scene activeScene;
        public static Scene GetActiveScene() { return activeScene; }
        public static void LoadScene(string sceneName) { Engine.requestScene(sceneName, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.requestScene(sceneName, operation);
            return operation;
        }
    }
}

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> prefs
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
                        foreach (var pair in saved) values[pair.Key] = pair.Value is long l ? (object)(int)l : pair.Value;
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (prefs.Remove(key)) dirty = true; }
        public static void SetInt(string key, int value) { prefs[key] = value; dirty = true; }
        public static void SetString(string key, string value) { prefs[key] = value; dirty = true; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static void Save()
        {
            if (!dirty) return;
            dirty = false;
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt", "" })
                {
                    string file = Path.Combine(root, path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] fields; no properties.
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                            members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }
}
