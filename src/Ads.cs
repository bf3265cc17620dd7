using System.Collections;
using UnityEngine;

public class Ads : MonoBehaviour
{

    private string appId = "YOUR_ANDROID_APP_KEY";

    private float timeForInterstitial;
    private bool interstitialRequestNeeded;

    private bool hardCurrencyVideo;
    private bool powerUpVideo;
    private bool doubleDailyRewardVideo;
    private bool hiddenWordVideo;
    private bool continueVideo;

    private int staticAdsFrequencyControl;

    private bool rewardedVideoWatched;

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    void Update()
    {
        timeForInterstitial += Time.deltaTime;
        if (interstitialRequestNeeded == true && timeForInterstitial > 10)
        {
            interstitialRequestNeeded = false;
            requestInterstitial();

        }

    }

    public IEnumerator init()
    {

        if (GameManager.instance.playerGetNumberOfSession() <= 1)
        {
            staticAdsFrequencyControl = 1;
        }
        else
        {
            staticAdsFrequencyControl = 0;
        }

        switch (GameManager.PLATFORM)
        {
            case "android":
                appId = "YOUR_ANDROID_APP_KEY";
                break;
            case "amazon":
                appId = "YOUR_AMAZON_APP_KEY";
                break;
            case "ios":
                appId = "YOUR_IOS_APP_KEY";
                break;
            default:
                appId = "YOUR_ANDROID_APP_KEY";
                break;
        }

        enable();
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        IronSource.Agent.init(appId,
            IronSourceAdUnits.REWARDED_VIDEO,
            IronSourceAdUnits.INTERSTITIAL
        );
        IronSource.Agent.validateIntegration();
        yield return null;
    }

