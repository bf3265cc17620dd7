using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Dispatches the taps of every scene to the controller that handles them
/// (GameManager, BoardController, BoardControllerPuzzle, MainMenuController, TutorialController, SocialSharing).
/// </summary>
public class UIManager : MonoBehaviour
{
    // SCREENS
    private string currentScreen;
    private string previousScreen;

    // ACTION WAITING FOR THE INTERSTITIAL
    private const int ACTION_NONE = 0;
    private const int ACTION_NEXT_LEVEL = 1;
    private const int ACTION_REPLAY_LEVEL = 2;
    private const int ACTION_QUIT_LEVEL = 3;
    private int actionAfterInterstitial = ACTION_NONE;

    // THE STUDIO'S PAGES
    private const string FACEBOOK_PAGE_URL = "https://www.facebook.example/game-studio";
    private const string TWITTER_PAGE_URL = "https://www.twitter.example/game-studio";
    private const string INSTAGRAM_PAGE_URL = "https://www.instagram.example/game-studio";

    // SOCIAL SHARING
    private SocialSharing socialSharing;

    void Awake()
    {
        socialSharing = new SocialSharing();
    }

    #region C O N T R O L L E R S
    private BoardController getBoardController()
    {
        GameObject board = GameObject.FindGameObjectWithTag("Board");
        return board == null ? null : (BoardController)board.GetComponent(typeof(BoardController));
    }

    private BoardControllerPuzzle getBoardControllerPuzzle()
    {
        GameObject puzzle = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
        return puzzle == null ? null : (BoardControllerPuzzle)puzzle.GetComponent(typeof(BoardControllerPuzzle));
    }

    private MainMenuController getMainMenuController()
    {
        GameObject mainMenu = GameObject.FindGameObjectWithTag("MainMenuController");
        return mainMenu == null ? null : (MainMenuController)mainMenu.GetComponent(typeof(MainMenuController));
    }

    private bool isBoardScene()
    {
        return SceneManager.GetActiveScene().name == "Board";
    }
    #endregion

    #region S C R E E N S
    public void setScreen(string screen)
    {
        previousScreen = currentScreen;
        currentScreen = screen;
    }

    public void setScreenFromHelp()
    {
        currentScreen = previousScreen;
    }
    #endregion

    #region M E N U   N A V I G A T I O N
    public void getClickFromLevel(int levelID)
    {
        // the back tile of the level list
        if (levelID == -1)
        {
            getMainMenuController().clickOnBackLevelButton();
            return;
        }

        GameManager.instance.levelSetCurrentLevelID(levelID);
        SceneManager.LoadScene("Board");
    }

    public void getClickFromPack(int packID)
    {
        getMainMenuController().clickOnPackButton(packID);
    }

    public void getClickFromPackAndPurchase(int packID)
    {
        getMainMenuController().clickOnPackButtonAndPurchase(packID);
    }

    public void getClickFromShopPack(string shopPackID)
    {
        GameManager.instance.transactionPerformStoreItemPurchase(shopPackID);
    }

    public void getClickFromSalePack(string shopPackID)
    {
        // the sale panel sends the product id without its prefix
        GameManager.instance.transactionPerformStoreItemPurchase("worchy_" + shopPackID);
    }

    public void onTapOnCloseSingleItemSalePopUp(string shopPackID)
    {
        if (isBoardScene())
            getBoardController().onSingleItemSaleClose();
        else
            getMainMenuController().onSingleItemSaleClose();
    }
    #endregion

