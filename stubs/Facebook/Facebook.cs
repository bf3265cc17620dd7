// Stand-in for the Facebook SDK for Unity (Facebook.Unity): records its calls and prints shares; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;

// It records the app events and purchases it is given (FB.recorded), initialises on a later frame and prints the
// links it would share ("[facebook] share <url> <title>").
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult { }

    internal class StandInShareResult : IShareResult
    {
        public override string ToString() { return "shared"; }
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
        public const string Success = "fb_success";
    }

    public static class FB
    {
        // The calls it was given, oldest first (the last 1000).
        public static readonly List<string> recorded = new List<string>();

        static void record(string call)
        {
            if (recorded.Count >= 1000) recorded.RemoveAt(0);
            recorded.Add(call);
        }

        static string describe(Dictionary<string, object> parameters)
        {
            if (parameters == null) return "";
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> p in parameters) parts.Add(p.Key + "=" + p.Value);
            return " {" + string.Join(", ", parts) + "}";
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            record("Init");
            Engine.after(Engine.FRAME_TIME, () =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp() { record("ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            record("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            record("LogPurchase " + logPurchase + " " + currency + describe(parameters));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            string url = contentURL != null ? contentURL.ToString() : "-";
            record("ShareLink " + url + " " + contentTitle);
            Debug.Log("[facebook] share " + url + " " + contentTitle);
            if (callback != null) callback(new StandInShareResult());
        }
    }
}
