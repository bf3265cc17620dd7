/*
 * Holds the game's tunable values (power-up prices and actions, starting hard currency, ad limits
 * and switches, rate-us, roulette, sale, continue and hidden-word settings) along with the
 * player's language, sound and notification choices, and mirrors each of them into ZPlayerPrefs
 * under a "settings_" key. loadSettingsFromPlayerPrefs reads them back group by group. When any
 * key of a group is absent, it records a Crashlytics custom exception and hands off to
 * GameManager.instance.loadSettingsFromFile. The two save methods write the fields from memory
 * back to the store and differ only in how they treat language, sound and notification. Each
 * setter of a persisted field writes the field and its key together, and updateValuesFromServer
 * routes server pairs through those setters, so memory and store change in step; platform and the
 * language list live only in memory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [Serializable] together with the [SerializeField] attributes below lets Unity's serializers,
/// such as JsonUtility, fill these private fields from data. The initializers are the values an
/// instance holds before any load, setter or server update replaces them.
/// </summary>
[Serializable]
public class Settings
{
    [SerializeField]
    private string language = "en";
    [SerializeField]
    private int sound = 1;
    [SerializeField]
    private int notification = 1;
    [SerializeField]
    private int powerUpPriceLetterHint = -1;
    [SerializeField]
    private int powerUpPriceTime = -1;
    [SerializeField]
    private int powerUpPriceShuffle = -1;
    [SerializeField]
    private int powerUpPriceGhostbuster = -1;
    [SerializeField]
    private int powerUpPriceFreeze = -1;
    [SerializeField]
    private int powerUpPriceCatchem = -1;
    [SerializeField]
    private int powerUpPriceShowup = -1;
    [SerializeField]
    private int powerUpActionLetterHint = -1;

    [SerializeField]
    private int powerUpActionTime = -1;

    [SerializeField]
    private int powerUpActionShuffle = -1;

    [SerializeField]
    private int powerUpActionGhostbuster = -1;

    [SerializeField]
    private int powerUpActionFreeze = -1;

    [SerializeField]
    private int powerUpActionCatchem = -1;

    [SerializeField]
    private int powerUpActionShowup = -1;

    [SerializeField]
    private int initialAmountOfHardCurrency = -1;

    [SerializeField]
    private int staticAdsFrequency = 3;
    [SerializeField]
    private int maxVideoAdsHardCurrencyDay = 2;
    [SerializeField]
    private int maxVideoAdsPowerUpDay = 2;
    [SerializeField]
    private int maxVideoAdsHiddenWordDay = 2;
    [SerializeField]
    private int maxVideoAdsContinueDay = 2;
    [SerializeField]
    private int adsEnabled = 1;
    [SerializeField]
    private int staticAdsEnabled = 1;
    [SerializeField]
    private int videoAdsEnabled = 1;
    [SerializeField]
    private int minSessionsForAds = 1;
    [SerializeField]
    private int hardCurrencyAmountPerVideo = 10;

    [SerializeField]
    private int rateUsPopUpGap = 3;
    [SerializeField]
    private int rateUsPopUpMinLevels = 12;
    [SerializeField]
    private int rateUsPopUpReward = 100;

    [SerializeField]
    private int freePowerUpsNumberOfLevels = 12;
    [SerializeField]
    private int adsPowerUpsMinNumberOfSeconds = 30;
    [SerializeField]
    private int adsPowerUpsProbabilitiesOfAppearing = 50;

    [SerializeField]
    private string rouletteDailyRewardMultipliers = "1;2;2;2;3";
    [SerializeField]
    private string rouletteDailyRewardRewards = "1;2;3";
    [SerializeField]
    private string rouletteDailyRewardProbabilities = "60;30;10";

    [SerializeField]
    private int specialSaleMinGap = 60;
    [SerializeField]
    private int specialPresentMinGap = (60 * 24) * 3;
    [SerializeField]
    private int singleItemSaleWelcomeMinGap = 60 * 24;
    [SerializeField]
    private int singleItemSaleWinnerMinGap = 60 * 24;
    [SerializeField]
    private int singleItemSaleMaxSessionsWelcomeSale = 4;

    [SerializeField]
    private string singleItemSaleWelcomeConfig = "1_2;4_8;5;150;10";
    [SerializeField]
    private string singleItemSaleWinnerNotPurchaserConfig = "1_3;6_8;2;100;15";
    [SerializeField]
    private string singleItemSaleWinnerPurchaserConfig = "3_4;3_6;2;100;15";

    [SerializeField]
    private int continuePrice = 10;
    [SerializeField]
    private int continueAction = 30;

    [SerializeField]
    private int hiddenWordLetterPrice = 10;

    [SerializeField]
    private string hiddenWordFreeHintsPackList = string.Empty;
    [SerializeField]
    private string hiddenWordFreeHintsPackConfig = string.Empty;

    // Run-time variables!
    #region
    private string platform;
    /// <summary>
    /// Run-time only, like platform above: neither field has a ZPlayerPrefs key or
    /// [SerializeField], so both stay null until setLanguagesList and setPlatform are called.
    /// </summary>
    private List<string> languagesList;
    #endregion

    #region LoadSettingsFromPlayerPrefs()
    /// <summary>
    /// Restores every persisted field from ZPlayerPrefs. Language, sound and notification come
    /// first and always complete. The rest are read in fixed groups, and each group first checks
    /// that all of its keys exist. If one is absent, the method logs the group's tag, calls
    /// GameManager.instance.loadSettingsFromFile and returns at once, so groups already read keep
    /// their stored values unless that call replaces them, and later groups are not read here.
    /// Example: with a complete price group but one action key missing, the prices come from the
    /// store and everything from actions onward is left to loadSettingsFromFile.
    /// </summary>
    public void loadSettingsFromPlayerPrefs ()
    {
        // LANGUAGE
        if (ZPlayerPrefs.HasKey("settings_language") == false)
        {
            // No stored language: setLanguage both assigns the device-derived code and writes it,
            // so the next load finds the key. getLocaleFromSystem also submits a Player/Language
            // analytics event on the way.
            setLanguage(getLocaleFromSystem()); // Pegar o idioma do Device
            // This is recorded as a custom exception, not thrown, so loading carries on with the
            // repaired language.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInLanguage", "readErrorInLanguage");
        }
        else
        {
            // The stored code is used as-is, with no check against languagesList.
            language = ZPlayerPrefs.GetString("settings_language");
        }

        // SOUND
        sound = ZPlayerPrefs.GetInt("settings_sound");

        // NOTIFICATION
        if (ZPlayerPrefs.HasKey("settings_notification") == false)
        {
            // Writes 0 and, through setNotification(int), also calls
            // notificationsUnregisterForNotifications, so a missing key leaves notifications off
            // both in memory and with GameManager.
            setNotification(0);
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInNotification", "readErrorInNotification");
        }
        else
        {
            // The value is read straight into the field, so unlike the missing-key branch this
            // path makes no register or unregister call.
            notification = ZPlayerPrefs.GetInt("settings_notification");
        }

        // POWERUP PRICES
        if (!ZPlayerPrefs.HasKey("settings_powerUpPriceLetterHint") || !ZPlayerPrefs.HasKey("settings_powerUpPriceTime") ||
            !ZPlayerPrefs.HasKey("settings_powerUpPriceShuffle") || !ZPlayerPrefs.HasKey("settings_powerUpPriceGhostbuster") ||
            !ZPlayerPrefs.HasKey("settings_powerUpPriceFreeze") || !ZPlayerPrefs.HasKey("settings_powerUpPriceShowup") ||
            !ZPlayerPrefs.HasKey("settings_powerUpPriceCatchem"))
        {
            // Every group below repeats this pattern: log the group's error tag, call
            // loadSettingsFromFile, then return. A new group added to this method needs the same
            // check, log, fall back, return order; otherwise the rule that later groups are never
            // read after a failure no longer holds.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInPowerUpPrice", "readErrorInPowerUpPrice");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        // Reached only when all seven price keys exist. The read order differs from the check
        // order, but each key feeds its own field, so the order has no effect.
        powerUpPriceShuffle = ZPlayerPrefs.GetInt("settings_powerUpPriceShuffle");
        powerUpPriceLetterHint = ZPlayerPrefs.GetInt("settings_powerUpPriceLetterHint");
        powerUpPriceTime = ZPlayerPrefs.GetInt("settings_powerUpPriceTime");
        powerUpPriceGhostbuster = ZPlayerPrefs.GetInt("settings_powerUpPriceGhostbuster");
        powerUpPriceFreeze = ZPlayerPrefs.GetInt("settings_powerUpPriceFreeze");
        powerUpPriceShowup = ZPlayerPrefs.GetInt("settings_powerUpPriceShowup");
        powerUpPriceCatchem = ZPlayerPrefs.GetInt("settings_powerUpPriceCatchem");

        // Action keys are checked only after the prices were assigned, so a missing action key
        // leaves the freshly read prices in place while the fallback runs.
        if (!ZPlayerPrefs.HasKey("settings_powerUpActionLetterHint") || !ZPlayerPrefs.HasKey("settings_powerUpActionTime") ||
            !ZPlayerPrefs.HasKey("settings_powerUpActionShuffle") || !ZPlayerPrefs.HasKey("settings_powerUpActionGhostbuster") ||
            !ZPlayerPrefs.HasKey("settings_powerUpActionFreeze") || !ZPlayerPrefs.HasKey("settings_powerUpActionShowup") ||
            !ZPlayerPrefs.HasKey("settings_powerUpActionCatchem"))
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInPowerUpAction", "readErrorInPowerUpAction");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        // Seven action values, one for each power-up type, mirroring the price reads above.
        powerUpActionShuffle = ZPlayerPrefs.GetInt("settings_powerUpActionShuffle");
        powerUpActionLetterHint = ZPlayerPrefs.GetInt("settings_powerUpActionLetterHint");
        powerUpActionTime = ZPlayerPrefs.GetInt("settings_powerUpActionTime");
        powerUpActionGhostbuster = ZPlayerPrefs.GetInt("settings_powerUpActionGhostbuster");
        powerUpActionFreeze = ZPlayerPrefs.GetInt("settings_powerUpActionFreeze");
        powerUpActionShowup = ZPlayerPrefs.GetInt("settings_powerUpActionShowup");
        powerUpActionCatchem = ZPlayerPrefs.GetInt("settings_powerUpActionCatchem");

        // MAX ADS VIDEO PER DAY
        if (!ZPlayerPrefs.HasKey("settings_staticAdsFrequency") || !ZPlayerPrefs.HasKey("settings_maxVideoAdsHardCurrencyDay") ||
            !ZPlayerPrefs.HasKey("settings_maxVideoAdsPowerUpDay") || !ZPlayerPrefs.HasKey("settings_maxVideoAdsHiddenWordDay") ||
            !ZPlayerPrefs.HasKey("settings_maxVideoAdsContinueDay"))
        {
            // The ads-per-day group covers staticAdsFrequency as well as the four video limits, so
            // a missing frequency key also blocks the limits from loading.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInAdsMaxPerDay", "readErrorInAdsMaxPerDay");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        staticAdsFrequency = ZPlayerPrefs.GetInt("settings_staticAdsFrequency");
        maxVideoAdsHardCurrencyDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsHardCurrencyDay");
        maxVideoAdsPowerUpDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsPowerUpDay");
        maxVideoAdsHiddenWordDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsHiddenWordDay");
        maxVideoAdsContinueDay = ZPlayerPrefs.GetInt("settings_maxVideoAdsContinueDay");

        // INITIAL AMOUNT OF HARD CURRENCY
        if (!ZPlayerPrefs.HasKey("settings_initialAmountOfHardCurrency"))
        {
            // This group has a single key, so only initialAmountOfHardCurrency decides whether it
            // loads.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInInitialAmountOfHardCurrency", "readErrorInInitialAmountOfHardCurrency");
            GameManager.instance.loadSettingsFromFile();
            return;
        }
        initialAmountOfHardCurrency = ZPlayerPrefs.GetInt("settings_initialAmountOfHardCurrency");

        // ADS
        if (!ZPlayerPrefs.HasKey("settings_adsEnabled") || !ZPlayerPrefs.HasKey("settings_staticAdsEnabled") ||
            !ZPlayerPrefs.HasKey("settings_videoAdsEnabled") || !ZPlayerPrefs.HasKey("settings_minSessionsForAds") ||
            !ZPlayerPrefs.HasKey("settings_hardCurrencyAmountPerVideo"))
        {
            // Ads group: the master switch, the static and video switches, the minimum sessions
            // and the currency per video must all be present.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInAds", "readErrorInAds");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        adsEnabled = ZPlayerPrefs.GetInt("settings_adsEnabled");
        staticAdsEnabled = ZPlayerPrefs.GetInt("settings_staticAdsEnabled");
        videoAdsEnabled = ZPlayerPrefs.GetInt("settings_videoAdsEnabled");
        minSessionsForAds = ZPlayerPrefs.GetInt("settings_minSessionsForAds");
        hardCurrencyAmountPerVideo = ZPlayerPrefs.GetInt("settings_hardCurrencyAmountPerVideo");

        // RATE US POPUP
        if (!ZPlayerPrefs.HasKey("settings_rateUsPopUpGap") ||
            !ZPlayerPrefs.HasKey("settings_rateUsPopUpMinLevels") ||
            !ZPlayerPrefs.HasKey("settings_rateUsPopUpReward"))
        {
            // Rate-us group: all three keys are required before any is read.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInRateUsPopUp", "readErrorInRateUsPopUp");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        rateUsPopUpGap = ZPlayerPrefs.GetInt("settings_rateUsPopUpGap");
        rateUsPopUpMinLevels = ZPlayerPrefs.GetInt("settings_rateUsPopUpMinLevels");
        rateUsPopUpReward = ZPlayerPrefs.GetInt("settings_rateUsPopUpReward");

        // FREE AND ADS POWERUPS
        if (!ZPlayerPrefs.HasKey("settings_freePowerUpsNumberOfLevels") ||
            !ZPlayerPrefs.HasKey("settings_adsPowerUpsMinNumberOfSeconds") ||
            !ZPlayerPrefs.HasKey("settings_adsPowerUpsProbabilitiesOfAppearing"))
        {
            // Free and ad power-up group: the level count, minimum seconds and probability load
            // together.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInFreeAndAdsPowerUps", "readErrorInFreeAndAdsPowerUps");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        freePowerUpsNumberOfLevels = ZPlayerPrefs.GetInt("settings_freePowerUpsNumberOfLevels");
        adsPowerUpsMinNumberOfSeconds = ZPlayerPrefs.GetInt("settings_adsPowerUpsMinNumberOfSeconds");
        adsPowerUpsProbabilitiesOfAppearing = ZPlayerPrefs.GetInt("settings_adsPowerUpsProbabilitiesOfAppearing");

        // DAILY ROULETTE
        if (!ZPlayerPrefs.HasKey("settings_rouletteDailyRewardMultipliers") ||
            !ZPlayerPrefs.HasKey("settings_rouletteDailyRewardRewards") ||
            !ZPlayerPrefs.HasKey("settings_rouletteDailyRewardProbabilities"))
        {
            // The roulette strings are checked for key presence only; their content is loaded
            // without parsing.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInDailyRouletteConfig", "readErrorInDailyRouletteConfig");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        rouletteDailyRewardMultipliers = ZPlayerPrefs.GetString("settings_rouletteDailyRewardMultipliers");
        rouletteDailyRewardRewards = ZPlayerPrefs.GetString("settings_rouletteDailyRewardRewards");
        rouletteDailyRewardProbabilities = ZPlayerPrefs.GetString("settings_rouletteDailyRewardProbabilities");

        // SPECIAL OFFERS
        if (!ZPlayerPrefs.HasKey("settings_specialSaleMinGap") ||
            !ZPlayerPrefs.HasKey("settings_specialPresentMinGap"))
        {
            // Special offer gaps form a two-key group.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSpecialSaleConfig", "readErrorInSpecialSaleConfig");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        specialSaleMinGap = ZPlayerPrefs.GetInt("settings_specialSaleMinGap");
        specialPresentMinGap = ZPlayerPrefs.GetInt("settings_specialPresentMinGap");

        // The single-item sale gaps and the welcome-sale session cap form their own group, checked
        // only after the special offer gaps were assigned.
        if (!ZPlayerPrefs.HasKey("settings_singleItemSaleWelcomeMinGap") ||
            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerMinGap") ||
            !ZPlayerPrefs.HasKey("settings_singleItemSaleMaxSessionsWelcomeSale")
        )
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSingleSaleGaps", "readErrorInSingleSaleGaps");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        singleItemSaleWelcomeMinGap = ZPlayerPrefs.GetInt("settings_singleItemSaleWelcomeMinGap");
        singleItemSaleWinnerMinGap = ZPlayerPrefs.GetInt("settings_singleItemSaleWinnerMinGap");
        singleItemSaleMaxSessionsWelcomeSale = ZPlayerPrefs.GetInt("settings_singleItemSaleMaxSessionsWelcomeSale");

        // The three single-item config strings load last among the sale settings.
        if (!ZPlayerPrefs.HasKey("settings_singleItemSaleWelcomeConfig") ||
            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerNotPurchaserConfig") ||
            !ZPlayerPrefs.HasKey("settings_singleItemSaleWinnerPurchaserConfig")
            )
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInSingleSaleConfigs", "readErrorInSingleSaleConfigs");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        singleItemSaleWelcomeConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWelcomeConfig");
        singleItemSaleWinnerNotPurchaserConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWinnerNotPurchaserConfig");
        singleItemSaleWinnerPurchaserConfig = ZPlayerPrefs.GetString("settings_singleItemSaleWinnerPurchaserConfig");

        // CONTINUE
        if (!ZPlayerPrefs.HasKey("settings_continuePrice") || !ZPlayerPrefs.HasKey("settings_continueAction"))
        {
            // Continue group: price and action are required together.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInContinueConfigs", "readErrorInContinueConfigs");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        continuePrice = ZPlayerPrefs.GetInt("settings_continuePrice");
        continueAction = ZPlayerPrefs.GetInt("settings_continueAction");

        // HIDDEN WORD
        if (!ZPlayerPrefs.HasKey("settings_hiddenWordLetterPrice") || !ZPlayerPrefs.HasKey("settings_hiddenWordFreeHintsPackList") || !ZPlayerPrefs.HasKey("settings_hiddenWordFreeHintsPackConfig"))
        {
            // The hidden-word group is last. Reaching the assignments below means every group
            // loaded from the store and loadSettingsFromFile was not called.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("settings", "readErrorInHiddenWordConfigs", "readErrorInHiddenWordConfigs");
            GameManager.instance.loadSettingsFromFile();
            return;
        }

        hiddenWordLetterPrice = ZPlayerPrefs.GetInt("settings_hiddenWordLetterPrice");
        hiddenWordFreeHintsPackList = ZPlayerPrefs.GetString("settings_hiddenWordFreeHintsPackList");
        hiddenWordFreeHintsPackConfig = ZPlayerPrefs.GetString("settings_hiddenWordFreeHintsPackConfig");
        // END
    }
    #endregion

    #region SaveSettingsToPlayerPrefs()
    /// <summary>
    /// Writes the in-memory value of every persisted field to ZPlayerPrefs. Language is the
    /// exception: an existing stored language wins over the field, and the device locale is derived
    /// and written only when none is stored. Sound and notification are written from their fields
    /// with SetInt, so no register or unregister call happens here. The key names must match those
    /// checked in loadSettingsFromPlayerPrefs, or the next load will find a group incomplete and
    /// fall back to the file.
    /// </summary>
    public void saveSettingsToPlayerPrefs ()
    {
        if (ZPlayerPrefs.HasKey("settings_language"))
        {
            // Replaces the field with the stored code, so a language the player chose earlier is
            // kept.
            language = ZPlayerPrefs.GetString("settings_language");
        }
        else
        {
            language = getLocaleFromSystem(); // Pegar o idioma do Device
            ZPlayerPrefs.SetString("settings_language", language);
        }

        // Reports the resulting language on every save with true as the first argument;
        // getLocaleFromSystem passes false.
        GameManager.instance.submitGoogleAnalytics(true, "Settings", "Language", language, 1);

        ZPlayerPrefs.SetInt("settings_sound", sound);
        // Written with SetInt rather than setNotification, so saving leaves notification
        // registration as it was.
        ZPlayerPrefs.SetInt("settings_notification", notification);

        // Power Ups Price
        ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", powerUpPriceShuffle);
        // Prices and actions are written even while they still hold -1, so a later load finds
        // these keys, reads -1 back and does not fall back to the file.
        ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", powerUpPriceLetterHint);
        ZPlayerPrefs.SetInt("settings_powerUpPriceTime", powerUpPriceTime);
        ZPlayerPrefs.SetInt("settings_powerUpPriceGhostbuster", powerUpPriceGhostbuster);
        ZPlayerPrefs.SetInt("settings_powerUpPriceFreeze", powerUpPriceFreeze);
        ZPlayerPrefs.SetInt("settings_powerUpPriceCatchem", powerUpPriceCatchem);
        ZPlayerPrefs.SetInt("settings_powerUpPriceShowup", powerUpPriceShowup);

        // Power Ups Action
        ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", powerUpActionShuffle);
        ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", powerUpActionLetterHint);
        ZPlayerPrefs.SetInt("settings_powerUpActionTime", powerUpActionTime);
        ZPlayerPrefs.SetInt("settings_powerUpActionGhostbuster", powerUpActionGhostbuster);
        ZPlayerPrefs.SetInt("settings_powerUpActionFreeze", powerUpActionFreeze);
        ZPlayerPrefs.SetInt("settings_powerUpActionCatchem", powerUpActionCatchem);
        ZPlayerPrefs.SetInt("settings_powerUpActionShowup", powerUpActionShowup);

        // Initial Amount of Hard Currency
        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", initialAmountOfHardCurrency);

        // Max Ads Video Per Day
        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", staticAdsFrequency);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", maxVideoAdsHardCurrencyDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", maxVideoAdsPowerUpDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHiddenWordDay", maxVideoAdsHiddenWordDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsContinueDay", maxVideoAdsContinueDay);

        // The ad switches are written as the raw ints they hold, not normalized to 0 or 1.
        ZPlayerPrefs.SetInt("settings_adsEnabled", adsEnabled);
        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", staticAdsEnabled);
        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", videoAdsEnabled);
        ZPlayerPrefs.SetInt("settings_minSessionsForAds", minSessionsForAds);
        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", hardCurrencyAmountPerVideo);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", rateUsPopUpGap);
        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", rateUsPopUpMinLevels);
        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", rateUsPopUpReward);

        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", freePowerUpsNumberOfLevels);
        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);
        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);
        
        // The roulette, single-item config and hidden-word text values use SetString so that load
        // can read them with GetString. Changing one side of that pairing alone would break it.
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", rouletteDailyRewardMultipliers);
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", rouletteDailyRewardRewards);
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", rouletteDailyRewardProbabilities);

        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);
        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);
        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);
        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);

        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);

        ZPlayerPrefs.SetInt("settings_continuePrice", continuePrice);
        ZPlayerPrefs.SetInt("settings_continueAction", continueAction);

        ZPlayerPrefs.SetInt("settings_hiddenWordLetterPrice", hiddenWordLetterPrice);
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackList", hiddenWordFreeHintsPackList);
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackConfig", hiddenWordFreeHintsPackConfig);
    }
    #endregion

    #region SaveSettingsToPlayerPrefsAfterUpdate()
    /// <summary>
    /// Works like saveSettingsToPlayerPrefs, except that language, sound and notification are read
    /// from the store into the fields instead of being written. The player's choices therefore
    /// survive, while every tunable value in memory overwrites its stored key. These three reads do
    /// no HasKey check and rely on an earlier save having created the keys. No analytics event is
    /// sent and no locale is derived.
    /// </summary>
    public void saveSettingsToPlayerPrefsAfterUpdate ()
    {
        // ja existe -> necessariamente é diferente de nulo
        language = ZPlayerPrefs.GetString("settings_language");

        // ja existe
        sound = ZPlayerPrefs.GetInt("settings_sound");

        // já existe
        notification = ZPlayerPrefs.GetInt("settings_notification");

        // Power Ups Price
        ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", powerUpPriceShuffle);
        // From here on, the writes match saveSettingsToPlayerPrefs key for key; a key added to one
        // method needs adding to the other.
        ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", powerUpPriceLetterHint);
        ZPlayerPrefs.SetInt("settings_powerUpPriceTime", powerUpPriceTime);
        ZPlayerPrefs.SetInt("settings_powerUpPriceGhostbuster", powerUpPriceGhostbuster);
        ZPlayerPrefs.SetInt("settings_powerUpPriceFreeze", powerUpPriceFreeze);
        ZPlayerPrefs.SetInt("settings_powerUpPriceCatchem", powerUpPriceCatchem);
        ZPlayerPrefs.SetInt("settings_powerUpPriceShowup", powerUpPriceShowup);

        // Power Ups Action
        ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", powerUpActionShuffle);
        ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", powerUpActionLetterHint);
        ZPlayerPrefs.SetInt("settings_powerUpActionTime", powerUpActionTime);
        ZPlayerPrefs.SetInt("settings_powerUpActionGhostbuster", powerUpActionGhostbuster);
        ZPlayerPrefs.SetInt("settings_powerUpActionFreeze", powerUpActionFreeze);
        ZPlayerPrefs.SetInt("settings_powerUpActionCatchem", powerUpActionCatchem);
        ZPlayerPrefs.SetInt("settings_powerUpActionShowup", powerUpActionShowup);

        // Initial Amount of Hard Currency
        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", initialAmountOfHardCurrency);

        // Max Ads Video Per Day
        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", staticAdsFrequency);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", maxVideoAdsHardCurrencyDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", maxVideoAdsPowerUpDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHiddenWordDay", maxVideoAdsHiddenWordDay);
        ZPlayerPrefs.SetInt("settings_maxVideoAdsContinueDay", maxVideoAdsContinueDay);

        ZPlayerPrefs.SetInt("settings_adsEnabled", adsEnabled);
        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", staticAdsEnabled);
        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", videoAdsEnabled);
        ZPlayerPrefs.SetInt("settings_minSessionsForAds", minSessionsForAds);
        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", hardCurrencyAmountPerVideo);

        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", rateUsPopUpGap);
        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", rateUsPopUpMinLevels);
        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", rateUsPopUpReward);

        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", freePowerUpsNumberOfLevels);
        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);
        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);
        
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", rouletteDailyRewardMultipliers);
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", rouletteDailyRewardRewards);
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", rouletteDailyRewardProbabilities);

        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);
        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);

        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);
        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);
        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);

        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);

        ZPlayerPrefs.SetInt("settings_continuePrice", continuePrice);
        ZPlayerPrefs.SetInt("settings_continueAction", continueAction);

        ZPlayerPrefs.SetInt("settings_hiddenWordLetterPrice", hiddenWordLetterPrice);
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackList", hiddenWordFreeHintsPackList);
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackConfig", hiddenWordFreeHintsPackConfig);
    }
    #endregion

    #region GETTERS
    /// <summary>
    /// Getters return the in-memory fields only and never read ZPlayerPrefs, so a key written to
    /// the store without its field changing is not seen until the next load.
    /// </summary>
    public string getLanguage ()
    {
        return language;
    }
    /// <summary>
    /// True only for exactly 1.
    /// </summary>
    public bool getSound ()
    {
        return sound == 1;
    }
    public bool getNotification ()
    {
        return notification == 1;
    }

	/// <summary>
	/// Maps each of the seven PowerUp.PowerUpType members to its price field.
	/// </summary>
	public int getPowerUpPrice(PowerUp.PowerUpType typeAux)
	{
		switch (typeAux)
		{
		case PowerUp.PowerUpType.shuffle:
			return powerUpPriceShuffle;
		case PowerUp.PowerUpType.letterHint:
			return powerUpPriceLetterHint;
		case PowerUp.PowerUpType.time:
			return powerUpPriceTime;
		case PowerUp.PowerUpType.ghostbuster:
			return powerUpPriceGhostbuster;
		case PowerUp.PowerUpType.freeze:
			return powerUpPriceFreeze;
		case PowerUp.PowerUpType.catchem:
			return powerUpPriceCatchem;
		case PowerUp.PowerUpType.showup:
			return powerUpPriceShowup;
		default:
			// Any other PowerUpType value yields 0, unlike the -1 that a listed but never-set type
			// returns.
			return 0;
		}
	}
    /// <summary>
    /// Same mapping as getPowerUpPrice, applied to the action fields.
    /// </summary>
    public int getPowerUpAction(PowerUp.PowerUpType typeAux)
    {
        switch (typeAux)
        {
            case PowerUp.PowerUpType.shuffle:
                return powerUpActionShuffle;
            case PowerUp.PowerUpType.letterHint:
                return powerUpActionLetterHint;
            case PowerUp.PowerUpType.time:
                return powerUpActionTime;
            case PowerUp.PowerUpType.ghostbuster:
                return powerUpActionGhostbuster;
            case PowerUp.PowerUpType.freeze:
                return powerUpActionFreeze;
            case PowerUp.PowerUpType.catchem:
                return powerUpActionCatchem;
            case PowerUp.PowerUpType.showup:
                return powerUpActionShowup;
            default:
                // Unlisted types return 0 here too.
                return 0;
        }
    }

    public int getInitialAmountOfHardCurrency ()
    {
        return initialAmountOfHardCurrency;
    }

    /// <summary>
    /// Null until setPlatform has been called.
    /// </summary>
    public string getPlatform ()
    {
        return platform;
    }
    /// <summary>
    /// Returns the held list reference itself, so a caller that edits the list changes this
    /// object's list too. Null until setLanguagesList is called.
    /// </summary>
    public List<string> getListOfLanguages ()
    {
        return languagesList;
    }

    public int getStaticAdsFrequency ()
    {
        return staticAdsFrequency;
    }
    public int getMaxVideoAdsHardCurrencyDay ()
    {
        return maxVideoAdsHardCurrencyDay;
    }
    public int getMaxVideoAdsPowerUpDay ()
    {
        return maxVideoAdsPowerUpDay;
    }
    public int getMaxVideoAdsHiddenWordDay ()
    {
        return maxVideoAdsHiddenWordDay;
    }
    public int getMaxVideoAdsContinueDay ()
    {
        return maxVideoAdsContinueDay;
    }
    /// <summary>
    /// Only a stored 1 reads as enabled; this holds for all three ad switches.
    /// </summary>
    public bool getAdsEnabled ()
    {
        return adsEnabled == 1;
    }
    public bool getStaticAdsEnabled ()
    {
        return staticAdsEnabled == 1;
    }
    public bool getVideoAdsEnabled ()
    {
        return videoAdsEnabled == 1;
    }
    public int getMinSessionsForAds ()
    {
        return minSessionsForAds;
    }
    public int getHardCurrencyAmountPerVideo ()
    {
        return hardCurrencyAmountPerVideo;
    }
    public int getRateUsPopUpGap ()
    {
        return rateUsPopUpGap;
    }
    public int getRateUsPopUpMinLevels ()
    {
        return rateUsPopUpMinLevels;
    }
    public int getRateUsPopUpReward ()
    {
        return rateUsPopUpReward;
    }
    public int getFreePowerUpsNumberOfLevels ()
    {
        return freePowerUpsNumberOfLevels;
    }
    public int getAdsPowerUpsMinNumberOfSeconds ()
    {
        return adsPowerUpsMinNumberOfSeconds;
    }
    public int getAdsPowerUpsProbabilitiesOfAppearing ()
    {
        return adsPowerUpsProbabilitiesOfAppearing;
    }
    /// <summary>
    /// Returned verbatim as the semicolon-separated text that was stored, set or defaulted.
    /// </summary>
    public string getRouletteDailyRewardMultipliers ()
    {
        return rouletteDailyRewardMultipliers;
    }
    public string getRouletteDailyRewardRewards ()
    {
        return rouletteDailyRewardRewards;
    }
    public string getRouletteDailyRewardProbabilities ()
    {
        return rouletteDailyRewardProbabilities;
    }
    public int getSpecialSaleMinGap ()
    {
        return specialSaleMinGap;
    }
    public int getSpecialPresentMinGap ()
    {
        return specialPresentMinGap;
    }
    public int getSingleItemSaleWelcomeMinGap ()
    {
        return singleItemSaleWelcomeMinGap;
    }
    public int getSingleItemSaleWinnerMinGap ()
    {
        return singleItemSaleWinnerMinGap;
    }
    public int getSingleItemSaleMaxSessionsWelcomeSale ()
    {
        return singleItemSaleMaxSessionsWelcomeSale;
    }
    /// <summary>
    /// Opaque config text, returned exactly as held.
    /// </summary>
    public string getSingleItemSaleWelcomeConfig()
    {
        return singleItemSaleWelcomeConfig;
    }
    public string getSingleItemSaleWinnerNotPurchaserConfig()
    {
        return singleItemSaleWinnerNotPurchaserConfig;
    }
    public string getSingleItemSaleWinnerPurchaserConfig()
    {
        return singleItemSaleWinnerPurchaserConfig;
    }
    public int getContinuePrice ()
    {
        return continuePrice;
    }
    public int getContinueAction ()
    {
        return continueAction;
    }
    public int getHiddenWordLetterPrice ()
    {
        return hiddenWordLetterPrice;
    }
    public string getHiddenWordFreeHintsPackList ()
    {
        return hiddenWordFreeHintsPackList;
    }
    public string getHiddenWordFreeHintsPackConfig ()
    {
        return hiddenWordFreeHintsPackConfig;
    }
    #endregion

    #region SETTERS
    /// <summary>
    /// Unless noted otherwise, each setter pairs a field assignment with an immediate ZPlayerPrefs
    /// write under the same key that load and save use. setLanguage does no validation: any string
    /// is stored, including one absent from languagesList.
    /// </summary>
    public void setLanguage (string a)
    {
        language = a;
        ZPlayerPrefs.SetString("settings_language", a);
    }
    /// <summary>
    /// Stores the int as given; only 1 will later read as on through getSound.
    /// </summary>
    public void setSound (int a)
    {
        sound = a;
        ZPlayerPrefs.SetInt("settings_sound", a);
    }
    /// <summary>
    /// Normalizes the bool to 1 or 0 before storing.
    /// </summary>
    public void setSound (bool a)
    {
        if (a)
        {
            sound = 1;
        }
        else
        {
            sound = 0;
        }
        ZPlayerPrefs.SetInt("settings_sound", sound);
    }
    /// <summary>
    /// Updates and stores notification without telling GameManager, unlike setNotification, so
    /// registration with the notification system is left as it was.
    /// </summary>
    public void setNotificationAfterUpdate (bool a)
    {
        if (a)
        {
            notification = 1;
        }
        else
        {
            notification = 0;
        }
        ZPlayerPrefs.SetInt("settings_notification", notification);
    }
    /// <summary>
    /// Exactly 1 registers through GameManager; every other value, including 2 or -1, unregisters.
    /// The value itself is stored unchanged either way.
    /// </summary>
    public void setNotification (int a)
    {
        notification = a;
        if (a == 1)
        {
            GameManager.instance.notificationsRegisterForNotifications();
        }
        else
        {
            GameManager.instance.notificationsUnregisterForNotifications();
        }
        ZPlayerPrefs.SetInt("settings_notification", a);
    }
    /// <summary>
    /// Bool form: true stores 1 and registers, false stores 0 and unregisters.
    /// </summary>
    public void setNotification(bool a)
    {
        if (a)
        {
            notification = 1;
            GameManager.instance.notificationsRegisterForNotifications();
        }
        else
        {
            notification = 0;
            GameManager.instance.notificationsUnregisterForNotifications();
        }
        ZPlayerPrefs.SetInt("settings_notification", notification);
    }
    /// <summary>
    /// There is no default case, so a PowerUpType outside the seven listed changes no field and
    /// writes no key.
    /// </summary>
    public void setPowerUpPrice(PowerUp.PowerUpType typeAux, int priceAux)
    {
        switch(typeAux)
        {
            case PowerUp.PowerUpType.shuffle:
                powerUpPriceShuffle = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceShuffle", priceAux);
                break;
            case PowerUp.PowerUpType.letterHint:
                powerUpPriceLetterHint = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceLetterHint", priceAux);
                break;
            case PowerUp.PowerUpType.time:
                powerUpPriceTime = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceTime", priceAux);
                break;
            case PowerUp.PowerUpType.ghostbuster:
                powerUpPriceGhostbuster = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceGhostbuster", priceAux);
                break;
            case PowerUp.PowerUpType.freeze:
                powerUpPriceFreeze = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceFreeze", priceAux);
                break;
            case PowerUp.PowerUpType.catchem:
                powerUpPriceCatchem = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceCatchem", priceAux);
                break;
            case PowerUp.PowerUpType.showup:
                powerUpPriceShowup = priceAux;
                ZPlayerPrefs.SetInt("settings_powerUpPriceShowup", priceAux);
                break;
        }
    }
    /// <summary>
    /// Same shape as setPowerUpPrice, applied to the action fields and keys.
    /// </summary>
    public void setPowerUpAction(PowerUp.PowerUpType typeAux, int actionAux)
    {
        switch (typeAux)
        {
            case PowerUp.PowerUpType.shuffle:
                powerUpActionShuffle = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionShuffle", actionAux);
                break;
            case PowerUp.PowerUpType.letterHint:
                powerUpActionLetterHint = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionLetterHint", actionAux);
                break;
            case PowerUp.PowerUpType.time:
                powerUpActionTime = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionTime", actionAux);
                break;
            case PowerUp.PowerUpType.ghostbuster:
                powerUpActionGhostbuster = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionGhostbuster", actionAux);
                break;
            case PowerUp.PowerUpType.freeze:
                powerUpActionFreeze = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionFreeze", actionAux);
                break;
            case PowerUp.PowerUpType.catchem:
                powerUpActionCatchem = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionCatchem", actionAux);
                break;
            case PowerUp.PowerUpType.showup:
                powerUpActionShowup = actionAux;
                ZPlayerPrefs.SetInt("settings_powerUpActionShowup", actionAux);
                break;
        }
    }

    /// <summary>
    /// Keeps the caller's list instance, not a copy, and persists nothing.
    /// </summary>
    public void setLanguagesList (List<string> langListAux)
    {
        languagesList = langListAux;
    }

    /// <summary>
    /// Memory only; no key is written.
    /// </summary>
    public void setPlatform (string plat)
    {
        platform = plat;
    }

    /// <summary>
    /// From here on, each setter writes both the field and the key. updateValuesFromServer calls
    /// these setters, so a server value is persisted as soon as it is applied.
    /// </summary>
    public void setInitialAmountOfHardCurrency (int a)
    {
        initialAmountOfHardCurrency = a;
        ZPlayerPrefs.SetInt("settings_initialAmountOfHardCurrency", a);
    }

    public void setStaticAdsFrequency (int a)
    {
        staticAdsFrequency = a;
        ZPlayerPrefs.SetInt("settings_staticAdsFrequency", a);
    }
    public void setMaxVideoAdsHardCurrencyDay (int a)
    {
        maxVideoAdsHardCurrencyDay = a;
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHardCurrencyDay", a);
    }
    public void setMaxVideoAdsPowerUpDay (int a)
    {
        maxVideoAdsPowerUpDay = a;
        ZPlayerPrefs.SetInt("settings_maxVideoAdsPowerUpDay", a);
    }
    public void setMaxVideoAdsHiddenWordDay (int a)
    {
        maxVideoAdsHiddenWordDay = a;
        ZPlayerPrefs.SetInt("settings_maxVideoAdsHiddenWordDay", a);
    }
    public void setMaxVideoAdsContinueDay (int a)
    {
        maxVideoAdsContinueDay = a;
        ZPlayerPrefs.SetInt("settings_maxVideoAdsContinueDay", a);
    }
    /// <summary>
    /// Stores the raw int; getAdsEnabled treats only 1 as on.
    /// </summary>
    public void setAdsEnabled (int a)
    {
        adsEnabled = a;
        ZPlayerPrefs.SetInt("settings_adsEnabled", a);
    }
    public void setStaticAdsEnabled (int a)
    {
        staticAdsEnabled = a;
        ZPlayerPrefs.SetInt("settings_staticAdsEnabled", a);
    }
    public void setVideoAdsEnabled (int a)
    {
        videoAdsEnabled = a;
        ZPlayerPrefs.SetInt("settings_videoAdsEnabled", a);
    }
    public void setMinSessionsForAds (int a)
    {
        minSessionsForAds = a;
        ZPlayerPrefs.SetInt("settings_minSessionsForAds", a);
    }
    public void setHardCurrencyAmountPerVideo (int a)
    {
        hardCurrencyAmountPerVideo = a;
        ZPlayerPrefs.SetInt("settings_hardCurrencyAmountPerVideo", a);
    }
    public void setRateUsPopUpGap (int a)
    {
        rateUsPopUpGap = a;
        ZPlayerPrefs.SetInt("settings_rateUsPopUpGap", a);
    }
    public void setRateUsPopUpMinLevels (int a)
    {
        rateUsPopUpMinLevels = a;
        ZPlayerPrefs.SetInt("settings_rateUsPopUpMinLevels", a);
    }
    public void setRateUsPopUpReward (int a)
    {
        rateUsPopUpReward = a;
        ZPlayerPrefs.SetInt("settings_rateUsPopUpReward", a);
    }

    public void setFreePowerUpsNumberOfLevels (int a)
    {
        freePowerUpsNumberOfLevels = a;
        ZPlayerPrefs.SetInt("settings_freePowerUpsNumberOfLevels", a);
    }
    public void setAdsPowerUpsMinNumberOfSeconds (int a)
    {
        adsPowerUpsMinNumberOfSeconds = a;
        // Writes the field just assigned, which holds the same value as the argument.
        ZPlayerPrefs.SetInt("settings_adsPowerUpsMinNumberOfSeconds", adsPowerUpsMinNumberOfSeconds);
    }
    public void setAdsPowerUpsProbabilitiesOfAppearing (int a)
    {
        adsPowerUpsProbabilitiesOfAppearing = a;
        ZPlayerPrefs.SetInt("settings_adsPowerUpsProbabilitiesOfAppearing", adsPowerUpsProbabilitiesOfAppearing);
    }

    /// <summary>
    /// The string setters store the text without validating it.
    /// </summary>
    public void setRouletteDailyRewardMultipliers (string a)
    {
        rouletteDailyRewardMultipliers = a;
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardMultipliers", a);
    }
    public void setRouletteDailyRewardRewards (string a)
    {
        rouletteDailyRewardRewards = a;
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardRewards", a);
    }
    public void setRouletteDailyRewardProbabilities (string a)
    {
        rouletteDailyRewardProbabilities = a;
        ZPlayerPrefs.SetString("settings_rouletteDailyRewardProbabilities", a);
    }

    public void setSpecialSaleMinGap (int a)
    {
        specialSaleMinGap = a;
        ZPlayerPrefs.SetInt("settings_specialSaleMinGap", specialSaleMinGap);
    }
    public void setSpecialPresentMinGap (int a)
    {
        specialPresentMinGap = a;
        ZPlayerPrefs.SetInt("settings_specialPresentMinGap", specialPresentMinGap);
    }
    public void setSingleItemSaleWelcomeMinGap (int a)
    {
        singleItemSaleWelcomeMinGap = a;
        ZPlayerPrefs.SetInt("settings_singleItemSaleWelcomeMinGap", singleItemSaleWelcomeMinGap);
    }
    public void setSingleItemSaleWinnerMinGap (int a)
    {
        singleItemSaleWinnerMinGap = a;
        ZPlayerPrefs.SetInt("settings_singleItemSaleWinnerMinGap", singleItemSaleWinnerMinGap);
    }
    public void setSingleItemSaleMaxSessionsWelcomeSale (int a)
    {
        singleItemSaleMaxSessionsWelcomeSale = a;
        ZPlayerPrefs.SetInt("settings_singleItemSaleMaxSessionsWelcomeSale", singleItemSaleMaxSessionsWelcomeSale);
    }
    public void setSingleItemSaleWelcomeConfig(string a)
    {
        singleItemSaleWelcomeConfig = a;
        ZPlayerPrefs.SetString("settings_singleItemSaleWelcomeConfig", singleItemSaleWelcomeConfig);
    }
    public void setSingleItemSaleWinnerNotPurchaserConfig(string a)
    {
        singleItemSaleWinnerNotPurchaserConfig = a;
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerNotPurchaserConfig", singleItemSaleWinnerNotPurchaserConfig);
    }
    public void setSingleItemSaleWinnerPurchaserConfig(string a)
    {
        singleItemSaleWinnerPurchaserConfig = a;
        ZPlayerPrefs.SetString("settings_singleItemSaleWinnerPurchaserConfig", singleItemSaleWinnerPurchaserConfig);
    }

    public void setContinuePrice (int a)
    {
        continuePrice = a;
        ZPlayerPrefs.SetInt("settings_continuePrice", continuePrice);
    }
    public void setContinueAction (int a)
    {
        continueAction = a;
        ZPlayerPrefs.SetInt("settings_continueAction", continueAction);
    }

    public void setHiddenWordLetterPrice (int a)
    {
        hiddenWordLetterPrice = a;
        ZPlayerPrefs.SetInt("settings_hiddenWordLetterPrice", hiddenWordLetterPrice);
    }
    public void setHiddenWordFreeHintsPackList (string a)
    {
        hiddenWordFreeHintsPackList = a;
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackList", hiddenWordFreeHintsPackList);
    }
    public void setHiddenWordFreeHintsPackConfig (string a)
    {
        hiddenWordFreeHintsPackConfig = a;
        ZPlayerPrefs.SetString("settings_hiddenWordFreeHintsPackConfig", hiddenWordFreeHintsPackConfig);
    }
    #endregion

    /// <summary>
    /// Applies settings supplied by the server. Each key is matched against the storage key names
    /// and routed to the setter for that field, so the value is both applied and persisted.
    /// Unmatched keys, including settings_language, settings_sound and settings_notification, are
    /// ignored. Numeric values go through Int32.Parse, which throws on null, non-numeric or
    /// out-of-range text; the exception ends the loop, leaving keys already handled applied and
    /// stored and the rest untouched. Keys are visited in the dictionary's enumeration order, which
    /// is not a defined order.
    /// </summary>
    public void updateValuesFromServer(Dictionary<string, string> newValues)
    {
        foreach (string newValueKey in newValues.Keys)
        {
            switch (newValueKey)
            {
                case "settings_powerUpPriceShuffle":
                    // Example: "settings_powerUpPriceShuffle" with value "25" parses to 25, sets
                    // powerUpPriceShuffle and writes 25 under the same key. A value such as "25.0"
                    // or "" throws instead.
                    this.setPowerUpPrice(PowerUp.PowerUpType.shuffle, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceLetterHint":
                    this.setPowerUpPrice(PowerUp.PowerUpType.letterHint, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceTime":
                    this.setPowerUpPrice(PowerUp.PowerUpType.time, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceGhostbuster":
                    this.setPowerUpPrice(PowerUp.PowerUpType.ghostbuster, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceFreeze":
                    this.setPowerUpPrice(PowerUp.PowerUpType.freeze, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceCatchem":
                    this.setPowerUpPrice(PowerUp.PowerUpType.catchem, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpPriceShowup":
                    this.setPowerUpPrice(PowerUp.PowerUpType.showup, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionShuffle":
                    this.setPowerUpAction(PowerUp.PowerUpType.shuffle, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionLetterHint":
                    this.setPowerUpAction(PowerUp.PowerUpType.letterHint, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionTime":
                    this.setPowerUpAction(PowerUp.PowerUpType.time, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionGhostbuster":
                    this.setPowerUpAction(PowerUp.PowerUpType.ghostbuster, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionFreeze":
                    this.setPowerUpAction(PowerUp.PowerUpType.freeze, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionCatchem":
                    this.setPowerUpAction(PowerUp.PowerUpType.catchem, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_powerUpActionShowup":
                    this.setPowerUpAction(PowerUp.PowerUpType.showup, Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_initialAmountOfHardCurrency":
                    // Parsed the same way, so a negative value such as "-1" is accepted and
                    // stored.
                    this.setInitialAmountOfHardCurrency(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_staticAdsFrequency":
                    this.setStaticAdsFrequency(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_maxVideoAdsHardCurrencyDay":
                    this.setMaxVideoAdsHardCurrencyDay(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_maxVideoAdsPowerUpDay":
                    this.setMaxVideoAdsPowerUpDay(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_maxVideoAdsHiddenWordDay":
                    this.setMaxVideoAdsHiddenWordDay(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_maxVideoAdsContinueDay":
                    this.setMaxVideoAdsContinueDay(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_adsEnabled":
                    // "1" enables, and any other parsed number disables through getAdsEnabled.
                    this.setAdsEnabled(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_staticAdsEnabled":
                    this.setStaticAdsEnabled(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_videoAdsEnabled":
                    this.setVideoAdsEnabled(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_minSessionsForAds":
                    this.setMinSessionsForAds(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_hardCurrencyAmountPerVideo":
                    this.setHardCurrencyAmountPerVideo(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_rateUsPopUpGap":
                    this.setRateUsPopUpGap(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_rateUsPopUpMinLevels":
                    this.setRateUsPopUpMinLevels(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_rateUsPopUpReward":
                    this.setRateUsPopUpReward(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_freePowerUpsNumberOfLevels":
                    this.setFreePowerUpsNumberOfLevels(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_adsPowerUpsMinNumberOfSeconds":
                    this.setAdsPowerUpsMinNumberOfSeconds(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_adsPowerUpsProbabilitiesOfAppearing":
                    this.setAdsPowerUpsProbabilitiesOfAppearing(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_rouletteDailyRewardMultipliers":
                    // String-valued keys are passed through without parsing, so they cannot throw
                    // here.
                    this.setRouletteDailyRewardMultipliers(newValues[newValueKey]);
                    break;
                case "settings_rouletteDailyRewardRewards":
                    this.setRouletteDailyRewardRewards(newValues[newValueKey]);
                    break;
                case "settings_rouletteDailyRewardProbabilities":
                    this.setRouletteDailyRewardProbabilities(newValues[newValueKey]);
                    break;
                case "settings_specialSaleMinGap":
                    this.setSpecialSaleMinGap(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_specialPresentMinGap":
                    this.setSpecialPresentMinGap(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_singleItemSaleWelcomeMinGap":
                    this.setSingleItemSaleWelcomeMinGap(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_singleItemSaleWinnerMinGap":
                    this.setSingleItemSaleWinnerMinGap(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_singleItemSaleMaxSessionsWelcomeSale":
                    this.setSingleItemSaleMaxSessionsWelcomeSale(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_singleItemSaleWelcomeConfig":
                    this.setSingleItemSaleWelcomeConfig(newValues[newValueKey]);
                    break;
                case "settings_singleItemSaleWinnerNotPurchaserConfig":
                    this.setSingleItemSaleWinnerNotPurchaserConfig(newValues[newValueKey]);
                    break;
                case "settings_singleItemSaleWinnerPurchaserConfig":
                    this.setSingleItemSaleWinnerPurchaserConfig(newValues[newValueKey]);
                    break;
                case "settings_continuePrice":
                    this.setContinuePrice(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_continueAction":
                    this.setContinueAction(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_hiddenWordLetterPrice":
                    this.setHiddenWordLetterPrice(Int32.Parse(newValues[newValueKey]));
                    break;
                case "settings_hiddenWordFreeHintsPackList":
                    this.setHiddenWordFreeHintsPackList(newValues[newValueKey]);
                    break;
                case "settings_hiddenWordFreeHintsPackConfig":
                    this.setHiddenWordFreeHintsPackConfig(newValues[newValueKey]);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles A/B test data from the server. Only abtest_name is recognized, and it is written
    /// straight to ZPlayerPrefs without touching any field of this class. Other keys are ignored.
    /// </summary>
    public void updateValuesABTestFromServer(Dictionary<string, string> newValues)
    {
        foreach (string newValueKey in newValues.Keys)
        {
            switch (newValueKey)
            {
                case "abtest_name":
                    ZPlayerPrefs.SetString("abtest_name", newValues[newValueKey]);
                    break;
            }
        }
    }

    /// <summary>
    /// Maps Application.systemLanguage to a two-letter code and submits a Player/Language analytics
    /// event with that code before returning it. Every branch, including the default, both reports
    /// and returns, so each call sends exactly one event.
    /// </summary>
    private string getLocaleFromSystem ()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "en", 1);
                return "en";
            case SystemLanguage.German:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "de", 1);
                return "de";
            case SystemLanguage.French:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "fr", 1);
                return "fr";
            case SystemLanguage.Portuguese:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "pt", 1);
                return "pt";
            case SystemLanguage.Italian:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "it", 1);
                return "it";
            // Basque, Catalan and Spanish all fall through to the same "es" branch.
            case SystemLanguage.Basque:
            case SystemLanguage.Catalan:
            case SystemLanguage.Spanish:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "es", 1);
                return "es";
            case SystemLanguage.Dutch:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "nl", 1);
                return "nl";
            // Swedish maps to the code "se" as written here; anything that compares codes must use
            // that exact string.
            case SystemLanguage.Swedish:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "se", 1);
                return "se";
            case SystemLanguage.Indonesian:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "id", 1);
                return "id";
            case SystemLanguage.Polish:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "pl", 1);
                return "pl";
            // Any language not listed above, including SystemLanguage.Unknown, becomes "en".
            default:
                GameManager.instance.submitGoogleAnalytics(false, "Player", "Language", "en", 1);
                return "en";
        }
    }

    /// <summary>
    /// Delegates to setLanguage, which assigns and stores the code with no check against the
    /// language list and sends no analytics event.
    /// </summary>
    public void changeLanguage(string newLanguage)
    {
        // Set new Language
        setLanguage(newLanguage);
    }
}
