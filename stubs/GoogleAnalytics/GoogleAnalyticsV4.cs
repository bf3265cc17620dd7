// Stand-in for the Google Analytics V4 plugin's component (GoogleAnalyticsV4): records its calls, sends nothing.
using UnityEngine;

// It keeps the sessions, events, screens and transactions it is given in Recorder.
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode;

    public void StartSession() { Recorder.record("StartSession"); }

    public void StopSession() { Recorder.record("StopSession"); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Recorder.record("Event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
    {
        Recorder.record("Item " + transID + " " + name + " " + sku + " " + category + " " + price + " x" + quantity + " " + currencyCode);
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        Recorder.record("Transaction " + transID + " " + affiliation + " " + revenue + " " + tax + " " + shipping + " " + currencyCode);
    }

    public void LogScreen(string title) { Recorder.record("Screen " + title); }
}
