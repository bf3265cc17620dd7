// Stand-in for the Facebook SDK for Unity (Facebook.Unity): records its calls and prints shares; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;

// It records the app events and purchases it is given (Recorder), initialises on a later frame and prints the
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
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Recorder.record("Init");
            Engine.after(Engine.FRAME_TIME, () =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp() { Recorder.record("ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Recorder.record("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Recorder.describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Recorder.record("LogPurchase " + logPurchase + " " + currency + Recorder.describe(parameters));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            string url = contentURL != null ? contentURL.ToString() : "-";
            Recorder.record("ShareLink " + url + " " + contentTitle);
            Debug.Log("[facebook] share " + url + " " + contentTitle);
            if (callback != null) callback(new StandInShareResult());
        }
    }
}
