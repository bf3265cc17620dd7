// Stand-in for the Google Analytics V4 plugin's component (GoogleAnalyticsV4): records its calls, sends nothing.
using System.Collections.Generic;
using UnityEngine;

// It keeps the sessions, events, screens and transactions it is given in `recorded`.
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode;

    // The calls it was given, oldest first (the last 1000).
    public readonly List<string> recorded = new List<string>();

    void record(string call)
    {
        if (recorded.Count >= 1000) recorded.RemoveAt(0);
        recorded.Add(call);
    }

    public void StartSession() { record("StartSession"); }

    public void StopSession() { record("StopSession"); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        record("Event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
    {
        record("Item " + transID + " " + name + " " + sku + " " + category + " " + price + " x" + quantity + " " + currencyCode);
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        record("Transaction " + transID + " " + affiliation + " " + revenue + " " + tax + " " + shipping + " " + currencyCode);
    }

    public void LogScreen(string title) { record("Screen " + title); }
}
