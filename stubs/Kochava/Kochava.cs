// Stand-in for the Kochava tracker SDK (Kochava.Tracker, Event, EventType, DebugLogLevel): records its calls, sends nothing.
using System;

// It keeps its configuration calls and the events it is given in Recorder.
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
        public static class Config
        {
            public static void SetAppGuid(string appGuid) { Recorder.record("Config.SetAppGuid " + appGuid); }
            public static void SetLogLevel(DebugLogLevel level) { Recorder.record("Config.SetLogLevel " + level); }
            public static void SetIntelligentConsentManagement(bool enabled) { Recorder.record("Config.SetIntelligentConsentManagement " + enabled); }
        }

        public static void Initialize() { Recorder.record("Initialize"); }

        // The consent status never changes here: there is no consent dialog behind the stand-in.
        public static void SetConsentStatusChangeHandler(Action handler) { Recorder.record("SetConsentStatusChangeHandler"); }

        public static void SendEvent(string eventName, string eventInfo) { Recorder.record("SendEvent " + eventName + " " + eventInfo); }

        public static void SendEvent(Event kochavaEvent)
        {
            Recorder.record("SendEvent " + kochavaEvent.type + " " + kochavaEvent.name + " " + kochavaEvent.price + " " + kochavaEvent.currency);
        }
    }
}
