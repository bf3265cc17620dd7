/*
 * Runs as the one persistent game object that loads all saved game data at startup and then acts
 * as the single entry point through which scenes read and change settings, player state, packs,
 * levels, quests, store, ads, notifications and analytics. Start creates the shared model objects.
 * initGameManager then picks, per category, between bundled JSON resources and the ZPlayerPrefs
 * copy by comparing stored version numbers with the constants, and reloads any category whose
 * counts fall short. Three static readiness flags gate startPlayerSetupReady, which opens the
 * tutorial level or the main menu. Later methods mostly forward to the static model objects, raise
 * balance or language events, or send analytics to several services.
 */
using Fabric.Answers;
using Fabric.Crashlytics;
using Facebook.Unity;
using Firebase.Analytics;
using JsonFx.Json;
using Kochava;
using Stores;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When true, existing players always load from ZPlayerPrefs and the count checks are skipped.
    /// The pack with DEBUG_PACK_ID is kept, the rewarded-video gates return true without checking
    /// anything, and debugEvents writes to the log.
    /// </summary>
    public static bool DEBUG = false;
    public static string DEBUG_LANGUAGE = "en";
    /// <summary>
    /// Packs with this ID are dropped while loading unless DEBUG is on, and server levels belonging
    /// to this pack are never applied.
    /// </summary>
    public static int DEBUG_PACK_ID = 99;
    /// <summary>
    /// Compared only with "debug" and "ios" in this class. "debug" turns on the same branches as
    /// DEBUG in most checks, though not in the ad gates; "ios" selects the iOS app identifier for
    /// Kochava.
    /// </summary>
    public static string PLATFORM = "android"; //android ios
    public static string BUNDLE_VERSION = "1.6.0";
    /// <summary>
    /// New players have this saved under version_buildNumber. An existing player whose saved number
    /// is lower goes through the per-category version checks in initGameManager, and the saved
    /// number is raised to this value first.
    /// </summary>
    public static int BUILD_NUMBER = 37;
    public static int SETTING_VERSION = 13;
    /// <summary>
    /// PACK_VERSION, LEVEL_VERSION, QUEST_VERSION and STORE_ITEM_VERSION, like SETTING_VERSION, are
    /// each compared with a saved version_ key after a build change. A smaller saved value makes
    /// that category reload from its resource file and stamps the new value. Pack and level share
    /// one check, so raising either reloads both.
    /// </summary>
    private static int PACK_VERSION = 10;
    private static int LEVEL_VERSION = 13;
    private static int QUEST_VERSION = 7;
    private static int STORE_ITEM_VERSION = 2;
    /// <summary>
    /// Minimum totals expected after loading outside debug. Fewer packs, fewer levels summed over
    /// all packs, fewer store items or fewer quests than these makes initGameManager wipe the saved
    /// copy of that category and rebuild it from the resource file.
    /// </summary>
    private static int PACKS_NUMBER = 13;
    private static int LEVELS_NUMBER = 345;
    private static int STORE_ITEM_NUMBER = 48;
    private static int QUEST_NUMBER = 100;
    /// <summary>
    /// Once levelAddTriesToGenerateLevel has accumulated this many tries, the current level is
    /// replaced by a copy of the level parsed from LEVEL_ID_AFTER_GENERATION_TRIES. "01001" parses
    /// to 1001, which lives in pack 1001 / 1000 = 1.
    /// </summary>
    private static int MAX_LEVELS_GENERATION_TRIES = 500;
    private static string LEVEL_ID_AFTER_GENERATION_TRIES = "01001";
    /// <summary>
    /// Semicolon-separated language codes walked by loadDictionary2 and testLevels, each one passed
    /// to settingChangeLanguage.
    /// </summary>
    public static string LANGUAGE_LIST = "en;de;es;fr;id;it;nl;pl;pt;se;tl";
    /// <summary>
    /// Leaderboard identifiers handed to social.reportLeaderboardScore by
    /// leaderboardOnLevelComplete.
    /// </summary>
    public static string LEADERBOARD_BOARDS_COMPLETED = "YOUR_LEADERBOARD_BOARDS_COMPLETED_ID";
    public static string LEADERBOARD_TIME_PLAYED = "YOUR_LEADERBOARD_TIME_PLAYED_ID";
    public static string LEADERBOARD_WORDS_FOUND = "YOUR_LEADERBOARD_WORDS_FOUND_ID";
    public static string LEADERBOARD_POWER_UP_USED = "YOUR_LEADERBOARD_POWER_UP_USED_ID";
    public static string LEADERBOARD_SHAPES_UNLOCKED = "YOUR_LEADERBOARD_SHAPES_UNLOCKED_ID";
    public static Color32 COLOR_NORMAL = new Color32(127, 193, 0, 255);
    public static Color32 COLOR_SHUFFLE = new Color32(206, 0, 0, 255);
    public static Color32 COLOR_RUSH = new Color32(252, 252, 23, 255);
    public static Color32 COLOR_GHOST = new Color32(0, 216, 205, 255);
    public static Color32 COLOR_ARCADE = new Color32(195, 0, 229, 255);
    public static Color32 COLOR_SHOP_BACKGROUND_NORMAL = new Color32(165, 232, 226, 255);
    public static Color32 COLOR_SHOP_BACKGROUND_SINGLE_ITEM_SALE = new Color32(66, 54, 135, 255);
    public static Color32 COLOR_SHOP_HARD_CURRENCY_NORMAL = new Color32(255, 248, 151, 255);
    public static Color32 COLOR_SHOP_HARD_CURRENCY_SALE = new Color32(255, 245, 68, 255);
    public static Color32 COLOR_SHOP_ADS_NORMAL = new Color32(255, 127, 114, 255);
    public static Color32 COLOR_SHOP_ADS_SALE = new Color32(255, 87, 88, 255);
    public static Color32 COLOR_SHOP_SINGLE_ITEM_SALE = new Color32(255, 157, 72, 255);
    public static Color32 COLOR_SHOP_BUTTON_SALE = new Color32(86, 199, 202, 255);
    public static Color32 COLOR_SHOP_BUTTON_SINGLE_ITEM_SALE = new Color32(173, 227, 84, 255);
    public static Color32 COLOR_WHITE = new Color32(255, 255, 255, 255);
    public static Color32 COLOR_BLUE = new Color32(66, 54, 136, 255);
    public static Color32 COLOR_BLUE_LIGHT = new Color32(217, 215, 231, 255);
    public static Color32 COLOR_ORANGE = new Color32(234, 160, 12, 255);
    public static Color32 COLOR_ORANGE_LIGHT = new Color32(245, 210, 141, 255);
    public static int FRAMES_FOR_SAVING_TIMER = 120;
    /// <summary>
    /// Set by the first Awake. Every later GameManager destroys its own object, and the lifecycle
    /// hooks compare against this field so only the kept instance toggles the shared ads and
    /// server.
    /// </summary>
    public static GameManager instance = null;
    /// <summary>
    /// Decided once in initGameManager from the saved boards-played count. It chooses the loading
    /// path, the readiness rule in startPlayerSetupReady, and whether
    /// playerWriteInitialsBalancesFromServer may write.
    /// </summary>
    private bool isNewPlayer;
    private Notifications notifications;
    /// <summary>
    /// The model objects below are static, so they outlive any single GameManager and are what
    /// every facade method reads and writes. Start and initGameManager replace them wholesale while
    /// loading.
    /// </summary>
    private static Settings setting;
    private static Player player;
    /// <summary>
    /// Packs keyed by pack ID, each holding its own levels. A level belongs to the pack whose ID
    /// equals its level ID divided by 1000 with integer division, so level 3012 sits in pack 3.
    /// </summary>
    private static Dictionary<int, Pack> packAndLevelData;
    /// <summary>
    /// Whether a board has been played. Set through levelSetPlayedBoard and cleared back to false
    /// whenever the language changes.
    /// </summary>
    private static bool isPlayedBoard = false;
    /// <summary>
    /// ID of the level being played. It starts at the tutorial level and falls back to it when
    /// levelSetCurrentLevelID receives an ID it cannot find.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Running count of failed generation tries for the current level. It is reset when it reaches
    /// MAX_LEVELS_GENERATION_TRIES or when levelResetTriesToGenerateLevel is called.
    /// </summary>
    private int triesToGenerateLevel;
    private static Store store;
    private static Progression progression;
    private static QuestController quests;
    private static ServerFirebase server;
    private static Social social;
    private AchievementController achievements;
    private static WordDictionaryController dictionaries;
    private static Localization inGameText;
    private static Ads ads;
    /// <summary>
    /// The tutorial level 1000 falls in pack 1000 / 1000 = 1, which matches packIDForTutorial.
    /// packIsPackUnlocked treats that pack as unlocked no matter what progression holds.
    /// </summary>
    private static int levelIDForTutorial = 1000;
    private static int packIDForTutorial = 1;
    /// <summary>
    /// Key-value payloads from notifications and messages, held until a screen reads and clears
    /// them. initGameManager creates both empty if they are still null, so the Count checks in the
    /// WithInfo methods have an object to work on.
    /// </summary>
    private static Dictionary<string, string> offerPayload;
    private static Dictionary<string, string> messagePayload;
    public GoogleAnalyticsV4 googleAnalytics;
    public GameObject greyCurtainPrefab;
    /// <summary>
    /// At most one curtain exists. onLaunchGreyCurtain destroys any earlier one before
    /// instantiating, and onDestroyGreyCurtain clears this reference.
    /// </summary>
    private GameObject greyCurtain;
    public GameObject privacyPanelPrefab;
    /// <summary>
    /// Instantiated by privacyCheck only when the saved acceptance key is missing.
    /// </summary>
    private GameObject privacyPanel;
    public delegate void OnLanguageChanged();
    public delegate void OnHardCurrencyBalanceChanged();
    public delegate void OnSoftCurrencyBalanceChanged();
    /// <summary>
    /// Raised with no arguments after the language or a currency balance changes. Every raise is
    /// guarded by a null check because an event with no subscribers is null.
    /// </summary>
    public static event OnLanguageChanged languageChanged;
    public static event OnHardCurrencyBalanceChanged hardCurrencyBalanceChanged;
    public static event OnSoftCurrencyBalanceChanged softCurrencyBalanceChanged;
    /// <summary>
    /// Readiness flags combined by startPlayerSetupReady. They are static and only ever set to true
    /// in this class, so once a flag is up it stays up for the rest of the run.
    /// </summary>
    private static bool gameManagerReady = false;
    private static bool serverReady = false;
    private static bool privacyReady = false;

    /// <summary>
    /// Resumes the analytics session on every enable. Ads are re-enabled only for the kept
    /// singleton and only once Start has created them, since ads is null before that.
    /// </summary>
    void OnEnable()
    {
        googleAnalytics.StartSession();
        if (ads != null && instance == this)
            ads.enable();
    }
    /// <summary>
    /// A duplicate destroyed in Awake also receives OnDisable and OnDestroy. The instance check
    /// keeps it from turning off the ads and server that the kept GameManager shares through the
    /// static fields.
    /// </summary>
    void OnDisable()
    {
        googleAnalytics.StopSession();
        if (ads != null && instance == this)
            ads.disable();

        if (server != null && instance == this)
            server.disable();
    }
    /// <summary>
    /// Same teardown as OnDisable, so the session, ads and server are stopped even if the object is
    /// destroyed without being disabled first.
    /// </summary>
    void OnDestroy()
    {
        googleAnalytics.StopSession();
        if (ads != null && instance == this)
            ads.disable();

        if (server != null && instance == this)
            server.disable();
    }
    void Awake()
    {
        // Any later GameManager destroys its own object so the first stays the only instance.
        // DontDestroyOnLoad keeps the survivor alive across scene loads.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Initialize runs before anything else because every loader and the new-player check in
        // initGameManager read or write through ZPlayerPrefs.
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");

        greyCurtain = null;
        // Empty model objects are built first so the loaders in initGameManager have something to
        // fill. Ads is added as a component, so it lives on this persistent object and survives
        // scene changes with it.
        setting = new Settings();
        player = new Player();
        progression = new Progression();
        quests = new QuestController();
        store = new Store();
        social = new Social();
        ads = gameObject.AddComponent<Ads>();
        notifications = new Notifications();

        // The player starts on the tutorial level until a scene sets another.
        currentLevel = levelIDForTutorial;

        initGameManager();
    }
    /// <summary>
    /// Decides the loading path for this player, loads or reloads each data category, checks the
    /// results and starts the services. It finishes by reporting itself ready to
    /// startPlayerSetupReady.
    /// </summary>
    public void initGameManager()
    {
        // The tracking code is swapped before StartSession, so the session opened below already
        // uses the debug code.
        if (PLATFORM == "debug" || DEBUG == true)
            googleAnalytics.androidTrackingCode = "YOUR_GA_TRACKING_CODE";

        // Keeps the screen awake during play and caps rendering at 60 frames per second.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        googleAnalytics.StartSession();
        submitGoogleAnalytics(false, "Initial", "Loading", "GameManager", 1);

        // A player counts as new when no boards-played count is saved or it is zero or less.
        // Someone who installed but never played a board therefore gets a fresh player ID and the
        // new-player path again.
        if (!ZPlayerPrefs.HasKey("player_numberOfBoardsPlayed") || ZPlayerPrefs.GetInt("player_numberOfBoardsPlayed") <= 0)
        {
            submitGoogleAnalytics(false, "Player", "InstallDate", System.DateTime.UtcNow.ToString("yyyyMMdd"), 1);
            isNewPlayer = true;
            player.setPlayerID(System.Guid.NewGuid().ToString());

            // Current versions are stamped now, so the comparisons on the next launch treat this
            // player's data as up to date.
            ZPlayerPrefs.SetInt("version_pack", PACK_VERSION);
            ZPlayerPrefs.SetInt("version_level", LEVEL_VERSION);
            ZPlayerPrefs.SetInt("version_quest", QUEST_VERSION);
            ZPlayerPrefs.SetInt("version_storeItem", STORE_ITEM_VERSION);
            ZPlayerPrefs.SetInt("version_setting", SETTING_VERSION);
            ZPlayerPrefs.SetInt("version_buildNumber", BUILD_NUMBER);

            submitGoogleAnalytics(false, "Platform", PLATFORM, "Registration", 1);
        }
        else
        {
            isNewPlayer = false;
            submitGoogleAnalytics(false, "Player", "SessionDate", System.DateTime.UtcNow.ToString("yyyyMMdd"), 1);
        }

        instance.debugEvents("Start: Enter in load server");
        // The server starts as a coroutine. A throw from the constructor or from starting the
        // coroutine is caught and only logged, and loading carries on.
        try
        {
            server = new ServerFirebase();
            StartCoroutine(server.init());
        }
        catch
        {
            instance.debugEvents("Start: Error in server");
        }

        // New players load every category from the resource files, and each loader also writes
        // what it reads into ZPlayerPrefs. Progression is still read from ZPlayerPrefs.
        if (isNewPlayer)
        {
            loadSettingsFromFile();
            loadPackAndLevelDataFromFile();
            loadQuestsFromFile();
            loadProgressionFromPlayerPrefs();
            loadStoreFromFile();


            player.initPlayer(true);
        }
        else
        {
            // An existing player on the same or a newer build, or any debug run, loads every
            // category from the saved copy.
            if (ZPlayerPrefs.GetInt("version_buildNumber") >= BUILD_NUMBER || DEBUG == true || PLATFORM == "debug")
            {
                loadSettingsFromPlayerPrefs();
                loadPackAndLevelDataFromPlayerPrefs();
                loadQuestsFromPlayerPrefs();
                loadProgressionFromPlayerPrefs();
                loadStoreFromPlayerPrefs();

                player.initPlayer(false);
            }
            else
            {
                // After a build change the saved build number is raised first. Then each category
                // is checked on its own: only those whose saved version is below the constant are
                // rebuilt from files, and the rest keep the player's saved data.
                ZPlayerPrefs.SetInt("version_buildNumber", BUILD_NUMBER);

                if (ZPlayerPrefs.GetInt("version_setting") < SETTING_VERSION || DEBUG == true || PLATFORM == "debug")
                {
                    ZPlayerPrefs.SetInt("version_setting", SETTING_VERSION);
                    loadSettingsFromFileAfterUpdate();
                }
                else
                {
                    loadSettingsFromPlayerPrefs();
                }

                // Packs and levels share one check and reload together, because levels are
                // attached to their packs while loading. The saved list keys are removed before
                // loadPackAndLevelDataFromFile writes each pack and level again.
                if (ZPlayerPrefs.GetInt("version_pack") < PACK_VERSION || ZPlayerPrefs.GetInt("version_level") < LEVEL_VERSION || DEBUG == true || PLATFORM == "debug")
                {
                    ZPlayerPrefs.SetInt("version_pack", PACK_VERSION);
                    ZPlayerPrefs.SetInt("version_level", LEVEL_VERSION);
                    ZPlayerPrefs.DeleteKey("packList");
                    ZPlayerPrefs.DeleteKey("levelList");
                    loadPackAndLevelDataFromFile();
                }
                else
                {
                    loadPackAndLevelDataFromPlayerPrefs();
                }
                // Quests follow the same rule with their own version key and list key.
                if (ZPlayerPrefs.GetInt("version_quest") < QUEST_VERSION || DEBUG == true || PLATFORM == "debug")
                {
                    ZPlayerPrefs.SetInt("version_quest", QUEST_VERSION);
                    ZPlayerPrefs.DeleteKey("questList");
                    loadQuestsFromFile();
                }
                else
                {
                    loadQuestsFromPlayerPrefs();
                }

                loadProgressionFromPlayerPrefs();

                instance.debugEvents("Start: Enter in load store from file");
                // Store items follow the same rule with version_storeItem and storeList.
                if (ZPlayerPrefs.GetInt("version_storeItem") < STORE_ITEM_VERSION || DEBUG == true || PLATFORM == "debug")
                {
                    ZPlayerPrefs.SetInt("version_storeItem", STORE_ITEM_VERSION);
                    ZPlayerPrefs.DeleteKey("storeList");
                    loadStoreFromFile();
                }
                else
                {
                    loadStoreFromPlayerPrefs();
                }

                player.initPlayer(false);
            }
        }

        if (!DEBUG && PLATFORM != "debug")
        {
            // With QUEST_NUMBER at 100, a saved list yielding 99 quests removes every stored quest
            // entry and rebuilds the quests from the file. questDeletePlayerPrefs finds those
            // entries through questList, so it must run while that key still exists. A new
            // QuestController is needed because loading appends to the existing one.
            if (quests.getListOfQuests().Count < QUEST_NUMBER)
            {
                submitGoogleAnalytics(false, "error", "DataConsistency", "Quests", 1);

                ZPlayerPrefs.SetInt("version_quest", QUEST_VERSION);
                questDeletePlayerPrefs();
                quests = new QuestController();
                loadQuestsFromFile();
            }

            // The store gets the same treatment against STORE_ITEM_NUMBER. A new Store is created
            // so items from the short list are not kept alongside the reloaded ones, since
            // loadStoreFromFile appends.
            if (store.getStoreItemsList().Count < STORE_ITEM_NUMBER)
            {
                submitGoogleAnalytics(false, "error", "DataConsistency", "Store", 1);

                ZPlayerPrefs.SetInt("version_storeItem", STORE_ITEM_VERSION);
                ZPlayerPrefs.DeleteKey("storeList");
                storeDeletePlayerPrefs();
                store = new Store();
                loadStoreFromFile();
            }
        }

        // Quests are initialised only after the final quest list is settled, including any reload
        // above.
        quests.initQuests();

        // Achievements are always read from the resource file and are not saved to ZPlayerPrefs
        // here.
        achievements = new AchievementController();
        loadAchievementsFromFile();

        // Levels are summed across every loaded pack. For example, 13 packs with 345 levels in
        // total pass the check below, while one level fewer fails it.
        int devTotalNumberOfLevels = 0;
        foreach (Pack packAux in packGetPacks())
        {
            devTotalNumberOfLevels += packAux.getLevels().Count;
        }

        if (!DEBUG && PLATFORM != "debug")
        {
            // Either shortfall clears every saved pack and level entry, rebuilds both from the
            // files, and then recounts.
            if (packGetPacks().Count < PACKS_NUMBER || devTotalNumberOfLevels < LEVELS_NUMBER)
            {
                submitGoogleAnalytics(false, "error", "DataConsistency", "PacksAndLevels", 1);

                ZPlayerPrefs.SetInt("version_pack", PACK_VERSION);
                ZPlayerPrefs.SetInt("version_level", LEVEL_VERSION);
                packDeletePlayerPrefs();

                levelDeletePlayerPrefs();//De esta forma eliminamos packs y niveles que ya no se usan

                loadPackAndLevelDataFromFile();

                devTotalNumberOfLevels = 0;
                foreach (Pack packAux in packGetPacks())
                {
                    devTotalNumberOfLevels += packAux.getLevels().Count;
                }
            }
        }

        // Store, social and ads set themselves up in coroutines. The catch only covers a throw
        // while starting them, not errors raised inside the coroutines later.
        try
        {
            StartCoroutine(store.setStore());
            StartCoroutine(social.setSocial());
            StartCoroutine(ads.init());
        }
        catch
        {
            instance.debugEvents("Start: error in other scripts");
        }

        // Localization and dictionaries are chosen by the language in settings, so they load only
        // after settings are settled.
        loadLocalization();
        loadDictionary();

        // privacyCheck either marks privacy ready at once or shows the consent panel and leaves
        // the flag down.
        privacyCheck();

        Fabric.Answers.Answers.LogLogin();

        initializeKochava();

        if (DEBUG || PLATFORM == "debug")
            Crashlytics.RecordCustomException("initial", "test", "test");

        // Registration goes through server, which was assigned above, and schedules local
        // reminders whose texts come from the localization just loaded.
        if (setting.getNotification())
            notificationsRegisterForNotifications();

        //La notificación para el offerPayload dura entre nosotros y en orange sdk para solucionarlo hay que pasarle un objeto vacío
        if (offerPayload == null)
            offerPayload = new Dictionary<string, string>();

        if (messagePayload == null)
            messagePayload = new Dictionary<string, string>();

        // Logs the session number against the current hard-currency balance.
        submitGoogleAnalytics(false, "Player coins balance", player.getNumberOfSession().ToString(), player.getHardCurrencyBalance().ToString(), 1);

        // Reports this object ready. The server flag arrives through a later call with
        // serverReadyParam true; the privacy flag comes either from privacyCheck or from a later
        // call.
        startPlayerSetupReady(true, false, false);
    }
    /// <summary>
    /// Raises whichever flags are passed as true and, once the set needed for this player is
    /// complete, routes to the first screen. New players wait for game manager, server and privacy;
    /// existing players skip the server. Because flags never drop, every call after the set is
    /// complete routes again. Example: an existing player reports game-manager ready first and
    /// nothing happens; a later privacy report then opens the tutorial or the main menu.
    /// </summary>
    public void startPlayerSetupReady(bool gameManagerReadyParam, bool serverReadyParam, bool privacyReadyParam)
    {
        if (gameManagerReadyParam)
            gameManagerReady = true;

        if (privacyReadyParam)
            privacyReady = true;

        if (serverReadyParam)
            serverReady = true;

        if (isNewPlayer)
        {
            if (serverReady == true && gameManagerReady == true && privacyReady == true)
            {
                // New players who have not finished the main menu tutorial go straight into the
                // tutorial level through the UIManager found by tag. Otherwise the main menu
                // loads.
                if (playerIsTutorialMainMenuCompleted() == false)
                {
                    GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
                    UIManager uiManagerScript = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
                    uiManagerScript.getClickFromLevel(playerGetLevelIdForTutorial());
                }
                else
                {
                    SceneManager.LoadSceneAsync("MainMenu");
                }
            }
        }
        else
        {
            if (gameManagerReady == true && privacyReady == true)
            {
                // Existing players go to the tutorial level only when the main menu tutorial and
                // all three normal-board tutorial parts are unfinished.
                if (playerIsTutorialMainMenuCompleted() == false && playerIsTutorialBoardNormalCompleted() == false)
                {
                    GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
                    UIManager uiManagerScript = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
                    uiManagerScript.getClickFromLevel(instance.playerGetLevelIdForTutorial());
                }
                else
                {
                    SceneManager.LoadSceneAsync("MainMenu");
                }
            }
        }
    }
    /*PRIVATE METHODS*/
    public void loadSettingsFromFile()
    {
        // JsonUtility builds a whole new Settings object from the bundled file, replacing the one
        // from Start, and the result is saved at once.
        TextAsset configFile = Resources.Load<TextAsset>("ConfigFiles/Settings");
        setting = JsonUtility.FromJson<Settings>(configFile.text);
        setting.saveSettingsToPlayerPrefs();
    }
    public void loadSettingsFromFileAfterUpdate()
    {
        // Same as loadSettingsFromFile but saved through saveSettingsToPlayerPrefsAfterUpdate.
        // This is the path taken when a build change finds a lower saved SETTING_VERSION.
        TextAsset configFile = Resources.Load<TextAsset>("ConfigFiles/Settings");
        setting = JsonUtility.FromJson<Settings>(configFile.text);
        setting.saveSettingsToPlayerPrefsAfterUpdate();
    }
    private void loadSettingsFromPlayerPrefs()
    {
        // A fresh Settings object is filled only from what ZPlayerPrefs holds.
        setting = new Settings();
        setting.loadSettingsFromPlayerPrefs();
    }
    private void loadPackAndLevelDataFromFile()
    {
        // The dictionary is rebuilt from scratch, so repeated calls do not mix old and new packs.
        packAndLevelData = new Dictionary<int, Pack>();

        List<Pack> packList = loadPacksFromFile();
        foreach (Pack pack in packList)
        {
            // The debug pack is dropped unless DEBUG is on. Any pack marked unlocked in the file
            // is registered in progression as it is added.
            if (DEBUG == false && pack.getPackID() == DEBUG_PACK_ID)
                continue;

            // A pack ID already seen ends the pack loop, so packs after it in the file are not
            // loaded.
            if (packAndLevelData.ContainsKey(pack.getPackID()) || pack == null)
            {
                break;
            }
            else if (pack.getUnlocked() == 1)
            {
                progression.addPackToProgression(pack.getPackID());
            }

            packAndLevelData.Add(pack.getPackID(), pack);
        }

        List<Level> levelList = loadLevelsFromFile();
        // Each level is attached to pack level ID / 1000; for example, 2005 goes to pack 2. The
        // first level whose pack is not loaded ends the loop, so the levels after it in the file
        // are left out as well.
        foreach (Level level in levelList)
        {
            if (!packAndLevelData.ContainsKey(level.getLevelID() / 1000) || level == null)
            {
                break;
            }

            packAndLevelData[level.getLevelID() / 1000].addLevel(level);
        }
    }
    private void loadPackAndLevelDataFromPlayerPrefs()
    {
        // Same shape as the file loader but reads the saved copy. Here a repeated pack ID is
        // skipped and the loop carries on.
        packAndLevelData = new Dictionary<int, Pack>();

        List<Pack> packList = loadPacksFromPlayerPrefs();
        bool packDebugActive = false;

        foreach (Pack pack in packList)
        {
            if (DEBUG == false && pack.getPackID() == DEBUG_PACK_ID)
                continue;
            // packDebugActive records whether the saved copy holds the debug pack. With DEBUG on
            // and none found, everything is reloaded from the files instead, which brings that
            // pack in.
            if (DEBUG == true && pack.getPackID() == DEBUG_PACK_ID)
                packDebugActive = true;

            if (packAndLevelData.ContainsKey(pack.getPackID()) || pack == null)
            {
                continue;
            }
            else if (pack.getUnlocked() == 1)
            {
                progression.addPackToProgression(pack.getPackID());
            }

            packAndLevelData.Add(pack.getPackID(), pack);
        }

        if (packDebugActive == false && DEBUG == true)
        {
            loadPackAndLevelDataFromFile();
            return;
        }

        List<Level> levelList = loadLevelsFromPlayerPrefs();
        // Levels attach as in the file loader, and the loop ends at the first level whose pack is
        // missing.
        foreach (Level level in levelList)
        {
            if (!packAndLevelData.ContainsKey((level.getLevelID() / 1000)) || level == null)
            {
                break;
            }
            packAndLevelData[level.getLevelID() / 1000].addLevel(level);
        }
    }
    private List<Pack> loadPacksFromFile()
    {
        // Building the returned list through setPack, as loadPacksFromPlayerPrefs does from saved
        // strings, gives callers the same kind of Pack whichever source was used.
        TextAsset packFile = Resources.Load<TextAsset>("ConfigFiles/Packs");
        Pack[] packDataAux = JsonHelper.FromJson<Pack>(packFile.text);

        List<Pack> packList = new List<Pack>();
        foreach (Pack pack in packDataAux)
        {
            pack.savePackToPlayerPrefs();//Guardo toda la info del pack
            Pack packClone = new Pack();
            packClone.setPack(pack.packToString());//Guardo unicamente los datos de un string leidos del json
            packList.Add(packClone);
        }

        return packList;
    }
    private List<Pack> loadPacksFromPlayerPrefs()
    {
        if (!ZPlayerPrefs.HasKey("packList"))//Si es el primer lanzamiento
        {
            return loadPacksFromFile();
        }

        // Saved packs consist of a list key holding IDs separated by ';' plus one pack_ entry per
        // ID. A list "a;b;" splits into "a", "b" and an empty last element, and that empty element
        // stops the loop.
        string[] packArray = ZPlayerPrefs.GetString("packList").Split(';');
        List<Pack> packList = new List<Pack>();
        foreach (string packElement in packArray)
        {
            if (packElement == string.Empty)//El último elmento del split es siempre empty
                break;

            Pack pack = new Pack();
            // One missing entry makes the whole saved copy unusable. Every pack entry is wiped and
            // the resource file is used instead.
            if (!ZPlayerPrefs.HasKey("pack_" + packElement))
            {
                packDeletePlayerPrefs();
                return loadPacksFromFile();
            }

            pack.setPack(ZPlayerPrefs.GetString("pack_" + packElement));
            packList.Add(pack);
        }

        return packList;
    }
    private List<Level> loadLevelsFromFile()
    {
        // Levels are saved to ZPlayerPrefs as they are read and returned as parsed, without the
        // copy step that packs go through.
        TextAsset levelFile = Resources.Load<TextAsset>("ConfigFiles/Levels");
        Level[] levelDataAux = JsonHelper.FromJson<Level>(levelFile.text);

        List<Level> levelList = new List<Level>();
        foreach (Level data in levelDataAux)
        {
            data.saveLevelToPlayerPrefs();
            levelList.Add(data);
        }
        return levelList;
    }
    private List<Level> loadLevelsFromPlayerPrefs()
    {
        if (!ZPlayerPrefs.HasKey("levelList"))//Si es el primer lanzamiento
        {
            return loadLevelsFromFile();
        }

        // Same layout as packs: levelList names the IDs, and each level is stored under level_
        // plus its ID.
        string[] levelArray = ZPlayerPrefs.GetString("levelList").Split(';');
        List<Level> levelList = new List<Level>();
        foreach (string levelElement in levelArray)
        {
            if (levelElement == string.Empty)//El último elmento del split es siempre empty
                break;

            Level level = new Level();
            // A single missing level entry wipes all saved levels and falls back to the resource
            // file.
            if (!ZPlayerPrefs.HasKey("level_" + levelElement))
            {
                levelDeletePlayerPrefs();
                return loadLevelsFromFile();
            }

            level.setLevel(ZPlayerPrefs.GetString("level_" + levelElement));
            levelList.Add(level);
        }

        return levelList;
    }
    private void loadStoreFromFile()
    {
        // Items are appended to whatever the store already holds, so a reload needs a new Store
        // first, as initGameManager does.
        TextAsset itemFile = Resources.Load<TextAsset>("ConfigFiles/StoreItems");
        StoreItem[] itemDataAux = JsonHelper.FromJson<StoreItem>(itemFile.text);
        foreach (StoreItem newItem in itemDataAux)
        {
            newItem.saveStoreItemToPlayerPrefs();
            store.addItem(newItem);
        }
    }
    private void loadStoreFromPlayerPrefs()
    {
        if (!ZPlayerPrefs.HasKey("storeList"))//Si es el primer lanzamiento
        {
            loadStoreFromFile();
            return;
        }

        // storeList names the items, and each item is stored under store_ plus its name.
        string[] storeArray = ZPlayerPrefs.GetString("storeList").Split(';');
        foreach (string storeElement in storeArray)
        {
            if (storeElement == string.Empty)//El último elmento del split es siempre empty
                break;

            StoreItem item = new StoreItem();
            // A missing item entry wipes the saved store and reloads it from the file.
            if (!ZPlayerPrefs.HasKey("store_" + storeElement))
            {
                storeDeletePlayerPrefs();
                loadStoreFromFile();
                return;
            }

            item.setItem(ZPlayerPrefs.GetString("store_" + storeElement));
            store.addItem(item);
        }
        return;
    }
    private void loadProgressionFromPlayerPrefs()
    {
        // The old-system migration runs whenever the progressionOldSystemUpdate key is missing.
        // After that, the four progression parts load from ZPlayerPrefs in this order.
        if (!ZPlayerPrefs.HasKey("progressionOldSystemUpdate"))
        {
            progression.updateProgressionFromOldSystem();
        }

        progression.loadLevelsProgressionFromPlayerPrefs();
        progression.loadPacksProgressionFromPlayerPrefs();
        progression.loadShapesProgressionFromPlayerPrefs();
        progression.loadQuestsProgressionFromPlayerPrefs();
    }
    private void loadQuestsFromFile()
    {
        // Each quest goes into the controller and is saved to ZPlayerPrefs. Quests are appended,
        // so a reload needs a fresh controller.
        TextAsset questFile = Resources.Load<TextAsset>("ConfigFiles/Quests");
        Quest[] questDataAux = JsonHelper.FromJson<Quest>(questFile.text);
        foreach (Quest newQuest in questDataAux)
        {
            quests.addQuest(newQuest);
            newQuest.saveQuestToPlayerPrefs();
        }
    }
    private void loadQuestsFromPlayerPrefs()
    {
        if (!ZPlayerPrefs.HasKey("questList"))//Si es el primer lanzamiento
        {
            loadQuestsFromFile();
            return;
        }

        // questList names the quests, and each one is stored under quest_ plus its name.
        string[] questArray = ZPlayerPrefs.GetString("questList").Split(';');
        foreach (string questElement in questArray)
        {
            if (questElement == string.Empty)//El último elmento del split es siempre empty
                break;

            Quest quest = new Quest();
            // A missing quest entry wipes the saved quests and reloads them from the file.
            if (!ZPlayerPrefs.HasKey("quest_" + questElement))
            {
                questDeletePlayerPrefs();
                loadQuestsFromFile();
                return;
            }

            quest.setQuest(ZPlayerPrefs.GetString("quest_" + questElement));
            quests.addQuest(quest);
        }
        return;
    }
    public void loadAchievementsFromFile()
    {
        // Achievements from the bundled file are added to the controller created just before this
        // call in initGameManager.
        TextAsset achievementsFile = Resources.Load<TextAsset>("ConfigFiles/Achievements");
        AchievementLocal[] achievementsDataAux = JsonHelper.FromJson<AchievementLocal>(achievementsFile.text);
        foreach (AchievementLocal newAchievement in achievementsDataAux)
        {
            achievements.addAchievement(newAchievement);
        }
    }
    private void loadLocalization()
    {
        // A new Localization is created each time so entries from a previous language do not
        // remain. The resource name follows the language code; for example, "en" loads
        // Locale/Localization_en.
        inGameText = new Localization();

        TextAsset localeFile = Resources.Load<TextAsset>("Locale/Localization_" + setting.getLanguage());
        Localization.LocalizationAux[] localizationEntries = JsonHelper.FromJson<Localization.LocalizationAux>(localeFile.text);
        foreach (Localization.LocalizationAux newEntry in localizationEntries)
        {
            inGameText.addLocalizationEntry(newEntry.getKey(), newEntry.getValue());
        }
    }
    private void loadDictionary()
    {
        // A new controller loads the word lists for the current language from the Dictionaries
        // resource folder.
        dictionaries = new WordDictionaryController();
        dictionaries.loadWordDictionaries("Dictionaries/", setting.getLanguage());
    }
    private void loadDictionary2()
    {
        // Walks every code in LANGUAGE_LIST and switches the live language for each one. Each
        // switch also reloads progression, dictionaries and texts and raises languageChanged, so
        // after the loop the setting stays on the last code in the list.
        string[] tempLangList = LANGUAGE_LIST.Split(';');

        foreach (string tempLang in tempLangList)
        {
            settingChangeLanguage(tempLang);

            WordDictionaryController dictionaries2 = new WordDictionaryController();
            dictionaries2.loadWordDictionaries("Dictionaries/", setting.getLanguage());

            List<char> charsInDictionary = new List<char>();
            foreach (char charAux in inGameText.getAlphabet())
            {
                if (!charsInDictionary.Contains(charAux))
                    charsInDictionary.Add(charAux);
            }
            List<char> charsInDictionary2 = new List<char>();
            instance.debugEvents(charsInDictionary2);
        }
    }
    public void testLevels(int iterations)
    {
        // Switches through every language and, for each, walks the packs in position order for the
        // requested number of iterations. The two board_images keys are cleared before each pass,
        // and a summary is logged per iteration.
        List<string> listOfFails = new List<string>();

        string path = "Assets/Resources/testLevels.txt";
        // The writer opens the file in append mode, so each run adds to earlier output.
        StreamWriter sw = new StreamWriter(path, true);

        string[] tempLangList = LANGUAGE_LIST.Split(';');

        foreach (string tempLang in tempLangList)
        {
            try
            {
                // A language that fails to load is logged, and the loop goes on with whatever
                // language is active.
                settingChangeLanguage(tempLang);
            }
            catch (System.Exception e)
            {
                debugEvents(e.Message);
            }

            //Ordenar la lista de packs
            List<Pack> packListAux = packGetPacks();
            // packGetPacks returns a new list, so sorting it by position leaves the dictionary
            // untouched.
            packListAux.Sort(delegate (Pack x, Pack y)
            {
                return (x.getPosition().CompareTo(y.getPosition()));
            });

            for (int j = 0; j < iterations; j++)
            {
                ZPlayerPrefs.DeleteKey("board_images_used_last_levels_arcade");
                ZPlayerPrefs.DeleteKey("board_images_used_last_levels");

                foreach (Pack packAux in packListAux)
                {
                    List<Level> levelListAux = packAndLevelData[packAux.getPackID()].getLevels();
                    foreach (Level levelAux in levelListAux)
                    {

                    }
                }

                if (listOfFails.Count == 0)
                {
                    debugEvents("ITERACION ---------- " + j + " ---------------- All " + "levels succeded!");
                }
                else
                {
                    foreach (string fail in listOfFails)
                    {
                        debugEvents("ITERACION ---------- " + j + " ---------------- Failed - " + fail);
                    }
                }
            }
        }
        sw.Close();
    }
    public void testImagesForLevels()
    {
    }
    /*SETTING METHODS*/
    public bool settingGetSound() { return setting.getSound(); }
    public string settingGetLanguage() { return setting.getLanguage(); }
    public bool settingGetNotifications() { return setting.getNotification(); }

    public int settingGetPowerUpAction(PowerUp.PowerUpType typeAux)
    {
        return setting.getPowerUpAction(typeAux);
    }
    public int settingGetPowerUpPrice(PowerUp.PowerUpType typeAux)
    {
        return setting.getPowerUpPrice(typeAux);
    }
    public int settingGetInitialAmountOfHardCurrency() { return setting.getInitialAmountOfHardCurrency(); }
    public int settingGetStaticAdsFrequency() { return setting.getStaticAdsFrequency(); }
    public int settingGetMaxVideoAdsHardCurrencyDay() { return setting.getMaxVideoAdsHardCurrencyDay(); }
    public int settingGetMaxVideoAdsPowerUpDay() { return setting.getMaxVideoAdsPowerUpDay(); }
    public int settingGetMaxVideoAdsHiddenWordDay() { return setting.getMaxVideoAdsHiddenWordDay(); }
    public int settingGetMaxVideoAdsContinueDay() { return setting.getMaxVideoAdsContinueDay(); }

    public bool settingGetAdsEnabled() { return setting.getAdsEnabled();  }
    public bool settingGetStaticAdsEnabled() { return setting.getStaticAdsEnabled(); }
    public bool settingGetVideoAdsEnabled() { return setting.getVideoAdsEnabled(); }

    public int settingGetMinSessionsForAds() { return setting.getMinSessionsForAds(); }
    public int settingGetHardCurrencyAmountPerVideo() { return setting.getHardCurrencyAmountPerVideo(); }
    public int settingGetRateUsPopUpGap() { return setting.getRateUsPopUpGap(); }
    public int settingGetRateUsPopUpMinLevels() { return setting.getRateUsPopUpMinLevels(); }
    public int settingGetRateUsPopUpReward() { return setting.getRateUsPopUpReward(); }
    /// <summary>
    /// Toggling sound also counts toward quests.
    /// </summary>
    public void settingChangeSound(bool a)
    {
        setting.setSound(a);
        questOnEnableDisableSound();
    }
    public void settingChangeNotifications(bool a)
    {
        setting.setNotification(a);
    }
    /// <summary>
    /// Changes the language and rebuilds what depends on it, in order. The played-board flag is
    /// cleared, progression is discarded and reloaded from ZPlayerPrefs, and quests are told.
    /// Dictionaries and texts are reloaded before languageChanged fires, so listeners read the new
    /// texts.
    /// </summary>
    public void settingChangeLanguage(string a)
    {
        setting.changeLanguage(a);
        isPlayedBoard = false;
        progression = new Progression();
        loadProgressionFromPlayerPrefs();
        questOnChangeLanguage();
        loadDictionary();
        loadLocalization();

        if (languageChanged != null)
            languageChanged();

        // Re-registering reschedules the local reminders. Their texts come from
        // localeGetTextByKey, so they switch to the new language.
        if (setting.getNotification())
            notificationsRegisterForNotifications();
    }
    public int settingGetFreePowerUpsNumberOfLevels() { return setting.getFreePowerUpsNumberOfLevels(); }
    public int settingGetAdsPowerUpsMinNumberOfSeconds() { return setting.getAdsPowerUpsMinNumberOfSeconds(); }
    public int settingGetAdsPowerUpsProbabilitiesOfAppearing() { return setting.getAdsPowerUpsProbabilitiesOfAppearing(); }
    /// <summary>
    /// The roulette settings come back as raw strings; splitting them is left to the caller.
    /// </summary>
    public string settingGetRouletteDailyRewardMultipliers() { return setting.getRouletteDailyRewardMultipliers(); }
    public string settingGetRouletteDailyRewardRewards() { return setting.getRouletteDailyRewardRewards(); }
    public string settingGetRouletteDailyRewardProbabilities() { return setting.getRouletteDailyRewardProbabilities(); }
    public int settingGetSpecialSaleMinGap() { return setting.getSpecialSaleMinGap(); }
    public int settingGetSpecialPresentMinGap() { return setting.getSpecialPresentMinGap(); }
    public int settingGetSingleItemSaleWelcomeMinGap() { return setting.getSingleItemSaleWelcomeMinGap(); }
    public int settingGetSingleItemSaleWinnerMinGap() { return setting.getSingleItemSaleWinnerMinGap(); }
    public int settingGetSingleItemSaleMaxSessionsWelcomeSale() { return setting.getSingleItemSaleMaxSessionsWelcomeSale(); }
    public string settingGetSingleItemSaleWelcomeConfig() { return setting.getSingleItemSaleWelcomeConfig(); }
    public string settingGetSingleItemSaleWinnerNotPurchaserConfig() { return setting.getSingleItemSaleWinnerNotPurchaserConfig(); }
    public string settingGetSingleItemSaleWinnerPurchaserConfig() { return setting.getSingleItemSaleWinnerPurchaserConfig(); }
    public int settingGetContinuePrice() { return setting.getContinuePrice(); }
    public int settingGetContinueAction() { return setting.getContinueAction(); }
    public int settingGetHiddenWordLetterPrice() { return setting.getHiddenWordLetterPrice(); }
    /*PLAYER METHODS*/
    /*Básicos y generales*/
    public bool playerIsNewPlayer() { return isNewPlayer; }
    /// <summary>
    /// Overwrites both balances with the server's values, but only for a new player; existing
    /// players keep what is saved. No balance event is raised here.
    /// </summary>
    public void playerWriteInitialsBalancesFromServer(int hardCurrencyBalance, int softCurrencyBalance)
    {
        if (!isNewPlayer)
            return;

        player.setHardCurrencyBalance(hardCurrencyBalance);
        player.setSoftCurrencyBalance(softCurrencyBalance);
    }
    public string playerGetPlayerID() { return player.getPlayerID(); }
    public string playerGetGameCenterID() { return player.getGameCenterID(); }

    public int playerGetHardCurrencyBalance() { return player.getHardCurrencyBalance(); }
    /// <summary>
    /// All four balance changes go through these methods, so the matching event fires after the
    /// Player object is updated.
    /// </summary>
    public void playerAddHardCurrencyBalance(int a)
    {
        player.addHardCurrency(a);
        if (hardCurrencyBalanceChanged != null)
            hardCurrencyBalanceChanged();
    }
    public void playerRemoveHardCurrencyBalance(int a)
    {
        player.removeHardCurrency(a);
        if (hardCurrencyBalanceChanged != null)
            hardCurrencyBalanceChanged();
    }

    public int playerGetSoftCurrencyBalance() { return player.getSoftCurrencyBalance(); }
    public void playerAddSoftCurrencyBalance(int a)
    {
        player.addSoftCurrency(a);
        if (softCurrencyBalanceChanged != null)
            softCurrencyBalanceChanged();
    }
    public void playerRemoveSoftCurrencyBalance(int a)
    {
        player.removeSoftCurrency(a);
        if (softCurrencyBalanceChanged != null)
            softCurrencyBalanceChanged();
    }

    public int playerGetNumberOfSession() { return player.getNumberOfSession(); }

    public int playerGetNumberOfBoardsPlayed() { return player.getNumberOfBoardsPlayed(); }
    public int playerGetNumberOfBoardsPlayedToday() { return player.getNumberOfBoardsPlayedToday(); }
    /// <summary>
    /// One call logs a level start and bumps both the total and today's board counts. The total
    /// feeds the ads and rate-us thresholds.
    /// </summary>
    public void playerIncreaseNumberOfBoardsPlayed()
    {
        Answers.LogLevelStart();
        player.incrementNumberOfBoardsPlayed();
        player.incrementNumberOfBoardsPlayedToday();
    }

    public int playerGetSessionsSincePaid() { return player.getSessionSincePaid(); }

    public int playerGetNumberOfPurchases() { return player.getNumberOfPurchases(); }
    public void playerIncreaseNumberOfPurchases() { player.incrementNumberOfPurchases(); }

    public int playerGetNumberPacksUnlocked() { return player.getNumberOfPacksUnlocked(); }
    public void playerIncreaseNumberOfPacksUnlocked() { player.incrementNumberOfPacksUnlocked(); }

    public int playerGetNumberOfPowerUpsUsed() { return player.getNumberOfPowerUpsUsed(); }
    public void playerIncreaseNumberOfPowerUpsUsed() { player.incrementNumberOfPowerUpsUsed(); }

    public int playerGetLevelIdForTutorial() { return levelIDForTutorial; }
    public int playerGetPackIdForTutorial() { return packIDForTutorial; }
    /*Tutorial*/
    public bool playerIsTutorialMainMenuCompleted() { return player.getTutorialMainMenu(); }
    public bool playerIsTutorialMainMenuQuestsCompleted() { return player.getTutorialMainMenuQuests(); }
    public bool playerIsTutorialMainMenuAdsCompleted() { return player.getTutorialMainMenuAds(); }
    public bool playerIsTutorialMainMenuQuickPlayCompleted() { return player.getTutorialMainMenuQuickPlay(); }

    public bool playerIsTutorialBoardArcadeCompleted() { return player.getTutorialBoardArcade(); }
    public bool playerIsTutorialBoardDoubleLettersCompleted() { return player.getTutorialBoardDoubleLetters(); }
    public bool playerIsTutorialBoardHolesCompleted() { return player.getTutorialBoardHoles(); }
    public bool playerIsTutorialBoardGhostCompleted() { return player.getTutorialBoardGhost(); }
    public bool playerIsTutorialBoardHiddenLettersCompleted() { return player.getTutorialBoardHiddenLetters(); }
    public bool playerIsTutorialBoardHiddenWordCompleted() { return player.getTutorialBoardHiddenWord(); }
    /// <summary>
    /// The normal-board tutorial counts as done only when all three of its parts are done.
    /// </summary>
    public bool playerIsTutorialBoardNormalCompleted() { return player.getTutorialBoardNormal1() && player.getTutorialBoardNormal2() && player.getTutorialBoardNormal3(); }
    public bool playerIsTutorialBoardPowerUpsCompleted() { return player.getTutorialBoardPowerUps(); }
    public bool playerIsTutorialBoardRushCompleted() { return player.getTutorialBoardRush(); }
    public bool playerIsTutorialBoardShuffleCompleted() { return player.getTutorialBoardShuffle(); }
    public bool playerIsTutorialBoardStaplersCompleted() { return player.getTutorialBoardStaplers(); }

    public void playerSetTutorialMainMenuCompleted() { player.setTutorialMainMenuCompleted(); }
    public void playerSetTutorialMainMenuQuestsCompleted() { player.setTutorialMainMenuQuestsCompleted();}
    public void playerSetTutorialMainMenuAdsCompleted() { player.setTutorialMainMenuAdsCompleted(); }
    public void playerSetTutorialMainMenuQuickPlayCompleted() { player.setTutorialMainMenuQuickPlay(); }

    public void playerSetTutorialBoardArcadeCompleted() { player.setTutorialBoardArcade(); }
    public void playerSetTutorialBoardDoubleLettersCompleted() { player.setTutorialBoardDoubleLetters(); }
    public void playerSetTutorialBoardHolesCompleted() { player.setTutorialBoardHoles(); }
    public void playerSetTutorialBoardGhostCompleted() { player.setTutorialBoardGhost(); }
    public void playerSetTutorialBoardHiddenLettersCompleted() { player.setTutorialBoardHiddenLetters(); }
    public void playerSetTutorialBoardHiddenWordCompleted() { player.setTutorialBoardHiddenWord(); }
    public void playerSetTutorialBoardNormal1Completed() { player.setTutorialBoardNormal1(); }
    public void playerSetTutorialBoardNormal2Completed() { player.setTutorialBoardNormal2(); }
    public void playerSetTutorialBoardNormal3Completed() { player.setTutorialBoardNormal3(); }
    public void playerSetTutorialBoardPowerUpsCompleted() { player.setTutorialBoardPowerUps(); }
    public void playerSetTutorialBoardRushCompleted() { player.setTutorialBoardRush(); }
    public void playerSetTutorialBoardShuffleCompleted() { player.setTutorialBoardShuffle(); }
    public void playerSetTutorialBoardStaplersCompleted() { player.setTutorialBoardStaplers(); }

    /// <summary>
    /// True when the current level is the tutorial level. Since levelGetCurrentLevelID turns 0 into
    /// the tutorial ID, an unset level also counts.
    /// </summary>
    public bool playerIsEndLevelTutorial()
    {
        if (levelIDForTutorial == levelGetCurrentLevelID())
            return true;
        return false;
    }
    /*Ads*/
    public bool playerIsStaticAdsEnabled() { return player.getStaticAds(); }
    public bool playerIsVideoAdsEnabled() { return player.getVideoAds(); }

    public void playerPurchaseDisableStaticAds() { player.setAvoidStaticAds(); }
    public void playerPurchaseDisableVideoAds() { player.setAvoidVideoAds(); }

    public int playerGetNumberOfStaticAdsWatched() { return player.getNumberOfStaticAdsWatched(); }
    public void playerIncrementStaticAdsWatched() { player.incrementStaticAdsWatched(1); }

    public int playerGetNumberOfStaticAdsClicked() { return player.getNumberOfStaticAdsClicked(); }
    public void playerIncrementStaticAdsClicked() { player.incrementStaticAdsClicked(1); }

    public int playerGetNumberOfVideoAdsWatched() { return player.getNumberOfVideoAdsWatched(); }
    public int playerGetNumberOfVideoAdsForPowerUpsShownToday() { return player.getVideoAdsPowerUpShownToday(); }
    public int playerGetNumberOfVideoAdsForHiddenWordShownToday() { return player.getVideoAdsHiddenWordShownToday(); }
    public int playerGetNumberOfVideoAdsForContinueShownToday() { return player.getVideoAdsContinueShownToday(); }
    public void playerIncrementVideoAdsWatched() { player.incrementVideoAdsWatched(1); }

    public int playerGetNumberOfVideoAdsClicked() { return player.getNumberOfVideoAdsClicked(); }
    public void playerIncrementVideoAdsClicked() { player.incrementVideoAdsClicked(1); }

    public void playerIncrementVideoAdsHardCurrencyShownToday() { player.incrementVideoAdsHardCurrencyShownToday(1); }
    public void playerIncrementVideoAdsPowerUpShownToday() { player.incrementVideoAdsPowerUpShownToday(1); }
    public void playerIncrementVideoAdsHiddenWordShownToday() { player.incrementVideoAdsHiddenWordShownToday(1); }
    public void playerIncrementVideoAdsContinueShownToday() { player.incrementVideoAdsContinueShownToday(1); }
    /*Roulette diaria*/
    public bool playerIsRouletteDailyReady() { return (System.DateTime.Today - player.getRouletteDailyLastDay()).Days >= 1; }
    public int playerGetRouletteDailyDay() { return player.getRouletteDailyDay(); }
    public void playerSetRouletteDailyDay(int a) { player.setRouletteDailyDay(a); }
    public System.DateTime playerGetRouletteDailyLastDay() { return player.getRouletteDailyLastDay(); }
    public void playerSetRouletteDailyLastDay(System.DateTime a) { player.setRouletteDailyLastDay(a); }
    /*Rate us*/
    public bool playerReadyToPresentRateUsPopUp()
    {
        // The pop-up is due only when all of these hold: it was never completed, the player has
        // played at least the configured number of boards, and a next time is set and has passed
        // in UTC. A next time that is still unset keeps it from showing.
        if (playerGetRateUsPopUpCompleted() == false && player.getNumberOfBoardsPlayed() >= setting.getRateUsPopUpMinLevels())
        {
            System.DateTime? playerNextTimeForRateUsPopUp = player.getNextTimeForRateUsPopUp();
            if (playerNextTimeForRateUsPopUp != null && playerNextTimeForRateUsPopUp.Value <= System.DateTime.UtcNow)
                return true;
        }
        return false;
    }
    public void playerSetRateUsPopUpCompleted(bool a) { player.setRateUsPopUpCompleted(a); }
    public bool playerGetRateUsPopUpCompleted() { return player.getRateUsPopUpCompleted(); }
    /*Notifications*/
    public System.DateTime playerGetLastConnectionTime() { return player.getLastConnectionDate(); }
    public void playerSetNextTimeForRateUsPopUp(System.DateTime a) { player.setNextTimeForRateUsPopUp(a); }
    /*Store*/
    public System.DateTime playerGetNextTimeForSpecialSale() { return player.getNextTimeForSpecialSale(); }
    public void playerSetNextTimeForSpecialSale(System.DateTime a) { player.setNextTimeForSpecialSale(a); }
    public System.DateTime playerGetNextTimeForSpecialPowerUpsSale() { return player.getNextTimeForSpecialPowerUpsSale(); }
    public void playerSetNextTimeForSpecialPowerUpsSale(System.DateTime a) { player.setNextTimeForSpecialPowerUpsSale(a); }
    public System.DateTime playerGetNextTimeForSpecialPresent() { return player.getNextTimeForSpecialPresent(); }
    public void playerSetNextTimeForSpecialPresent(System.DateTime a) { player.setNextTimeForSpecialPresent(a); }
    public System.DateTime playerGetNextTimeForSingleItemSale() { return player.getNextTimeForSingleItemSale(); }
    public void playerSetNextTimeForSingleItemSale(System.DateTime a) { player.setNextTimeForSingleItemSale(a); }
    public bool playerGetSingleItemShown() { return player.getSingleItemSaleShown(); }
    public void playerSetSingleItemShown(bool a) { player.setSingleItemSaleShown(a); }
    /*PACK METHODS*/
    private void packDeletePlayerPrefs()
    {
        // Deletes each pack entry named in the saved list, then the list key itself.
        string[] packArray = ZPlayerPrefs.GetString("packList").Split(';');
        foreach (string packElement in packArray)
        {
            if (packElement == string.Empty)
                break;

            if (ZPlayerPrefs.HasKey("pack_" + packElement))
            {
                ZPlayerPrefs.DeleteKey("pack_" + packElement);
            }
        }
        ZPlayerPrefs.DeleteKey("packList");
    }
    public List<Pack> packGetPacks()
    {
        // Returns a new list on every call, so callers may sort it without disturbing the
        // dictionary. The Pack objects inside are the ones held in packAndLevelData.
        List<Pack> packList = new List<Pack>();
        foreach (Pack pack in packAndLevelData.Values)
        {
            packList.Add(pack);
        }

        return packList;
    }
    public bool packIsPackUnlocked(int packID)
    {
        // The tutorial pack counts as unlocked whatever progression says.
        if (packID == packIDForTutorial)
            return true;

        return progression.isPackUnlocked(packID);
    }
    public string packGetPackShapeID(int packID)
    {
        // For unknown pack IDs, this and the next lookups return an empty shape ID, 0, an empty
        // list or null rather than throwing.
        if (packAndLevelData.ContainsKey(packID))
            return packAndLevelData[packID].getShapeID();
        return string.Empty;
    }
    public int packGetPackPrice(int packID)
    {
        if (packAndLevelData.ContainsKey(packID))
            return packAndLevelData[packID].getPrice();
        return 0;
    }
    public List<Level> packGetLevelsOfPack(int packID)
    {
        if (packAndLevelData.ContainsKey(packID))
            return packAndLevelData[packID].getLevels();

        return new List<Level>();
    }
    public string packGetPackImageCategories(int packID)
    {
        if (packAndLevelData.ContainsKey(packID))
            return packAndLevelData[packID].getImageCategories();

        return null;
    }
    /*SHAPES*/
    public bool packCheckIfShapeUnlocked(int levelID)
    {
        // Decides whether finishing levelID unlocks its pack's shape, and records the unlock if
        // so. It returns false when the pack is unknown or the shape is already unlocked, so each
        // shape is granted once.
        if (!packAndLevelData.ContainsKey(levelID / 1000))
        {
            return false;
        }
        if (progression.isShapeUnlocked(packAndLevelData[levelID / 1000].getShapeID()))
        {
            return false;
        }

        // Only the last level by position can unlock the shape. For pack 2 with levels 2001 to
        // 2003 at positions 1 to 3, only 2003 gets past this check.
        List<Level> levelListOfPack = packAndLevelData[levelID / 1000].getLevels();
        levelListOfPack.Sort(delegate (Level x, Level y)
        {
            return (x.getPosition().CompareTo(y.getPosition()));
        });
        if (levelID != levelListOfPack[levelListOfPack.Count - 1].getLevelID())
        {
            return false;
        }

        // Every other level in the pack must already be completed; the level passed in is skipped
        // because its own result is the one being judged. Finishing 2003 with 2001 and 2002 done
        // unlocks the shape; with 2002 missing it does not.
        bool unlockFigure = true;
        foreach (Level levelAux in packGetLevelsOfPack(levelID / 1000))
        {
            if (levelID == levelAux.getLevelID())
                continue;

            if (progression.isLevelCompleted(levelAux.getLevelID()) == false)
            {
                unlockFigure = false;
                break;
            }
        }
        if (unlockFigure == true)
        {
            // On unlock the shape is logged, saved to progression and counted for quests before
            // returning true.
            submitGoogleAnalytics(true, "Player", "Shape Unlocked", packAndLevelData[levelID / 1000].getShapeID(), 1);
            progression.addShapeToProgression(packAndLevelData[levelID / 1000].getShapeID());
            questOnShapeUnlocked();
            return true;
        }
        return false;
    }
    public bool packIsShapeUnlocked(int packID)
    {
        return progression.isShapeUnlocked(packAndLevelData[packID].getShapeID());
    }
    public int packGetHardCurrencyRewards(int packID)
    {
        if (packAndLevelData.ContainsKey(packID))
            return packAndLevelData[packID].getHardCurrencyRewardForCompletion();
        return 0;
    }
    public List<string> packGetListOfWordsUsedInPack(int packID)
    {
        // Words used in a pack are stored under a key built from the two-digit pack ID; pack 3
        // gives pack_03_usedWords. The saved string ends with ';', so the list read back carries
        // one empty element at its end.
        if (ZPlayerPrefs.HasKey("pack_" + packID.ToString("00") + "_usedWords"))
        {
            return new List<string>(ZPlayerPrefs.GetString("pack_" + packID.ToString("00") + "_usedWords").Split(';'));
        }
        else
        {
            return new List<string>();
        }
    }
    public void packAddToListOfWordsUsedInPack(int packID, List<string> wordsUsedInALevel)
    {
        List<string> wordsUsedInPack;
        string stringConcatToSave = string.Empty;

        if (ZPlayerPrefs.HasKey("pack_" + packID.ToString("00") + "_usedWords"))
        {
            stringConcatToSave = ZPlayerPrefs.GetString("pack_" + packID.ToString("00") + "_usedWords");
            wordsUsedInPack = new List<string>(stringConcatToSave.Split(';'));
        }
        else
        {
            wordsUsedInPack = new List<string>();
        }

        // Only words not yet stored and not empty are appended, each followed by ';'. A stored
        // "cat;" with input cat, dog and an empty string becomes "cat;dog;".
        foreach (string wordUsedInALevel in wordsUsedInALevel)
        {
            if (!wordsUsedInPack.Contains(wordUsedInALevel) && wordUsedInALevel != string.Empty)
            {
                wordsUsedInPack.Add(wordUsedInALevel);
                stringConcatToSave += wordUsedInALevel + ";";
            }
        }

        ZPlayerPrefs.SetString("pack_" + packID.ToString("00") + "_usedWords", stringConcatToSave);
    }
    /*LEVEL METHODS*/
    private void levelDeletePlayerPrefs()
    {
        // Deletes each level entry named in levelList, then the list key.
        string[] levelArray = ZPlayerPrefs.GetString("levelList").Split(';');
        foreach (string levelElement in levelArray)
        {
            if (levelElement == string.Empty)
                break;

            if (ZPlayerPrefs.HasKey("level_" + levelElement))
            {
                ZPlayerPrefs.DeleteKey("level_" + levelElement);
            }
        }
        ZPlayerPrefs.DeleteKey("levelList");
    }
    /*Play a board controller*/
    public bool levelGetPlayedBoard() { return isPlayedBoard; }
    public void levelSetPlayedBoard(bool a) { isPlayedBoard = a; }
    /*If generation fails*/
    public int levelGetTriesToGenerateLevel() { return triesToGenerateLevel; }
    public void levelAddTriesToGenerateLevel(int a)
    {
        // Tries add up across calls. The call that brings the total to MAX_LEVELS_GENERATION_TRIES
        // or more, such as 499 plus 1, resets the counter and replaces the current level.
        triesToGenerateLevel += a;
        if (triesToGenerateLevel >= MAX_LEVELS_GENERATION_TRIES)
        {
            levelResetTriesToGenerateLevel();
            levelOverwriteLevelBecauseTooManyTries();
        }
    }
    public void levelResetTriesToGenerateLevel() { triesToGenerateLevel = 0; }
    private void levelOverwriteLevelBecauseTooManyTries()
    {
        // The replacement copies level 1001 and takes over the failed level's ID and position, so
        // it sits where the failed level was. For current level 4005, the copy is saved as 4005
        // and swapped into pack 4.
        Level failedLevel = packAndLevelData[currentLevel / 1000].getLevel(currentLevel);
        Level easyLevel = packAndLevelData[int.Parse(LEVEL_ID_AFTER_GENERATION_TRIES) / 1000].getLevel(int.Parse(LEVEL_ID_AFTER_GENERATION_TRIES));
        Level newLevel = new Level(easyLevel);
        newLevel.setLevelID(currentLevel);
        newLevel.setPosition(failedLevel.getPosition());

        newLevel.saveLevelToPlayerPrefs();//Hay datos que se calculan en el propio objeto level como los shapeCategories y el word vertical y horizontal y por eso se actualiza con una función específica

        packAndLevelData[currentLevel / 1000].replaceLevel(newLevel);

        submitGoogleAnalytics(false, "error", "GameManager", "levelOverwriteLevelBecauseTooManyTries at " + currentLevel.ToString("00000"), 1);
    }
    /*Get level information*/
    public int levelGetCurrentLevelID()
    {
        // An unset current level of 0 is read as the tutorial level, and that value is kept.
        if (currentLevel == 0)
            currentLevel = levelIDForTutorial;

        return currentLevel;
    }
    public void levelSetCurrentLevelID(int levelID)
    {
        // Only an ID that exists in its pack is accepted. Anything else, such as a level of a pack
        // that was not loaded, selects the tutorial level 1000.
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    currentLevel = levelID;
                    return;
                }
            }
        }
        currentLevel = levelIDForTutorial;
        return;
    }
    public Level levelGetCurrentLevelInformation()
    {
        // Linear search in the current level's pack. A miss is reported to Crashlytics and null is
        // returned, so callers must handle null.
        if (packAndLevelData.ContainsKey(currentLevel / 1000))
        {
            foreach (Level levelAux in packAndLevelData[currentLevel / 1000].getLevels())
            {
                if (levelAux.getLevelID() == currentLevel)
                {
                    return levelAux;
                }
            }
        }
        Crashlytics.RecordCustomException("GameManager", "errorInLevelGetCurrentLevelInformation", "errorInLevelGetCurrentLevelInformation");
        return null;
    }
    public Level levelGetLevelInformationByLevelID(int levelID)
    {
        // Same search and null result for any given level ID.
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux;
                }
            }
        }
        Crashlytics.RecordCustomException("GameManager", "errorInLevelGetLevelInformationByLevelID", "errorInlevelGetLevelInformationByLevelID");
        return null;
    }
    public Level.LevelType levelGetLevelType(int levelID)
    {
        // This getter and those below share one lookup: find the pack by level ID / 1000, then
        // scan its levels for the exact ID. When either is missing they return a default: normal
        // type here, and elsewhere an empty string, 0, or -1 for position.
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTypeBoard();
                }
            }
        }
        return Level.LevelType.normal;
    }
    public string levelGetLevelDirections(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getDirections();
                }
            }
        }
        return string.Empty;
    }
    public int levelGetAmountWords(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getNumberOfWordsToFind();
                }
            }
        }
        return 0;
    }
    public int levelGetAmountHiddenWords(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getNumberOfHiddenWordsToFind();
                }
            }
        }
        return 0;
    }
    public int levelGetTotalAmountWords(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTotalNumberOfWordsToFind();
                }
            }
        }
        return 0;
    }
    public int levelGetLevelSizeVertical(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getPX();
                }
            }
        }
        return 0;
    }
    public int levelGetLevelSizeHorizontal(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getPY();
                }
            }
        }
        return 0;
    }
    public int levelGetLevelPosition(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getPosition();
                }
            }
        }
        return -1;
    }
    public int levelGetTimeLimit(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTimeLimit();
                }
            }
        }
        return 0;
    }
    public int levelGetTimeForRush(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTimeForRush();
                }
            }
        }
        return 0;
    }
    public int levelGetTimeForGhost(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTimeForGhost();
                }
            }
        }
        return 0;
    }
    public int levelGetTimeForArcade(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getTimeForArcade();
                }
            }
        }
        return 0;
    }
    public int levelGetRatioHiddenLetters(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getRatioOfHiddenLetters();
                }
            }
        }
        return 0;
    }
    public int levelGetRatioOfCrossingWords(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getRatioOfCrossingWords();
                }
            }
        }
        return 0;
    }
    public int levelGetRatioOfShapes(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getRatioOfShapes();
                }
            }
        }
        return 0;
    }
    public string levelGetConfigOfJumpingStaplers(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getConfigOfJumpingStaplers();
                }
            }
        }
        return string.Empty;
    }
    public string levelGetConfigOfDoubleLetters(int levelID)
    {
        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
            {
                if (levelAux.getLevelID() == levelID)
                {
                    return levelAux.getConfigOfDoubleLetters();
                }
            }
        }
        return string.Empty;
    }
    /*Level of level*/
    public int levelGetNextLevel(int levelID)
    {
        // Returns the ID that follows levelID in its pack by position, or -1 when the pack is
        // unknown, the level is absent, or it is the last one. With positions 1, 2, 3 for 2001,
        // 2002, 2003, asking for 2002 gives 2003 and asking for 2003 gives -1.
        if (!packAndLevelData.ContainsKey(levelID / 1000))
            return -1;

        List<Level> levelListOfPack = packAndLevelData[levelID / 1000].getLevels();

        //Ordenar la lista de niveles
        levelListOfPack.Sort(delegate (Level l1, Level l2)
        {
            return (l1.getPosition().CompareTo(l2.getPosition()));
        });

        bool getNextLevel = false;
        foreach (Level levelAux in levelListOfPack)
        {
            if (getNextLevel == true)
            {
                return levelAux.getLevelID();
            }

            if (levelAux.getLevelID() == levelID)
            {
                getNextLevel = true;
            }
        }

        return -1;
    }
    /*Desbloquear un nivel*/
    public int levelGetNextLevelOpeningPack(int levelID)
    {
        // Counts the completed levels in the pack. While some remain and levelID is not the last
        // by position, the answer is the furthest level the player may reach. Otherwise the first
        // level of the pack that follows by position is returned, or -1 after the last pack.
        if (!packAndLevelData.ContainsKey(levelID / 1000))
            return -1;

        int numberOfLevelsCompleted = 0;
        foreach (Level levelAux in packAndLevelData[levelID / 1000].getLevels())
        {
            if (progression.isLevelCompleted(levelAux.getLevelID()))
            {
                numberOfLevelsCompleted++;
            }
        }

        if (numberOfLevelsCompleted < packAndLevelData[levelID / 1000].getLevels().Count)
        {
            List<Level> levelListOfPack = packAndLevelData[levelID / 1000].getLevels();

            //Ordenar la lista de niveles
            levelListOfPack.Sort(delegate (Level x, Level y)
            {
                return (x.getPosition().CompareTo(y.getPosition()));
            });

            if (levelID != levelListOfPack[levelListOfPack.Count - 1].getLevelID())
                return levelGetMaximumAvailableLevel();
        }

        // Example: pack 2 is fully completed and the packs are ordered 1, 2, 3 by position. The
        // loop passes pack 2, flags it, and returns the lowest-position level of pack 3.
        List<Pack> packListAux = packGetPacks();

        //Ordenar la lista de packs
        packListAux.Sort(delegate (Pack x, Pack y)
        {
            return (x.getPosition().CompareTo(y.getPosition()));
        });

        bool getNextPackLevel = false;
        foreach (Pack packAux in packListAux)
        {
            if (getNextPackLevel == true)
            {
                List<Level> levelListOfPack = packAux.getLevels();

                //Ordenar la lista de niveles
                levelListOfPack.Sort(delegate (Level l1, Level l2)
                {
                    return (l1.getPosition().CompareTo(l2.getPosition()));
                });

                return levelListOfPack[0].getLevelID();
            }

            if (packAux.getPackID() == levelID / 1000)
            {
                getNextPackLevel = true;
            }
        }

        return -1;
    }
    /*Nivel máximo al que teoricamente puede jugar el jugador*/
    public int levelGetMaximumAvailableLevel()
    {
        if (progression.getNumberOfLevels() <= 0)//Si el jugador no ha llegado a completar un nivel, se le muestra el del tutorial
            return levelIDForTutorial;

        // Picks the unlocked pack that comes last by position; the tutorial pack always counts as
        // unlocked.
        List<Pack> packListAux = packGetPacks();

        //Ordenar la lista de packs
        packListAux.Sort(delegate (Pack x, Pack y)
        {
            return (x.getPosition().CompareTo(y.getPosition()));
        });

        int lastUnlockedPackID = 0;
        foreach (Pack packAux in packListAux)
        {
            if (!packIsPackUnlocked(packAux.getPackID()))
                continue;

            lastUnlockedPackID = packAux.getPackID();
        }

        List<Level> levelListOfPack = packAndLevelData[lastUnlockedPackID].getLevels();

        //Ordenar la lista de niveles
        levelListOfPack.Sort(delegate (Level x, Level y)
        {
            return (x.getPosition().CompareTo(y.getPosition()));
        });

        // Returns the first uncompleted level of that pack in position order. If all are
        // completed, the next pack's first level comes from levelGetNextLevelOpeningPack. That
        // call does not come back here, because the pack is then fully completed.
        int lastCompletedLevelID = -1;
        foreach (Level levelAux in levelListOfPack)
        {
            if (levelAux == null)
                continue;
            if (!progressionIsLevelCompleted(levelAux.getLevelID()))
            {
                return levelAux.getLevelID();
            }
            else
            {
                lastCompletedLevelID = levelAux.getLevelID();
            }
        }

        return levelGetNextLevelOpeningPack(lastCompletedLevelID);
    }
    /*Other Utility*/
    public List<string> levelGetWordsForALevelFromDictionary(int levelID)
    {
        List<string> tempWordDictionaryList = new List<string>();

        if (packAndLevelData.ContainsKey(levelID / 1000))
        {
            // An unknown level or pack is logged, reported to Crashlytics, and gives an empty
            // list.
            Level levelAux = packAndLevelData[levelID / 1000].getLevel(levelID);
            if (levelAux == null)
            {
                debugEvents("Game Manager: Error in levelGetImagesForALevelFromDictionary");
                Crashlytics.RecordCustomException("level", "readErrorInGetImagesForALevelFromDictionary", "noLevelInPacks");
                return tempWordDictionaryList;
            }

            // Words are limited to the larger board side, so a level with getPX 5 and getPY 7
            // allows length 7. Words are then collected for each non-empty category in the pack's
            // ';' list.
            int maxLength;
            if (levelAux.getPX() >= levelAux.getPY())
                maxLength = levelAux.getPX();
            else
                maxLength = levelAux.getPY();

            string[] tempCategories = packAndLevelData[levelID / 1000].getImageCategories().Split(';');
            foreach (string category in tempCategories)
            {
                if (category != string.Empty)
                    tempWordDictionaryList.AddRange(dictionaries.getWordsListByCategoryMaxLength(category, maxLength));
            }
        }
        else
        {
            debugEvents("Game Manager: Error in levelGetImagesForALevelFromDictionary");
            Crashlytics.RecordCustomException("level", "readErrorInGetImagesForALevelFromDictionary", "noPackInDictionary");
        }

        return tempWordDictionaryList;
    }
    public string levelGetAlphabetForLevel(int levelID)
    {
        // The level ID is not used; the alphabet is the one in the current language's texts.
        return inGameText.getAlphabet();
    }

    public int levelGetHiddenWordFreeHintNumberForLevel(int levelID)
    {
        // The pack's two-digit ID is looked up in the free-hint pack list, and its index picks the
        // count from the config list. With list "02;05", config "1;3" and level 5012, pack "05" is
        // at index 1 and gives 3. A pack that is not listed, or a missing config entry, gives 0.
        int iter = 0;
        foreach (string packAux in setting.getHiddenWordFreeHintsPackList().Split(';'))
        {
            if (packAux == (levelID / 1000).ToString("00"))
            {
                string[] configAux = setting.getHiddenWordFreeHintsPackConfig().Split(';');
                if (configAux.Length > iter)
                    return int.Parse(configAux[iter]);
                return 0;
            }
            iter++;
        }
        return 0;
    }
    /*STORE METHODS*/
    private void storeDeletePlayerPrefs()
    {
        // Deletes each item entry named in storeList, then the list key.
        string[] storeArray = ZPlayerPrefs.GetString("storeList").Split(';');
        foreach (string storeElement in storeArray)
        {
            if (storeElement == string.Empty)
                break;

            if (ZPlayerPrefs.HasKey("store_" + storeElement))
            {
                ZPlayerPrefs.DeleteKey("store_" + storeElement);
            }
        }
        ZPlayerPrefs.DeleteKey("storeList");
    }
    public bool storeIsStoreReady() { return store.IsInitialized(); }
    public List<StoreItem> storeGetActiveStoreItemsList() { return store.getActiveStoreItems(); }
    public void storeSetStoreOffers()
    {
    }
    public string storeGetPriceBySku(string itemSku)
    {
        return store.getPriceBySku(itemSku);
    }
    public int storeGetHardCurrencyBySku(string itemSku)
    {
        return store.getHardCurrencyBySku(itemSku);
    }
    public DateTime storeGetOfferExridityDate() { return store.getOfferExpirityDate(); }
    public bool storeIsOffersRunning() { return store.isOfferRunning(); }
    public bool storeIsTimedOfferRunning() { return store.isTimedOfferRunning(); }
    public void storeSetDefaultStore() { store.setDefaultStore(); }
    public void storeResetStore() { store.resetStore(); }
    public bool storeIsPowerUpOfferRunning() { return store.isPowerUpOfferRunning(); }
    public DateTime storeGetPowerUpOfferExridityDate() { return store.getPowerUpOfferExpirityDate(); }
    public string storeGetPowerUpStore() { return store.getPowerUpStore(); }
    public bool storeIsSingleItemOfferRunning() { return store.isSingleItemOfferRunning(); }
    public StoreItem storeGetSingleItemStoreItem() { return store.getSingleItemStoreItem(); }
    public DateTime storeGetSingleItemOfferExridityDate() { return store.getSingleItemOfferExpirityDate(); }
    public string storeGetSingleItemStore() { return store.getSingleItemStore(); }
    /*TRANSACTION METHODS*/
    public void transactionPerformStoreItemPurchase(string packID)
    {
        store.buyStoreItem(packID);
    }
    /// <summary>
    /// Handles a finished store purchase. On failure it returns false and changes nothing. On
    /// success it updates counts and analytics, then either credits hard currency for a consumable
    /// or turns off both ad kinds for anything else, returning true either way.
    /// </summary>
    public bool transactionShopPackPurchaseProcessed(bool result, string packID)
    {
        int itemAmount = 0;
        bool itemIsAPack = false;
        if (result)
        {
            // The first-purchase funnel is checked before the count is incremented, so it fires
            // only while the count is still 0.
            if (player.getNumberOfPurchases() == 0)
            {
                submitGoogleAnalytics(true, "First User Funnel", "InApp", packID, 1);
            }
            player.incrementNumberOfPurchases();

            submitGoogleAnalytics(false, "InApp", "Purchase number " + player.getNumberOfPurchases().ToString(), packID, 1);
            submitGoogleAnalytics(false, "InApp", "Session " + player.getNumberOfSession().ToString(), packID, 1);
            submitGoogleAnalytics(false, "InApp", "Boards played " + player.getNumberOfBoardsPlayed().ToString(), packID, 1);

            questOnPurchasedSomething();

            // The running single-item offer is added so its SKU can match too. Matching is by
            // substring of the SKU, and when several consumables match, the last one in the list
            // sets the amount.
            List<StoreItem> itemsList = storeGetActiveStoreItemsList();
            if (storeIsSingleItemOfferRunning())
                itemsList.Add(storeGetSingleItemStoreItem());

            foreach (StoreItem item in itemsList)
            {
                if (item.getStoreSku().Contains(packID))
                {
                    if (item.getType() == "consumable")
                    {
                        itemIsAPack = true;
                        itemAmount = item.getHardCurrency();
                    }
                }
            }

            // When no consumable matched, each ad kind still on for the player is turned off. The
            // hard-currency event fires even though no balance changed.
            if (!itemIsAPack)
            {
                if (player.getStaticAds())
                    player.setAvoidStaticAds();
                if (player.getVideoAds())
                    player.setAvoidVideoAds();

                if (hardCurrencyBalanceChanged != null)
                    hardCurrencyBalanceChanged();
                return true;
            }
            else
            {
                // Crediting through playerAddHardCurrencyBalance raises the balance event before
                // the earn is logged.
                playerAddHardCurrencyBalance(itemAmount);

                submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "shopPurchase", itemAmount);
                submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "shopPurchase", itemAmount);
                return true;
            }
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Buys a pack with soft currency. When the balance is short, the pack just before it by
    /// position is checked: if that pack's last level is completed, the balance is topped up to
    /// exactly the price; otherwise the purchase fails. Example: a price of 500 and a balance of
    /// 420 with the previous pack finished adds 80, then 500 is taken, leaving 0.
    /// </summary>
    public bool transactionPerformPackPurchase(int packID)
    {
        if (player.getSoftCurrencyBalance() < packGetPackPrice(packID))
        {
            //PATCH PARA EL CASO EN EL QUE EL JUGADOR HAYA DSBLOQUEADO UN PACK, PERO NO HAYA TERMINADO AL 100% EL PACK ANTERIOR
            List<Pack> packList = instance.packGetPacks();
            packList.Sort(delegate (Pack x, Pack y)
            {
                return (x.getPosition().CompareTo(y.getPosition()));
            });
            int auxPackID = -1;
            foreach (Pack pack in packList)
            {
                if (pack.getPackID() == packID)
                    break;

                auxPackID = pack.getPackID();
            }

            List<Level> levelListOfAuxPack = packAndLevelData[auxPackID].getLevels();
            levelListOfAuxPack.Sort(delegate (Level x, Level y)
            {
                return (x.getPosition().CompareTo(y.getPosition()));
            });

            if (progression.isLevelCompleted(levelListOfAuxPack[levelListOfAuxPack.Count - 1].getLevelID()))
            {
                submitGoogleAnalytics(false, "Pack", packID.ToString(), "Added at " + packID.ToString(), packAndLevelData[packID].getPrice() - playerGetSoftCurrencyBalance());
                playerAddSoftCurrencyBalance(packAndLevelData[packID].getPrice() - playerGetSoftCurrencyBalance());
            }
            else
            {
                submitGoogleAnalytics(false, "Pack", packID.ToString(), "Fail", packGetPackPrice(packID));
                return false;
            }
        }

        // An unknown pack ID fails here, after the shortfall check. On success the currency is
        // removed, then the counters, progression, analytics and quests are updated in turn.
        if (!packAndLevelData.ContainsKey(packID))
        {
            return false;
        }

        else
        {
            playerRemoveSoftCurrencyBalance(packAndLevelData[packID].getPrice());
            instance.submitFirebaseVirtualCurrencyEvent(false, "softCurrency", "packPurchase", packAndLevelData[packID].getPrice());
            instance.submitUnityAnalyticsVirtualCurrencyEvent(false, "softCurrency", "packPurchase", packAndLevelData[packID].getPrice());
            player.incrementNumberOfPacksUnlocked();
            progression.addPackToProgression(packID);
            submitGoogleAnalytics(false, "Pack", packID.ToString(), "Success", packGetPackPrice(packID));
            // The first-pack funnel event fires when progression holds exactly two packs after
            // this one is added.
            if (progression.getNumberOfPacks() == 2)
            {
                submitGoogleAnalytics(true, "First User Funnel", "Bought a pack", packID.ToString(), 1);
            }

            // The Facebook spend event reports the pack price as its value, with the pack ID as
            // the content.
            Dictionary<string, object> eventParameters = new Dictionary<string, object>();
            eventParameters["fb_content_id"] = packID;
            eventParameters["fb_currency"] = "worchys";
            FB.LogAppEvent("fb_mobile_spent_credits", packGetPackPrice(packID), eventParameters);

            questOnPackUnlocked();

            return true;
        }
    }
    public void transactionPerformPowerUpPurchase(PowerUp.PowerUpType type, int value)
    {
        // Logs the spend, counts one power-up, removes the price from hard currency along with its
        // balance event, and reports the purchase to analytics and quests.
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = "PowerUp-" + type.ToString();
        eventParameters["fb_currency"] = "coins";
        FB.LogAppEvent("fb_mobile_spent_credits", value, eventParameters);

        player.incrementNumberOfPowerUpsUsed();
        playerRemoveHardCurrencyBalance(value);

        instance.submitGoogleAnalytics(false, "hardCurrency", "powerUp", value.ToString(), value);
        instance.submitFirebaseVirtualCurrencyEvent(false, "hardCurrency", "powerUp", value);
        instance.submitUnityAnalyticsVirtualCurrencyEvent(false, "hardCurrency", "powerUp", value);
        questOnPowerUpUsed(type);
    }
    public void transactionPerformLetterHiddenWordPurchase(int value)
    {
        // A revealed hidden-word letter counts as a power-up in the player counters but is not
        // passed to the quest controller.
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = "HiddenWordetter";
        eventParameters["fb_currency"] = "coins";
        FB.LogAppEvent("fb_mobile_spent_credits", value, eventParameters);

        player.incrementNumberOfPowerUpsUsed();
        playerRemoveHardCurrencyBalance(value);

        instance.submitGoogleAnalytics(false, "hardCurrency", "hiddenWord", value.ToString(), value);
        instance.submitFirebaseVirtualCurrencyEvent(false, "hardCurrency", "hiddenWord", value);
        instance.submitUnityAnalyticsVirtualCurrencyEvent(false, "hardCurrency", "hiddenWord", value);
    }
    public void transactionPerformContinuePurchase(int value)
    {
        // A continue is charged and logged but not counted as a power-up.
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = "continue";
        eventParameters["fb_currency"] = "coins";
        FB.LogAppEvent("fb_mobile_spent_credits", value, eventParameters);

        instance.submitGoogleAnalytics(false, "hardCurrency", "continue", value.ToString(), value);
        instance.submitFirebaseVirtualCurrencyEvent(false, "hardCurrency", "continue", value);
        instance.submitUnityAnalyticsVirtualCurrencyEvent(false, "hardCurrency", "continue", value);
        playerRemoveHardCurrencyBalance(value);
    }
    /*PROGRESSION METHODS*/
    public void progressionAddLevelResult(int levelID, int timeSpent, bool levelCompleted)
    {
        // The award is asked for before addLevelToProgression stores this play, so progression
        // compares against its state before this result; swapping the two calls would change the
        // amount. Only positive awards are paid and logged.
        int softCurrencyAwarded = progression.compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(levelID, levelCompleted);
        if (softCurrencyAwarded > 0)
        {
            playerAddSoftCurrencyBalance(softCurrencyAwarded);
            instance.submitFirebaseVirtualCurrencyEvent(true, "softCurrency", "levelComplete", softCurrencyAwarded);
            instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "softCurrency", "levelComplete", softCurrencyAwarded);
        }
        progression.addLevelToProgression(levelID, timeSpent, levelCompleted);
    }
    public int progressionCompareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(int levelID, bool levelCompleted) { return progression.compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(levelID, levelCompleted); }
    public float progressionGetFillAmountPerPack(int packID)
    {
        // Fraction of the pack's shape filled: shape status divided by the pack's level count, so
        // 3 of 12 gives 0.25. Pack 0 always gives 0.
        if (packID == 0)
            return 0f;
        return (float)progression.getShapeStatusPerPack(packID.ToString("00")) / packGetLevelsOfPack(packID).Count;
    }
    public int progressionGetLevelBestTime(int levelID) { return progression.getBestTimeOfLevel(levelID); }
    public int progressionGetNumberOfShapes() { return progression.getNumberOfShapes(); }
    public bool progressionIsLevelCompleted(int levelID) { return progression.isLevelCompleted(levelID); }
    public int progressionGetTotalNumberOfSoftCurrencyAwarded() { return 0; }
    public int progressionGetTotalNumberOfSoftCurrencySpent() { return 0; }
    public int progressionGetTotalNumberOfPacksUnlocked() { return progression.getNumberOfPacks(); }
    /*Quest*/
    public void progressionAddQuestToProgression(int questID, int progress, bool progressCompleted, bool rewardClaimed) { progression.addQuestToProgression(questID, progress, progressCompleted, rewardClaimed); }
    public int progressionGetProgressOfQuest(int questID) { return progression.getProgressOfQuest(questID); }
    public DateTime progressionGetUnlockDateOfQuest(int questID) { return progression.getUnlockDateOfQuest(questID); }
    public List<string> progressionGetListOfQuestWithClaimedReward() { return progression.getListOfQuestWithClaimedReward(); }
    public List<string> progressionGetListOfQuestWithProgressionAndNotClaimedReward() { return progression.getListOfQuestWithProgressionAndNotClaimedReward(); }
    public DateTime progressionGetLastUnlockDateOfAQuest() { return progression.getLastUnlockDateOfAQuest(); }
    public int progressionGetLastUnlockIDOfAQuest() { return progression.getLastUnlockIDOfAQuest(); }
    public void progressionResetProgressionOfUnlockedQuest() { progression.resetProgressionOfUnlockedQuest(); }
    /*QUEST METHODS*/
    private void questDeletePlayerPrefs()
    {
        // Deletes each quest entry named in questList, then the list key.
        string[] questArray = ZPlayerPrefs.GetString("questList").Split(';');
        foreach (string questElement in questArray)
        {
            if (questElement == string.Empty)
                break;

            if (ZPlayerPrefs.HasKey("quest_" + questElement))
            {
                ZPlayerPrefs.DeleteKey("quest_" + questElement);
            }
        }
        ZPlayerPrefs.DeleteKey("questList");
    }
    //List methods
    public List<Quest> questGetListOfQuests() { return quests.getListOfQuests(); }
    public List<Quest> questGetListUnlockedQuests() { return quests.getListOfUnlockedQuests(); }
    public List<Quest> questGetListCompletedQuests() { return quests.getListOfCompletedQuests(); }
    //On events
    public void questsOnQuestCompleted(Quest questParam)
    {
        // Logs the completion and hands the quest to the controller of the active scene, found by
        // tag. In any other scene only the log and analytics happen.
        instance.debugEvents("Quests: quest completed");
        instance.submitGoogleAnalytics(false, "Quest", "Completed", questParam.getQuestID().ToString(), 1);

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
            MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));
            mainMenuControllerScript.addQuestCompleted(questParam);
        }
        else if (SceneManager.GetActiveScene().name == "Board")
        {
            GameObject boardObject = GameObject.FindGameObjectWithTag("Board");
            BoardController boardScript = (BoardController)boardObject.GetComponent(typeof(BoardController));
            boardScript.addQuestCompleted(questParam);
        }
    }
    public void questsOnQuestClaimed(int questID)
    {
        // The reward string lists entries separated by ';', each a currency name and an amount
        // joined by '_'. "softCurrency_50;hardCurrency_5" adds 50 soft and 5 hard currency, each
        // raising its balance event and analytics. Entries naming neither currency are ignored.
        string questRewards = quests.onRewardClaimed(questID);

        instance.submitGoogleAnalytics(false, "Quest", "Claimed", questID.ToString(), 1);

        foreach (string rewardAux in questRewards.Split(';'))
        {
            if (rewardAux.Contains("softCurrency"))
            {
                string[] rewards = rewardAux.Split('_');

                playerAddSoftCurrencyBalance(int.Parse(rewards[1]));
                instance.submitFirebaseVirtualCurrencyEvent(true, "softCurrency", "questComplete", int.Parse(rewards[1]));
                instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "softCurrency", "questComplete", int.Parse(rewards[1]));
            }
            if (rewardAux.Contains("hardCurrency"))
            {
                string[] rewards = rewardAux.Split('_');

                playerAddHardCurrencyBalance(int.Parse(rewards[1]));
                instance.submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "questComplete", int.Parse(rewards[1]));
                instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "questComplete", int.Parse(rewards[1]));
            }
        }
    }
    //On actions
    public void questOnLevelComplete(Level.LevelType type, bool completed, int wordsFound, int hiddenWordsFound, int softCurrencyAwarded)
    {
        // These on-action methods only forward to the quest controller. Power-up use always counts
        // as one per call.
        quests.processLevelResult(type, completed, wordsFound, hiddenWordsFound, softCurrencyAwarded);
    }
    public void questOnPowerUpUsed(PowerUp.PowerUpType type)
    {
        quests.processPowerUp(type, 1);
    }
    public void questOnShapeUnlocked()
    {
        quests.processShapeUnlocked();
    }
    public void questOnPackUnlocked()
    {
        quests.processPackUnlocked();
    }
    public void questOnVideoAdsWatched()
    {
        quests.processVideoAdWatched();
    }
    public void questOnRouletteUsed()
    {
        quests.processRouletteUsed();
    }
    public void questOnPurchasedSomething()
    {
        quests.processPurchasedSomething();
    }
    public void questOnVisitHelp()
    {
        quests.processVisitToHelp();
    }
    public void questOnEnableDisableSound()
    {
        quests.processEnableDisableAudio();
    }
    public void questOnChangeLanguage()
    {
        quests.processChangeLanguage();
    }
    public void questOnVisitToGameCenter()
    {
        quests.processVisitGameCenterLink();
    }
    public void questOnVisitFacebookPage()
    {
        quests.processVisitFacebookPage();
    }
    public void questOnVisitTwitterPage()
    {
        quests.processVisitTwitterPage();
    }
    public void questOnVisitInstagramPage()
    {
        quests.processVisitInstagramPage();
    }
    public void questOnShareOnSocialNetworks()
    {
        quests.processShareOnSocialNetworks();
    }
    public Quest questGetQuestInformationByID(int questID)
    {
        return quests.getQuestByID(questID);
    }
    /*UPDATE VALUES FROM SERVER*/
    public void settingUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        // Hands the whole server dictionary to Settings; settings getters read from that object
        // afterwards.
        setting.updateValuesFromServer(newValues);
    }
    public void settingUpdateValuesABTestFromServer(Dictionary<string, string> newValues)
    {
        setting.updateValuesABTestFromServer(newValues);
    }
    public void storeUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        store.updateValuesFromServer(newValues);
    }
    public void packUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        // The part of each key after the first '_' is the pack ID. A known pack is updated in
        // place through setPackFromServer; an unknown one is saved under pack_ plus that ID text
        // and added to the dictionary. An empty ID part ends the loop.
        foreach (string key in newValues.Keys)
        {
            string[] keyArray = key.Split('_');
            Pack newPack = new Pack();
            newPack.setPack(newValues[key]);

            if (newPack == null)
                break;

            if (keyArray[1] == string.Empty)
                break;

            if (packAndLevelData.ContainsKey(int.Parse(keyArray[1])))
            {
                packAndLevelData[int.Parse(keyArray[1])].setPackFromServer(newValues[key]);
            }
            else
            {
                ZPlayerPrefs.SetString("pack_" + keyArray[1], newValues[key]);
                packAndLevelData.Add(int.Parse(keyArray[1]), newPack);
            }
        }
    }
    public void levelUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        foreach (string key in newValues.Keys)
        {
            // The part of each key after the first '_' is the level ID, and its pack is that ID /
            // 1000; a second part of 03012 gives 3012 and pack 3. Debug-pack levels are not
            // applied, and a level whose pack is missing is reported and skipped while the loop
            // continues.
            string[] keyArray = key.Split('_');
            if (keyArray[1] == string.Empty)
                break;

            if (packAndLevelData.ContainsKey(int.Parse(keyArray[1]) / 1000))
            {
                if (int.Parse(keyArray[1]) / 1000 == DEBUG_PACK_ID)
                {
                    debugEvents("Debug");
                }
                else
                {
                    Level newLevel = new Level();
                    newLevel.setLevel(newValues[key]);
                    packAndLevelData[int.Parse(keyArray[1]) / 1000].addLevelFromServer(newLevel);
                }
            }
            else
            {
                Crashlytics.RecordCustomException("server", "updateLevelFromServerNoPack", "updateLevelFromServerNoPack");
                continue;
            }
        }
    }
    public void questUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        // Every value is parsed as a quest and passed to the controller; the keys themselves are
        // not read.
        foreach (string key in newValues.Keys)
        {
            Quest newQuest = new Quest();
            newQuest.setQuest(newValues[key]);
            quests.addQuestFromServer(newQuest);
        }
    }
    public void storeItemUpdateValuesFromServer(Dictionary<string, string> newValues)
    {
        // Every value is passed as a raw string to the store to parse.
        foreach (string key in newValues.Keys)
        {
            store.addItemFromServer(newValues[key]);
        }
    }
    public void messageMessagePayload(Dictionary<string, string> payload)
    {
        // Entries are merged: a key already present is overwritten, and the others remain until
        // messageClearMessagePayload.
        if (messagePayload == null)
            messagePayload = new Dictionary<string, string>();

        foreach (string key in payload.Keys)
        {
            messagePayload[key] = payload[key];
        }
    }
    public bool messageIsMessagePayloadWithInfo() { return messagePayload.Count > 0; }
    public Dictionary<string, string> messageGetMessagePayload() { return messagePayload; }
    public void messageClearMessagePayload() { messagePayload.Clear(); }
    /*LOCALE*/
    public string localeGetTextByKey(string key)
    {
        return inGameText.getLocalizationEntry(key);
    }
    /*SOCIAL METHODS*/
    public bool socialGameServicesReady() { return social.isServiceAvailable() && social.isUserAuthenticated(); }
    public void socialLoginToSocialServices() { social.loginToSocialService(); }
    public void socialSendMail()
    {
        // Builds a mailto link whose body appends the player ID, app version, device model and OS
        // version below a separator line.
        string email = "support@wordgame.example";
        string subject = MyEscapeURL("Worchy support");
        string body = MyEscapeURL("\n-----Write Above this line-----\nUser ID: " + player.getPlayerID() + "\nWorchy I version: " + Application.version + "\nDevice: " + SystemInfo.deviceModel + "\nOS version: " + SystemInfo.operatingSystem);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
    /*ACHIEVEMENT*/
    public List<AchievementLocal> achievementsGetListOfAchievements() { return achievements.getListOfAchievements(); }
    public void achievementsReportAchievementsProgress(string achievementSKU, float percentageCompleted)
    {
        // socialGameServicesReady needs the service available and the user signed in. Until then,
        // achievement reports and UI calls are dropped, not queued.
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;
        social.reportAchievementProgress(achievementSKU, percentageCompleted);
    }
    public void achievementsReportAchievementsProgress(string achievementSKU, int steps)
    {
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;

        social.reportAchievementProgress(achievementSKU, steps);
    }
    public void achievementsProcessAchievementsFromGameService(List<AchievementLocal> achievementsFromGameService)
    {
        achievements.processAchievementsFromGameServices(achievementsFromGameService);
    }
    public void achievementsSetUpAuxiliarLists()
    {
        achievements.populateAuxiliarLists();
    }
    public void achievementsOnPackOpen(bool packOpen)
    {
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;

        achievements.processAchievementsFromMainMenu(packOpen);
    }
    public void achievementsOnLevelComplete(bool complete, Level.LevelType type, int time, int wordsFound, int letterHintPowerUps, int timePowerUps, int shufflePowerUps, bool shapeUnlocked)
    {
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;

        achievements.processAchievementsFromLevel(complete, type, time, wordsFound, letterHintPowerUps, timePowerUps, shufflePowerUps, shapeUnlocked);
    }
    public void achievementsShowAchievementsUI()
    {
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;

        social.showAchievementsUI();
    }
    /*LEADERBOARD*/
    public void leaderboardOnLevelComplete(bool complete, int time, int wordsFound, int powerUpsUsed, bool shapeUnlocked)
    {
        // Each stat is reported only when there is something to report. A completed board or
        // unlocked shape reports 1; time, words and power-ups report their positive counts.
        if (complete)
            social.reportLeaderboardScore(LEADERBOARD_BOARDS_COMPLETED, 1);
        if (time > 0)
            social.reportLeaderboardScore(LEADERBOARD_TIME_PLAYED, time);
        if (wordsFound > 0)
            social.reportLeaderboardScore(LEADERBOARD_WORDS_FOUND, wordsFound);
        if (powerUpsUsed > 0)
            social.reportLeaderboardScore(LEADERBOARD_POWER_UP_USED, powerUpsUsed);
        if (shapeUnlocked)
            social.reportLeaderboardScore(LEADERBOARD_SHAPES_UNLOCKED, 1);
    }
    public void leaderboardShowLeaderboardUI()
    {
        if (!socialGameServicesReady())//Para que de tiempo a cargar todos los datos
            return;

        social.showLeaderboardUI();
    }
    /*NOTIFICATION*/
    public void notificationsRegisterForNotifications()
    {
        // Registers with the server first, then reschedules the local reminders.
        server.notificationsRegister();

        notificationsSetLocalNotifications();
    }
    public void notificationsUnregisterForNotifications()
    {
        // Unregistering also cancels every local reminder.
        server.notificationsUnregister();
        notifications.cancelAllLocalNotifications();
    }
    public void notificationsNotificationPayload(IDictionary<string, string> payload)
    {
        // Only four keys are kept from the payload, and offer keys also start a timed offer in the
        // store at once. Any other key is dropped. If the main menu is showing, its controller is
        // told afterwards.
        foreach (string key in payload.Keys)
        {
            switch (key)
            {
                case "softCurrency":
                    offerPayload[key] = payload[key];
                    break;
                case "hardCurrency":
                    offerPayload[key] = payload[key];
                    break;
                case "offer":
                    offerPayload[key] = payload[key];
                    store.setStoreTimedOffer(payload[key]);
                    break;
                case "offerPowerUp":
                    offerPayload[key] = payload[key];
                    store.setPowerUpStoreTimedOffer(payload[key]);
                    break;
            }
        }
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
            MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));
            mainMenuControllerScript.onNotificationReceived();
        }
    }
    public void notificationsSetLocalNotifications()
    {
        // Scheduling always starts by cancelling, so repeated calls never stack reminders.
        notifications.cancelAllLocalNotifications();

        if (DEBUG == true || PLATFORM == "debug")
        {
            // The debug reminder is built from now plus 60 seconds with the milliseconds dropped.
            // The delay is therefore just under 60 seconds and truncates to 59.
            notifications.createNotification((int)(new DateTime(DateTime.Now.AddSeconds(60).Year, DateTime.Now.AddSeconds(60).Month, DateTime.Now.AddSeconds(60).Day, DateTime.Now.AddSeconds(60).Hour, DateTime.Now.AddSeconds(60).Minute, DateTime.Now.AddSeconds(60).Second) - DateTime.Now).TotalSeconds, "Worchy!", localeGetTextByKey("txt_notification_3_days_title"));
        }
        // Each delay is the number of seconds from now to a fixed local clock time on a later day.
        // Called at 21:00, the next-day 20:00 reminder is 23 hours away, 82800 seconds; called at
        // 08:00, it is 36 hours away, 129600 seconds.
        notifications.createNotification((int)(new DateTime(DateTime.Now.AddDays(1).Year, DateTime.Now.AddDays(1).Month, DateTime.Now.AddDays(1).Day, 20, 00, 00) - DateTime.Now).TotalSeconds, "Worchy!", localeGetTextByKey("txt_notification_1_days_title"));
        notifications.createNotification((int)(new DateTime(DateTime.Now.AddDays(3).Year, DateTime.Now.AddDays(3).Month, DateTime.Now.AddDays(3).Day, 18, 00, 00) - DateTime.Now).TotalSeconds, "Worchy!", localeGetTextByKey("txt_notification_3_days_title"));
        notifications.createNotification((int)(new DateTime(DateTime.Now.AddDays(7).Year, DateTime.Now.AddDays(7).Month, DateTime.Now.AddDays(7).Day, 18, 30, 00) - DateTime.Now).TotalSeconds, "Worchy!", localeGetTextByKey("txt_notification_7_days_title"));
        notifications.createNotification((int)(new DateTime(DateTime.Now.AddDays(15).Year, DateTime.Now.AddDays(15).Month, DateTime.Now.AddDays(15).Day, 19, 00, 00) - DateTime.Now).TotalSeconds, "Worchy!", localeGetTextByKey("txt_notification_15_days_title"));
    }
    public bool notificationsIsOfferPayloadWithInfo() { return offerPayload.Count > 0; }
    public Dictionary<string, string> notificationsGetOfferPayload() { return offerPayload; }
    public void notificationsClearOfferPayload() { offerPayload.Clear(); }
    /*ADS*/
    //Rewarded
    public bool adsIsVideoForHardCurrencyReady()
    {
        // A rewarded video is offered only if the player has enough sessions, at least 5 boards
        // played, video ads still on, fewer hard-currency videos today than the daily cap, and ads
        // and video ads enabled in settings. With DEBUG on, every check, including whether a video
        // is loaded, is skipped and true is returned.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsHardCurrencyShownToday() >= settingGetMaxVideoAdsHardCurrencyDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
                return false;
        }
        else
        {
            return true;
        }

        return ads.isRewardedVideoReady();
    }
    public bool adsIsVideoForPowerUpReady()
    {
        // Same gate, using the power-up daily count and cap.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsPowerUpShownToday() >= settingGetMaxVideoAdsPowerUpDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
                return false;
        }
        else
        {
            return true;
        }

        return ads.isRewardedVideoReady();
    }
    public bool adsIsVideoForHiddenWordReady()
    {
        // Same gate, using the hidden-word daily count and cap.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsHiddenWordShownToday() >= setting.getMaxVideoAdsHiddenWordDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
                return false;
        }
        else
        {
            return true;
        }

        return ads.isRewardedVideoReady();
    }
    public bool adsIsVideoForContinueReady()
    {
        // Same gate, using the continue daily count and cap.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsContinueShownToday() >= setting.getMaxVideoAdsContinueDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
                return false;
        }
        else
        {
            return true;
        }

        return ads.isRewardedVideoReady();
    }
    public bool adsIsVideoForDoubleDailyRewardReady()
    {
        // The double-reward gate drops the boards-played minimum and the daily cap.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getVideoAds() == false || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)//Cada vez que se juega a un board se determina si mostrar ad o no
                return false;
        }
        else
        {
            return true;
        }

        return ads.isRewardedVideoReady();
    }

    public void adsPresentRewardedVideoForHardCurrency()
    {
        // The present methods repeat their matching gate and return silently when it fails; DEBUG
        // skips the gate. The grey curtain goes up before the video is requested.
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsHardCurrencyShownToday() >= settingGetMaxVideoAdsHardCurrencyDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
            {
                return;
            }
        }

        onLaunchGreyCurtain(true);
        ads.showRewardedVideoForHardCurrency();
    }
    public void adsPresentRewardedVideoForPowerUp()
    {
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsPowerUpShownToday() >= setting.getMaxVideoAdsPowerUpDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
            {
                return;
            }
        }

        onLaunchGreyCurtain(true);
        ads.showRewardedVideoForPowerUp();
    }
    public void adsPresentRewardedVideoForHiddenWord()
    {
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsHiddenWordShownToday() >= setting.getMaxVideoAdsHiddenWordDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
            {
                return;
            }
        }

        onLaunchGreyCurtain(true);
        ads.showRewardedVideoForHiddenWord();
    }
    public void adsPresentRewardedVideoForContinue()
    {
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsContinueShownToday() >= setting.getMaxVideoAdsContinueDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
            {
                return;
            }
        }

        onLaunchGreyCurtain(true);
        ads.showRewardedVideoForContinue();
    }
    public void adsPresentRewardedVideoForDoubleDailyReward()
    {
        if (!DEBUG)
        {
            //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
            if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getVideoAds() == false || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)//Cada vez que se juega a un board se determina si mostrar ad o no
            {
                return;
            }
        }

        onLaunchGreyCurtain(true);
        ads.showRewardedVideoForDoubleDailyReward();
    }
    /// <summary>
    /// Called when a rewarded video starts, with one flag per purpose. Daily counters rise here at
    /// the start, so a video that later fails still counts toward today's cap; the double-reward
    /// video raises the total watched count instead. Each set flag appends its name to the content
    /// ID, giving for example "Video - powerUp".
    /// </summary>
    public void adsRewardedVideoStarted(bool hardCurrencyVideo, bool powerUpVideo, bool doubleDailyRewardVideo, bool hiddenWordVideo, bool continueVideo)
    {
        questOnVideoAdsWatched();
        string actionString = "Video - ";
        if (hardCurrencyVideo)
        {
            debugEvents("Ads: Video started for hard currency");
            submitGoogleAnalytics(false, "Ads", "RewardedVideoImpresion", "hardCurrency", 1);
            playerIncrementVideoAdsHardCurrencyShownToday();
            // The main menu ad button is rechecked at once, since this count may just have reached
            // the daily cap.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
                MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));
                mainMenuControllerScript.checkButtonForAds();
            }
            actionString = actionString + "hardCurrency";

        }
        if (powerUpVideo)
        {
            debugEvents("Ads: Video started for power up");
            submitGoogleAnalytics(false, "Ads", "RewardedVideoImpresion", "powerUp", 1);
            playerIncrementVideoAdsPowerUpShownToday();
            actionString = actionString + "powerUp";
        }
        if (doubleDailyRewardVideo)
        {
            debugEvents("Ads: Video started for daily reward");
            submitGoogleAnalytics(false, "Ads", "RewardedVideoImpresion", "doubleDailyReward", 1);
            playerIncrementVideoAdsWatched();
            actionString = actionString + "doubleDailyReward";
        }
        if (hiddenWordVideo)
        {
            debugEvents("Ads: Video started for hidden word ");
            submitGoogleAnalytics(false, "Ads", "RewardedVideoImpresion", "hiddenWord", 1);
            playerIncrementVideoAdsHiddenWordShownToday();
            actionString = actionString + "hiddenWord";
        }
        if (continueVideo)
        {
            debugEvents("Ads: Video started for continue");
            submitGoogleAnalytics(false, "Ads", "RewardedVideoImpresion", "continue", 1);
            playerIncrementVideoAdsContinueShownToday();
            actionString = actionString + "continue";
        }

        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = actionString;
        FB.LogAppEvent("fb_mobile_content_view", null, eventParameters);
    }
    /// <summary>
    /// Grants the reward for the first matching purpose, in the order hard currency, double reward,
    /// power-up, hidden word, continue. The board rewards need the Board scene; outside it the
    /// curtain is removed and the next flag is checked.
    /// </summary>
    public void adsRewardedVideoWatched(bool hardCurrencyVideo, bool powerUpVideo, bool doubleDailyRewardVideo, bool hiddenWordVideo, bool continueVideo)
    {
        if (hardCurrencyVideo)
        {
            onDestroyGreyCurtain();

            //Actualización del botón para ver el vídeo en mainMenu
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
                MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));
                mainMenuControllerScript.checkButtonForAds();
            }

            //Aumento de hard currency
            int hardCurrencyToAdd = settingGetHardCurrencyAmountPerVideo();
            playerAddHardCurrencyBalance(hardCurrencyToAdd);
            instance.submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "rewardedVideo", hardCurrencyToAdd);
            instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "rewardedVideo", hardCurrencyToAdd);
            return;
        }
        if (doubleDailyRewardVideo)
        {
            onDestroyGreyCurtain();

            // The daily reward panel is found by tag in whatever scene is active.
            GameObject dailyRewardPanelObject = GameObject.FindGameObjectWithTag("DailyRewardPanel");
            SharedDailyRoulette dailyRewardPanelScript = (SharedDailyRoulette)dailyRewardPanelObject.GetComponent(typeof(SharedDailyRoulette));

            dailyRewardPanelScript.OnTapOnContinueButton();
            return;
        }
        if (powerUpVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));
                boardControllerScript.powerUpFromAds();
                return;
            }
        }
        if (hiddenWordVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));
                boardControllerScript.hiddenWordRevealLetter();
                return;
            }
        }
        if (continueVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));
                boardControllerScript.onLevelContinue();
                return;
            }
        }
    }
    /// <summary>
    /// Mirrors adsRewardedVideoWatched in order and scene rules but calls each screen's failure
    /// handler. A failed hard-currency video only refreshes the main menu button, and a failed
    /// double reward still continues the panel after marking the failure.
    /// </summary>
    public void adsRewardedVideoFailedToWatch(bool hardCurrencyVideo, bool powerUpVideo, bool doubleDailyRewardVideo, bool hiddenWordVideo, bool continueVideo)
    {
        debugEvents("Ads: rewarded watched");
        if (hardCurrencyVideo)
        {
            onDestroyGreyCurtain();
            //Actualización del botón para ver el vídeo en mainMenu
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
                MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));
                mainMenuControllerScript.checkButtonForAds();
            }
            return;
        }
        if (doubleDailyRewardVideo)
        {
            onDestroyGreyCurtain();

            GameObject dailyRewardPanelObject = GameObject.FindGameObjectWithTag("DailyRewardPanel");
            SharedDailyRoulette dailyRewardPanelScript = (SharedDailyRoulette)dailyRewardPanelObject.GetComponent(typeof(SharedDailyRoulette));

            dailyRewardPanelScript.doubleWithAdsFailed();
            dailyRewardPanelScript.OnTapOnContinueButton();
            return;
        }
        if (powerUpVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));

                boardControllerScript.powerUpFromAdsFailed();
                return;
            }
        }
        if (hiddenWordVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));

                boardControllerScript.hiddenWordFromAdsFailed();
                return;
            }
        }
        if (continueVideo)
        {
            onDestroyGreyCurtain();

            if (SceneManager.GetActiveScene().name == "Board")
            {
                GameObject boardControllerObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
                BoardControllerPuzzle boardControllerScript = (BoardControllerPuzzle)boardControllerObject.GetComponent(typeof(BoardControllerPuzzle));

                boardControllerScript.continueFromAdsFailed();
                return;
            }
        }
    }
    public void adsRewardedVideoClicked()
    {
        // A click is logged to analytics and Facebook and counted on the player.
        submitGoogleAnalytics(false, "Ads", "RewardedVideo", "Clicked", 1);

        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = "Clicked";
        FB.LogAppEvent("fb_mobile_content_view", null, eventParameters);

        playerIncrementVideoAdsClicked();
    }
    /// <summary>
    /// Acts only in the main menu: the hard-currency video gate decides whether the ad button is
    /// enabled or disabled. In debug it is always enabled.
    /// </summary>
    public void adsSetRewardedVideoReady()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            debugEvents("Ads: Video rewarded ready");
            GameObject mainMenuControllerObject = GameObject.FindGameObjectWithTag("MainMenuController");
            MainMenuController mainMenuControllerScript = (MainMenuController)mainMenuControllerObject.GetComponent(typeof(MainMenuController));

            if (!DEBUG)
            {
                //Comprobar si es posible mostrar la publicidad a un usuario por número de sesiones, partidas y tipo de login
                if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 5 || player.getVideoAds() == false || player.getVideoAdsHardCurrencyShownToday() >= settingGetMaxVideoAdsHardCurrencyDay() || settingGetAdsEnabled() == false || settingGetVideoAdsEnabled() == false)
                {
                    mainMenuControllerScript.disableButtonForAds();
                    return;
                }
            }
            mainMenuControllerScript.enableButtonForAds();
        }
    }
    //Interestitial
    public void adsRequestInterstitial()
    {
        instance.debugEvents("Ads: Enter in request");
        // Interstitials need at least 10 boards played, static ads still on for the player, and
        // both ad settings on; otherwise no request is made.
        if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 10 || player.getStaticAds() == false || settingGetAdsEnabled() == false || settingGetStaticAdsEnabled() == false)
        {
            return;
        }
        instance.debugEvents("Ads: Proceed to request");
        ads.requestInterstitial();
    }
    public void adsPresentInterstitial()
    {
        // When the player is not eligible, the flow continues at once through
        // adsInterstitialContinue, so callers need not check eligibility first.
        if (player.getNumberOfSession() < setting.getMinSessionsForAds() || player.getNumberOfBoardsPlayed() < 10 || player.getStaticAds() == false || settingGetAdsEnabled() == false || settingGetStaticAdsEnabled() == false)
        {
            adsInterstitialContinue();
        }
        else
        {
            onLaunchGreyCurtain(true);
            ads.showInterstitial();
        }
    }
    public void adsInterstitialClicked()
    {
        submitGoogleAnalytics(false, "Ads", "Interstitial", "Clicked", 1);

        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters["fb_content_id"] = "Clicked";
        FB.LogAppEvent("fb_mobile_content_view", null, eventParameters);

        playerIncrementStaticAdsClicked();
    }
    /// <summary>
    /// An impression is logged and counted on the player.
    /// </summary>
    public void adsInterstitialWatched()
    {
        submitGoogleAnalytics(false, "Ads", "Interstitial", "Impression", 1);

        playerIncrementStaticAdsWatched();
    }
    public void adsInterstitialContinue()
    {
        // Removes the curtain and hands control back to UIManager.afterInterstitial.
        onDestroyGreyCurtain();

        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
        uiManagerScript.afterInterstitial();
    }
    public void adsSafeGuardActivated()
    {
        ads.onAdsSafeGuardActivated();
    }
    /*GREY CURTAIN*/
    public void onLaunchGreyCurtain(bool continueButtonActive = false)
    {
        // Any earlier curtain is destroyed so only one exists. Parenting with worldPositionStays
        // false keeps the prefab's local layout under the Canvas.
        if (greyCurtain != null)
            Destroy(greyCurtain);

        greyCurtain = Instantiate(greyCurtainPrefab);
        greyCurtain.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);

        SharedGreyCurtain greyCurtainScript = greyCurtain.GetComponent<SharedGreyCurtain>();
        greyCurtainScript.onShowUp(continueButtonActive);
    }
    public void onCloseGreyCurtain()
    {
        // Closing only starts the close on the curtain's script; the reference stays set until
        // onDestroyGreyCurtain.
        if (greyCurtain == null)
            return;

        SharedGreyCurtain greyCurtainScript = greyCurtain.GetComponent<SharedGreyCurtain>();
        greyCurtainScript.onCloseDown();
    }
    public void onDestroyGreyCurtain()
    {
        // The reference is cleared so onCloseGreyCurtain and onLaunchGreyCurtain see no curtain.
        Destroy(greyCurtain);
        greyCurtain = null;
    }
    /*GOOGLE ANALYTICS*/
    public void submitGoogleAnalytics(bool redirectToFirebase, string category, string action, string label, int value)
    {
        //Enviamos a google analytics
        try
        {
            // Every call logs to Google Analytics; with redirectToFirebase true, the same
            // category, action and label also go to Firebase and Unity Analytics. Any exception is
            // swallowed and only logged in debug, so analytics errors never reach the caller.
            googleAnalytics.LogEvent(category, action, label, value);
            //Solo los que sean relevantes para la BBDD, salen en events o en funnels especiales
            if (redirectToFirebase)
            {
                submitFirebaseEvent(category, action, label);
                submitUnityAnalyticsEvent(category, action, label);
            }
        }
        catch (System.Exception e)
        {
            instance.debugEvents(e.Message);
        }
    }
    public void submitGoogleAnalyticsTransaction(string transactionID, string itemID, float revenue, string currencyCode)
    {
        // Logs the item and the transaction with zero tax and shipping, then reports the purchase
        // to Kochava as well.
        googleAnalytics.LogItem(transactionID, itemID, itemID, "In-App", revenue, 1, currencyCode);
        googleAnalytics.LogTransaction(transactionID, itemID, revenue, 0, 0, currencyCode);

        submitKochavaAnalyticsTransaction(transactionID, itemID, revenue, currencyCode);
    }
    //Debido a kochava dejas de ser un seguimiento google analytics y pasas a ser un seguimiento kochava valiendo los eventos solo en firebase
    public void submitKochavaAnalyticsTransaction(string transactionID, string itemID, float revenue, string currencyCode)
    {
        Tracker.SendEvent(new Kochava.Event(Kochava.EventType.Purchase)
        {
            price = revenue,
            currency = currencyCode,
            name = itemID
        });
    }
    public void submitGoogleAnalyticsScreen(string screenName)
    {
        googleAnalytics.LogScreen(screenName);
    }
    /*FIREBASE ANALYTICS*/
    public void submitFirebaseProperty(string name, string value)
    {
        // Firebase calls are skipped while the server reports Firebase as unavailable.
        if (server.isFirebaseAvailable())
        {
            FirebaseAnalytics.SetUserProperty(name, value);
        }
    }
    public void submitUnityAnalyticsProperty(string name, string value)
    {
        // Unity Analytics has no user-property call here, so the property is sent as a
        // UserProperty custom event.
        Analytics.CustomEvent("UserProperty", new Dictionary<string, object>
        {
            { name, value }
        });
    }
    public void submitUnityAnalyticsProperty(string name, int value)
    {
        Analytics.CustomEvent("UserProperty", new Dictionary<string, object>
        {
            { name, value }
        });
    }
    public void submitFirebaseEvent(string name, string label, string value)
    {
        // Spaces are replaced with '_' in all three parts, so "First User Funnel" is sent as
        // First_User_Funnel.
        if (!server.isFirebaseAvailable())
        {
            return;
        }

        name = name.Replace(" ", "_");
        label = label.Replace(" ", "_");
        value = value.Replace(" ", "_");

        FirebaseAnalytics.LogEvent(name, label, value);
    }
    public void submitUnityAnalyticsEvent(string name, string label, string value)
    {
        Dictionary<string, object> eventValues = null;

        // Here spaces are removed instead, so "First User Funnel" becomes FirstUserFunnel and
        // matches its case below. Only the five listed categories are sent, each mapped to its own
        // parameter names; Settings and any other category are dropped.
        name = name.Replace(" ", string.Empty);
        label = label.Replace(" ", string.Empty);
        value = value.Replace(" ", string.Empty);

        switch (name)
        {
            case "Level":
                eventValues = new Dictionary<string, object>
                {
                    { "Start", value }
                };
                break;
            case "PowerUp":
                eventValues = new Dictionary<string, object>
                {
                    { "Type", label },
                    { "Level", value }
                };
                break;
            case "Player":
                eventValues = new Dictionary<string, object>
                {
                    { "ShapeUnlocked", value }
                };
                break;
            case "FirstUserFunnel":
                eventValues = new Dictionary<string, object>
                {
                    { "Stage", label },
                    { "Action", value }
                };
                break;
            case "DailyRoulette":
                eventValues = new Dictionary<string, object>
                {
                    { "Day", label },
                    { "Price", value }
                };
                break;
            case "Settings":
                return;
            default:
                return;
        }

        Analytics.CustomEvent(name, eventValues);
        Answers.LogCustom(name, eventValues);
    }
    public void submitKochavaAnalyticsEvent(string name, string label, string value)
    {
        Dictionary<string, object> eventValues = null;

        // Same category mapping as submitUnityAnalyticsEvent, with the parameters serialised to a
        // JSON string for Kochava.
        name = name.Replace(" ", string.Empty);
        label = label.Replace(" ", string.Empty);
        value = value.Replace(" ", string.Empty);

        switch (name)
        {
            case "Level":
                eventValues = new Dictionary<string, object>
                {
                    { "Start", value }
                };
                break;
            case "PowerUp":
                eventValues = new Dictionary<string, object>
                {
                    { "Type", label },
                    { "Level", value }
                };
                break;
            case "Player":
                eventValues = new Dictionary<string, object>
                {
                    { "ShapeUnlocked", value }
                };
                break;
            case "FirstUserFunnel":
                eventValues = new Dictionary<string, object>
                {
                    { "Stage", label },
                    { "Action", value }
                };
                break;
            case "DailyRoulette":
                eventValues = new Dictionary<string, object>
                {
                    { "Day", label },
                    { "Price", value }
                };
                break;
            case "Settings":
                return;
            default:
                return;
        }

        string eventValuesString = JsonWriter.Serialize(eventValues);
        Kochava.Tracker.SendEvent(name, eventValuesString);
    }
    public void submitFirebaseLevelEvent(string levelID, Level.LevelType type, bool completed, int wordsFound, int softCurrencyAwarded, int time, int hintPowerUpUsed, int timePowerUpUsed, int shufflePowerUpUsed)
    {
        // Logged as levelCompleted or levelFailed with identical parameters.
        if (!server.isFirebaseAvailable())
        {
            return;
        }

        Parameter[] eventParameters = {
            new Parameter("levelID", levelID),
            new Parameter("type", type.ToString()),
            new Parameter("wordsFound", wordsFound),
            new Parameter("softCurrencyAwarded", softCurrencyAwarded),
            new Parameter("time", time),
            new Parameter("hintPowerUp", hintPowerUpUsed),
            new Parameter("timePowerUp", timePowerUpUsed),
            new Parameter("shufflePowerUp", shufflePowerUpUsed)
        };

        if (completed)
        {
            FirebaseAnalytics.LogEvent("levelCompleted", eventParameters);
        }
        else
        {
            FirebaseAnalytics.LogEvent("levelFailed", eventParameters);
        }
    }
    public void submitUnityAnalyticsLevelEvent(string levelID, Level.LevelType type, bool completed, int wordsFound, int softCurrencyAwarded, int time, int letterHintUsed, int wordHintUsed, int shufflePowerUpUsed)
    {
        // The same parameters go to Unity Analytics and Answers as a dictionary and to Kochava as
        // JSON. Answers gets a score of 0 for every level.
        var eventParameters = new Dictionary<string, object>(){
            { "levelID", levelID },
            { "type", type.ToString() },
            { "wordsFound", wordsFound },
            { "softCurrencyAwarded", softCurrencyAwarded },
            { "time", time },
            { "letterHintPowerUp", letterHintUsed },
            { "wordHintPowerUp", wordHintUsed },
            { "shufflePowerUp", shufflePowerUpUsed }
        };

        string eventParametersString = JsonWriter.Serialize(eventParameters);

        if (completed)
        {
            Analytics.CustomEvent("levelCompleted", eventParameters);
            Answers.LogLevelEnd(levelID, 0d, true, eventParameters);
            Kochava.Tracker.SendEvent("levelCompleted", eventParametersString);
        }
        else
        {
            Analytics.CustomEvent("levelFailed", eventParameters);
            Answers.LogLevelEnd(levelID, 0d, false, eventParameters);
            Kochava.Tracker.SendEvent("levelFailed", eventParametersString);
        }
    }
    public void submitFirebaseVirtualCurrencyEvent(bool earn, string name, string reason, int value)
    {
        if (!server.isFirebaseAvailable())
        {
            return;
        }

        // Uses Firebase's standard earn and spend virtual-currency events, with the reason in a
        // usage parameter.
        Parameter[] eventParameters = {
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, name),
            new Parameter(FirebaseAnalytics.ParameterValue, value),
            new Parameter("usage", reason)
        };

        if (earn)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, eventParameters);
        }
        else
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, eventParameters);
        }
    }
    public void submitUnityAnalyticsVirtualCurrencyEvent(bool earn, string name, string reason, int value)
    {
        // Spending is recorded as a negative value, so spending 30 sends -30 and earning 30 sends
        // 30. Unity Analytics gets only hardCurrency and softCurrency events; Answers and Kochava
        // get any name.
        int auxValue = value;
        if (!earn)
            auxValue *= -1;
        var eventParameters = new Dictionary<string, object>(){
            { "value", auxValue },
            { "usage", reason }
        };

        string eventParametersString = JsonWriter.Serialize(eventParameters);

        if (name == "hardCurrency")
            Analytics.CustomEvent("hardCurrency", eventParameters);
        if (name == "softCurrency")
            Analytics.CustomEvent("softCurrency", eventParameters);

        Answers.LogCustom(name, eventParameters);
        Kochava.Tracker.SendEvent(name, eventParametersString);
    }
    //Analytics mix
    public void initializeKochava()
    {
        // The app identifier is chosen by PLATFORM: ios takes the iOS one and every other value
        // the Android one. Consent handling is switched on after Initialize, and its change
        // handler only logs.
        if (PLATFORM == "ios")
            Kochava.Tracker.Config.SetAppGuid("YOUR_KOCHAVA_IOS_APP_GUID");
        else
            Kochava.Tracker.Config.SetAppGuid("YOUR_KOCHAVA_ANDROID_APP_GUID");

        Kochava.Tracker.Config.SetLogLevel(Kochava.DebugLogLevel.info);
        Kochava.Tracker.Initialize();
        Kochava.Tracker.Config.SetIntelligentConsentManagement(true);
        Kochava.Tracker.SetConsentStatusChangeHandler(kochavaMyConsentStatusChangeHandler);
    }
    public void kochavaMyConsentStatusChangeHandler()
    {
        debugEvents("Consent Status Changed");
    }
    private void privacyCheck()
    {
        //Si no existe la clave, significa que no la ha aceptado
        if (ZPlayerPrefs.HasKey("settings_privacy_accepted"))
        {
            // Accepted consent means startup need not wait for privacy. Otherwise the panel is
            // placed under the Canvas and set up, and privacyReady stays down until a later
            // startPlayerSetupReady call raises it.
            privacyReady = true;
        }
        else
        {
            privacyPanel = Instantiate(privacyPanelPrefab);
            privacyPanel.transform.SetParent(GameObject.FindWithTag("Canvas").transform, false);
            privacyPanel.GetComponent<StartPrivacyPanel>().setUp();
        }
    }
    /*DEBUG*/
    public void debugEvents(object message)
    {
        // Writes to the Unity log only in debug runs; elsewhere every call is silent.
        if (PLATFORM == "debug" || DEBUG == true)
            Debug.Log(message);
    }
}