    public void enable()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdClosedEvent;



        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;


    }

    public void disable()
    {
    }

    public void requestInterstitial()
    {
        if (IronSource.Agent.isInterstitialReady()) return;
        GameManager.instance.debugEvents("Ads: Requesting interstitial");

        GameManager.instance.submitGoogleAnalytics(false, "Ads", "Interstitial", "Request", 1);
        try
        {
            IronSource.Agent.loadInterstitial();
        }
        catch
        {
            InterstitialAdLoadFailedEvent();
        }

    }

    public void showInterstitial()
    {
        if (!IronSource.Agent.isInterstitialReady())
        {
            GameManager.instance.adsInterstitialContinue();
            return;
        }
        
        if (staticAdsFrequencyControl == 0)
        {
            try
            {
                IronSource.Agent.showInterstitial();
            }
            catch
            {
                InterstitialAdShowFailedEvent();
            }
            staticAdsFrequencyControl = (staticAdsFrequencyControl + 1) % GameManager.instance.settingGetStaticAdsFrequency();
        }
        else
        {
            staticAdsFrequencyControl = (staticAdsFrequencyControl + 1) % GameManager.instance.settingGetStaticAdsFrequency();
            GameManager.instance.adsInterstitialContinue();
        }
    }

    public bool isInterstitialReady()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public void showRewardedVideoForHardCurrency()
    {
        if (GameManager.DEBUG)
        {
            GameManager.instance.adsRewardedVideoWatched(true, false, false, false, false);
            return;
        }
        if (!IronSource.Agent.isRewardedVideoAvailable()) return;
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = true;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        try
        {
            IronSource.Agent.showRewardedVideo();
        }
        catch
        {
            RewardedVideoAdShowFailedEvent();
        }

    }
    public void showRewardedVideoForPowerUp()
    {
        if (GameManager.DEBUG)
        {
            GameManager.instance.adsRewardedVideoWatched(false, true, false, false, false);
            return;
        }
        if (!IronSource.Agent.isRewardedVideoAvailable()) return;
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = true;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        try
        {
            IronSource.Agent.showRewardedVideo();
        }
        catch
        {
            RewardedVideoAdShowFailedEvent();
        }
    }
    public void showRewardedVideoForDoubleDailyReward()
    {
        if (GameManager.DEBUG)
        {
            GameManager.instance.adsRewardedVideoWatched(false, false, true, false, false);
            return;
        }
        if (!IronSource.Agent.isRewardedVideoAvailable()) return;
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = true;
        hiddenWordVideo = false;
        continueVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        try
        {
            IronSource.Agent.showRewardedVideo();
        }
        catch
        {
            RewardedVideoAdShowFailedEvent();
        }
    }
    public void showRewardedVideoForHiddenWord()
    {
        if (GameManager.DEBUG)
        {
            GameManager.instance.adsRewardedVideoWatched(false, false, false, true, false);
            return;
        }
        if (!IronSource.Agent.isRewardedVideoAvailable()) return;
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = true;
        continueVideo = false;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        try
        {
            IronSource.Agent.showRewardedVideo();
        }
        catch
        {
            RewardedVideoAdShowFailedEvent();
        }
    }
    public void showRewardedVideoForContinue()
    {
        if (GameManager.DEBUG)
        {
            GameManager.instance.adsRewardedVideoWatched(false, false, false, false, true);
            return;
        }
        if (!IronSource.Agent.isRewardedVideoAvailable()) return;
        GameManager.instance.debugEvents("Ads: showing rewarded");
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = true;
        GameManager.instance.adsRewardedVideoStarted(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        try
        {
            IronSource.Agent.showRewardedVideo();
        }
        catch
        {
            RewardedVideoAdShowFailedEvent();
        }

    }

    public bool isRewardedVideoReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    #region SDK_EVENTS

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        GameManager.instance.debugEvents("Ads: Interstitial not available");
        timeForInterstitial = 0;
        interstitialRequestNeeded = true;
    }
    void InterstitialAdLoadFailedEvent()
    {

        GameManager.instance.debugEvents("Ads: Interstitial not available");
        timeForInterstitial = 0;
        interstitialRequestNeeded = true;
    }

    void InterstitialAdShowSucceededEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial going to be shown");
        GameManager.instance.adsInterstitialWatched();
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        GameManager.instance.debugEvents("Ads: Interstitial failed to show");
        GameManager.instance.adsInterstitialContinue();
    }
    void InterstitialAdShowFailedEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial failed to show");
        GameManager.instance.adsInterstitialContinue();
    }

    void InterstitialAdClickedEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial clicked");
        GameManager.instance.adsInterstitialClicked();
        GameManager.instance.adsInterstitialContinue();
    }

    void InterstitialAdClosedEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial closed");
        GameManager.instance.adsInterstitialContinue();
    }

    void InterstitialAdReadyEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial available");
        interstitialRequestNeeded = false;
    }
    void InterstitialAdOpenedEvent()
    {
        GameManager.instance.debugEvents("Ads: Interstitial open");
    }



    void RewardedVideoAdOpenedEvent()
    {
        GameManager.instance.debugEvents("Ads: Rewarded open");
    }

    void RewardedVideoAdClosedEvent()
    {
        if (!rewardedVideoWatched)
        {
            RewardedVideoAdShowFailedEvent(null);
        }
        GameManager.instance.debugEvents("Ads: Rewarded closed");
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        GameManager.instance.submitGoogleAnalytics(false, "Ads", "RewardedVideo", "Request", 1);
        if (available)
        {
            GameManager.instance.debugEvents("Ads: Rewarded available");
            GameManager.instance.adsSetRewardedVideoReady();
        }
        else
        {
            GameManager.instance.debugEvents("Ads: Rewarded not available");
        }

    }

    void RewardedVideoAdStartedEvent()
    {
        rewardedVideoWatched = false;
        GameManager.instance.debugEvents("Ads: Rewarded starts playing");
    }

    void RewardedVideoAdEndedEvent()
    {
        rewardedVideoWatched = true;

        GameManager.instance.debugEvents("Ads: Rewarded end playing");
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        GameManager.instance.debugEvents("Ads: Rewarded needs to give reward");
        GameManager.instance.adsRewardedVideoWatched(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = false;
    }

    void RewardedVideoAdClickedEvent(IronSourcePlacement placement)
    {

        GameManager.instance.debugEvents("Ads: Rewarded clicked");
        GameManager.instance.adsRewardedVideoClicked();
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        if (error != null)
        {
            GameManager.instance.debugEvents("Ads: Rewarded video error " + error.getDescription());
        }

        GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = false;
    }

    void RewardedVideoAdShowFailedEvent()
    {
        GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
        hardCurrencyVideo = false;
        powerUpVideo = false;
        doubleDailyRewardVideo = false;
        hiddenWordVideo = false;
        continueVideo = false;
    }

    #endregion

    public void onAdsSafeGuardActivated()
    {
        if (hardCurrencyVideo || powerUpVideo || doubleDailyRewardVideo || hiddenWordVideo || continueVideo)
        {
            GameManager.instance.adsRewardedVideoFailedToWatch(hardCurrencyVideo, powerUpVideo, doubleDailyRewardVideo, hiddenWordVideo, continueVideo);
            hardCurrencyVideo = false;
            powerUpVideo = false;
            doubleDailyRewardVideo = false;
            hiddenWordVideo = false;
            continueVideo = false;
        }
        else
        {
            GameManager.instance.adsInterstitialContinue();
        }
    }
}