    #region A D S
    public void afterInterstitial()
    {
        int action = actionAfterInterstitial;
        actionAfterInterstitial = ACTION_NONE;

        if (action == ACTION_NEXT_LEVEL)
        {
            int nextLevelID = GameManager.instance.levelGetNextLevel(GameManager.instance.levelGetCurrentLevelID());
            if (nextLevelID == -1)
            {
                SceneManager.LoadScene("MainMenu");
                return;
            }

            GameManager.instance.levelSetCurrentLevelID(nextLevelID);
            SceneManager.LoadScene("Board");
        }
        else if (action == ACTION_REPLAY_LEVEL)
        {
            SceneManager.LoadScene("Board");
        }
        else if (action == ACTION_QUIT_LEVEL)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    private void launchInterstitial(int action)
    {
        actionAfterInterstitial = action;
        getBoardController().showInterstitial();
    }
    #endregion

    #region B O A R D   S T A R T   A N D   P A U S E
    public void onTapOnPlayOnStartLevel()
    {
        getBoardController().onLevelStartFromPopUp();
    }

    public void onTapOnContinueOnStartLevelPopUp()
    {
        getBoardController().onLevelContinueFromStartPopUp();
    }

    public void onTapOnOpenStartLevelPopUp()
    {
        getBoardController().onOpenStartPopUp();
    }

    public void onTapOnLaunchPausePopUp()
    {
        getBoardController().launchPauseMenu();
    }

    public void onTapOnContinuePause()
    {
        getBoardController().continuePauseMenu();
    }

    public void onTapOnQuitPause()
    {
        getBoardController().onLevelExit();
        SceneManager.LoadScene("MainMenu");
    }

    public void onTapOnReplayPause()
    {
        getBoardController().onLevelReplay();
        SceneManager.LoadScene("Board");
    }

    public void onTapOnSoundPause()
    {
        GameManager.instance.settingChangeSound(!GameManager.instance.settingGetSound());
        SoundManager.SM.checkIfSoundEnabled();
        getBoardController().soundCheckPauseMenu();
    }
    #endregion

    #region B O A R D   S H O P
    public void onTapOnLaunchShopPopUp()
    {
        getBoardController().launchShopMenu();
    }

    public void onTapOnContinueShopPopUp()
    {
        getBoardController().continueShopMenu();
    }
    #endregion

    #region H I D D E N   W O R D   A N D   C O N T I N U E
    public void onTapOnLaunchHiddenWordPopUp(BoardWordToFind word)
    {
        getBoardController().launchHiddenWordPopUp(word);
    }

    public void onTapOnRevealHiddenWordPopUp()
    {
        getBoardControllerPuzzle().hiddenWordRevealLetter();
        getBoardController().continueRevealingLetterHiddenWordPopUp();
    }

    public void onTapOnCloseHiddenWordPopUp()
    {
        getBoardController().continueHiddenWordPopUp();
    }

    public void OnTapOnGetContinueWithCoins()
    {
        getBoardControllerPuzzle().onLevelContinue();
    }

    public void OnTapOnCloseContinue()
    {
        getBoardController().closeContinuePopUp(false);
    }
    #endregion

    #region E N D   O F   L E V E L
    public void onTapOnNextLevelCompleted()
    {
        if (GameManager.instance.playerReadyToPresentRateUsPopUp())
        {
            actionAfterInterstitial = ACTION_NEXT_LEVEL;
            getBoardController().rateUs();
            return;
        }

        launchInterstitial(ACTION_NEXT_LEVEL);
    }

    public void onTapOnReplayLevelCompleted()
    {
        launchInterstitial(ACTION_REPLAY_LEVEL);
    }

    public void onTapOnQuitLevelCompleted()
    {
        launchInterstitial(ACTION_QUIT_LEVEL);
    }

    public void onTapOnReplayLevelFailed()
    {
        getBoardController().onLevelFail();
        SceneManager.LoadScene("Board");
    }

    public void onTapOnQuitLevelFailed()
    {
        getBoardController().onLevelFail();
        SceneManager.LoadScene("MainMenu");
    }

    public void onTapOnNextShapeUnlockedPopUp()
    {
        getBoardController().processQueueOfPopUps();
    }

    public void onTapOnCloseQuestPopUp()
    {
        if (isBoardScene())
        {
            getBoardController().processQueueOfPopUps();
        }
        else
        {
            MainMenuController mainMenu = getMainMenuController();
            mainMenu.questOnRewardClaimed();
            mainMenu.processQueueOfPopUps();
        }
    }

    public void onTapOnCloseDailyRewards()
    {
        if (isBoardScene())
            getBoardController().onDailyRewardClosed();
        else
            getMainMenuController().onDailyRewardClosed();
    }
    #endregion

    #region R A T E   U S
    public void onTapOnRateNowRate()
    {
        GameManager.instance.playerSetRateUsPopUpCompleted(true);
        launchInterstitial(actionAfterInterstitial);
    }

    public void onTapOnLaterRate()
    {
        // the gap of the settings is in days (the other gaps are written in minutes, as 60 * 24)
        GameManager.instance.playerSetNextTimeForRateUsPopUp(System.DateTime.UtcNow.AddDays(GameManager.instance.settingGetRateUsPopUpGap()));
        launchInterstitial(actionAfterInterstitial);
    }

    public void onTapOnNeverRate()
    {
        GameManager.instance.playerSetRateUsPopUpCompleted(true);
        launchInterstitial(actionAfterInterstitial);
    }
    #endregion

    #region S H A R I N G
    private Quest getQuestShared()
    {
        if (isBoardScene())
            return getBoardController().getQuestShared();

        return getMainMenuController().getQuestShared();
    }

    public void onTapOnFacebookShareOnLevelComplete()
    {
        socialSharing.FacebookShareLevelScore();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnTwitterShareOnLevelComplete()
    {
        socialSharing.TwitterShareLevelScore();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnFacebookShareOnShapeUnlocked()
    {
        socialSharing.FacebookShareShapeUnlocked();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnTwitterShareOnShapeUnlocked()
    {
        socialSharing.TwitterShareShapeUnlocked();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnFacebookShareOnQuestCompleted()
    {
        socialSharing.FacebookShareQuestCompleted(getQuestShared());
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnTwitterShareOnQuestCompleted()
    {
        socialSharing.TwitterShareQuestCompleted(getQuestShared());
        GameManager.instance.questOnShareOnSocialNetworks();
    }
    #endregion

    #region M A I N   M E N U   P A N E L S
    public void onTapOnQuestInfo()
    {
        setScreen("mainMenu-help");
        getMainMenuController().onHelpOpenQuest();
    }

    public void onTapOnClaimFromNotificationPanel()
    {
        getMainMenuController().notificationPanelClose();
    }

    public void onTapOnContinueFromMessagePanel()
    {
        getMainMenuController().messagePanelClose();
    }

    public void onTapOnNoOnExitPopUp()
    {
        getMainMenuController().exitPopUpClose();
    }

    public void onTapOnYesOnExitPopUp()
    {
        Application.Quit();
    }

    public void onTapOnContinueTutorial(TutorialController.TutorialStep step)
    {
        TutorialController tutorial = isBoardScene() ? getBoardController().tutorial : getMainMenuController().tutorial;
        tutorial.getClikFromCloseTutorial(step);
    }

    public void onTapOnAdsButton()
    {
        GameManager.instance.adsPresentRewardedVideoForHardCurrency();
    }

    public void onTapOnAchievements()
    {
        GameManager.instance.questOnVisitToGameCenter();
        GameManager.instance.achievementsShowAchievementsUI();
    }

    public void onTapOnLeaderboards()
    {
        GameManager.instance.questOnVisitToGameCenter();
        GameManager.instance.leaderboardShowLeaderboardUI();
    }

    public void onTapOnLogin()
    {
        GameManager.instance.socialLoginToSocialServices();
    }

    public void onTapOnSendMail()
    {
        GameManager.instance.socialSendMail();
    }

    public void onTapOnFacebookPage()
    {
        Application.OpenURL(FACEBOOK_PAGE_URL);
        GameManager.instance.questOnVisitFacebookPage();
    }

    public void onTapOnTwitterPage()
    {
        Application.OpenURL(TWITTER_PAGE_URL);
        GameManager.instance.questOnVisitTwitterPage();
    }

    public void onTapOnInstagramPage()
    {
        Application.OpenURL(INSTAGRAM_PAGE_URL);
        GameManager.instance.questOnVisitInstagramPage();
    }

    public void onTapOnLanguage(string language)
    {
        GameManager.instance.settingChangeLanguage(language);

        SettingsManager settingsManager = FindObjectOfType<SettingsManager>();
        settingsManager.assignLanguageFlags(language);
        settingsManager.ToggleLanguageMenu();
    }
    #endregion

    #region P O W E R   U P S
    public void OnTapOnLetterHintPowerUp()
    {
        getBoardControllerPuzzle().letterHintPowerUp();
    }

    public void OnTapOnTimePowerUp()
    {
        getBoardControllerPuzzle().timePowerUp();
    }

    public void OnTapOnShufflePowerUp()
    {
        getBoardControllerPuzzle().shufflePowerUp();
    }

    public void OnTapOnGhostbusterPowerUp()
    {
        getBoardControllerPuzzle().ghostbusterPowerUp();
    }

    public void OnTapOnFreezePowerUp()
    {
        getBoardControllerPuzzle().freezePowerUp();
    }

    public void OnTapOnCatchemPowerUp()
    {
        getBoardControllerPuzzle().catchemPowerUp();
    }

    public void OnTapOnShowupPowerUp()
    {
        getBoardControllerPuzzle().showUpPowerUp();
    }
    #endregion
}
