// Stand-in for the Kochava tracker SDK (Kochava.Tracker, Event, EventType, DebugLogLevel): records its calls, sends nothing.
using System;
using System.Collections.Generic;

// It keeps its configuration calls and the events it is given in Tracker.recorded.
namespace Kochava
{
    public enum DebugLogLevel { info }

    public enum EventType { Purchase }

    public class Event
    {
        internal readonly EventType type;
        public double price;
        public string currency;
        public string name;

        public Event(EventType standardEventType) { type = standardEventType; }
    }

    public static class Tracker
    {
        // The calls it was given, oldest first (the last 1000).
        public static readonly List<string> recorded = new List<string>();

        static void record(string call)
        {
            if (recorded.Count >= 1000) recorded.RemoveAt(0);
            recorded.Add(call);
        }

        public static class Config
        {
            public static void SetAppGuid(string appGuid) { record("Config.SetAppGuid " + appGuid); }
            public static void SetLogLevel(DebugLogLevel level) { record("Config.SetLogLevel " + level); }
            public static void SetIntelligentConsentManagement(bool enabled) { record("Config.SetIntelligentConsentManagement " + enabled); }
        }

        public static void Initialize() { record("Initialize"); }

        // The consent status never changes here: there is no consent dialog behind the stand-in.
        public static void SetConsentStatusChangeHandler(Action handler) { record("SetConsentStatusChangeHandler"); }

        public static void SendEvent(string eventName, string eventInfo) { record("SendEvent " + eventName + " " + eventInfo); }

        public static void SendEvent(Event kochavaEvent)
        {
            record("SendEvent " + kochavaEvent.type + " " + kochavaEvent.name + " " + kochavaEvent.price + " " + kochavaEvent.currency);
        }
    }
}
