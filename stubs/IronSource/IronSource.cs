// Stand-in for the IronSource ads SDK (IronSource, IronSourceEvents, ...): no ad network, events as for a filled ad.
using System;
using System.Collections.Generic;
using UnityEngine;

// After init it has a filled interstitial and rewarded video and raises the SDK's events on later frames over
// game time, as the SDK does for a filled ad. Test-only: IronSource.setAdsAvailable(false) makes ads unavailable,
// IronSource.closeNextVideoUnwatched() has the next rewarded video closed before its end.
public class IronSourceAdUnits
{
    public static string REWARDED_VIDEO = "rewardedvideo";
    public static string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    internal IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public string getDescription() { return description; }

    public override string ToString() { return code + ": " + description; }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    internal IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public override string ToString() { return placementName + " : " + rewardName + " : " + rewardAmount; }
}

public class IronSourceEvents
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void interstitialReady() { onInterstitialAdReadyEvent?.Invoke(); }
    internal static void interstitialLoadFailed(IronSourceError e) { onInterstitialAdLoadFailedEvent?.Invoke(e); }
    internal static void interstitialShowSucceeded() { onInterstitialAdShowSucceededEvent?.Invoke(); }
    internal static void interstitialShowFailed(IronSourceError e) { onInterstitialAdShowFailedEvent?.Invoke(e); }
    internal static void interstitialOpened() { onInterstitialAdOpenedEvent?.Invoke(); }
    internal static void interstitialClosed() { onInterstitialAdClosedEvent?.Invoke(); }

    internal static void rewardedOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void rewardedClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void rewardedAvailability(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void rewardedStarted() { onRewardedVideoAdStartedEvent?.Invoke(); }
    internal static void rewardedEnded() { onRewardedVideoAdEndedEvent?.Invoke(); }
    internal static void rewardedRewarded(IronSourcePlacement p) { onRewardedVideoAdRewardedEvent?.Invoke(p); }
    internal static void rewardedShowFailed(IronSourceError e) { onRewardedVideoAdShowFailedEvent?.Invoke(e); }
}

public class IronSource
{
    // Game time an interstitial stays on screen, and a rewarded video plays. Each event is raised on its own, in
    // the SDK's order, so that a handler that throws does not stop the events after it.
    public const float INTERSTITIAL_SECONDS = 1f;
    public const float VIDEO_SECONDS = 2f;

    static readonly IronSource agent = new IronSource();
    static bool adsAvailable = true;
    static bool closeNextVideo;

    bool initialized;
    readonly HashSet<string> adUnits = new HashSet<string>();
    bool showing;
    string userId;  // ads are requested for this user

    IronSource() { }

    public static IronSource Agent { get { return agent; } }

    // Test-only: with false there is no ad to show (availability false, loads and shows fail); true brings ads back.
    public static void setAdsAvailable(bool available)
    {
        if (adsAvailable == available) return;
        adsAvailable = available;
        if (agent.initialized && agent.adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
            later(0f, () => IronSourceEvents.rewardedAvailability(available));
    }

    // Test-only: the next rewarded video is closed by the player before its end (no ended, no reward).
    public static void closeNextVideoUnwatched() { closeNextVideo = true; }

    static void later(float seconds, Action action) { Engine.after(Engine.FRAME_TIME + seconds, action); }

    static IronSourceError noFill() { return new IronSourceError(509, "No ads to show"); }

    public void setUserId(string id) { userId = id; }

    public void init(string appKey, params string[] adUnits)
    {
        if (string.IsNullOrEmpty(appKey)) throw new ArgumentException("IronSource: missing app key");
        initialized = true;
        foreach (string unit in adUnits) this.adUnits.Add(unit);
        if (this.adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
            later(0.5f, () => IronSourceEvents.rewardedAvailability(adsAvailable));
    }

    public void validateIntegration() { }

    public void onApplicationPause(bool isPaused) { }

    public void loadInterstitial()
    {
        if (!initialized || !adUnits.Contains(IronSourceAdUnits.INTERSTITIAL))
        {
            later(0f, () => IronSourceEvents.interstitialLoadFailed(new IronSourceError(508, "Interstitial not initialized")));
            return;
        }
        bool filled = adsAvailable;
        later(0.5f, () =>
        {
            if (filled) IronSourceEvents.interstitialReady();
            else IronSourceEvents.interstitialLoadFailed(noFill());
        });
    }

    public bool isInterstitialReady()
    {
        return initialized && adUnits.Contains(IronSourceAdUnits.INTERSTITIAL) && adsAvailable && !showing;
    }

    public void showInterstitial()
    {
        if (!isInterstitialReady())
        {
            later(0f, () => IronSourceEvents.interstitialShowFailed(noFill()));
            return;
        }
        showing = true;
        Debug.Log("[ads] interstitial shown");
        later(0f, IronSourceEvents.interstitialOpened);
        later(0f, IronSourceEvents.interstitialShowSucceeded);
        later(INTERSTITIAL_SECONDS, () =>
        {
            showing = false;
            Debug.Log("[ads] interstitial closed");
        });
        later(INTERSTITIAL_SECONDS, IronSourceEvents.interstitialClosed);
    }

    public bool isRewardedVideoAvailable()
    {
        return initialized && adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO) && adsAvailable && !showing;
    }

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            later(0f, () => IronSourceEvents.rewardedShowFailed(noFill()));
            return;
        }
        showing = true;
        bool watched = !closeNextVideo;
        closeNextVideo = false;
        Debug.Log("[ads] rewarded video shown");
        later(0f, IronSourceEvents.rewardedOpened);
        later(0f, IronSourceEvents.rewardedStarted);
        later(VIDEO_SECONDS, () =>
        {
            showing = false;
            Debug.Log(watched ? "[ads] rewarded video watched" : "[ads] rewarded video closed before its end");
        });
        if (watched)
        {
            later(VIDEO_SECONDS, IronSourceEvents.rewardedEnded);
            later(VIDEO_SECONDS, () => IronSourceEvents.rewardedRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1)));
        }
        later(VIDEO_SECONDS, IronSourceEvents.rewardedClosed);
    }
}
