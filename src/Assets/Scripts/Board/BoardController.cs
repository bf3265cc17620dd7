using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using Facebook.Unity;

public class BoardController : MonoBehaviour 
{
    
    // UI MANAGER
    private UIManager uiMan;

    // LOGIC MANAGER
    public BoardControllerPuzzle boardControllerPuzzle;

    // TUTORIAL MANAGER
    public TutorialController tutorial;
    private bool            isTutorialRunning;

    // LEVEL MANAGER
    private Level           level;

    // LEVEL START PANEL
    public GameObject       startLevelPanelPrefab;
    private GameObject      startLevelPanel;
    private bool            isLevelStartPanelRunning;

    // LEVEL COMPLETED PANEL 
    public GameObject       completedLevelPanelPrefab;
    private GameObject      completedLevelPanel;
    private bool            levelCompleted;

    // LEVEL FAIL PANEL
    public GameObject       failedLevelPanelPrefab;
    private GameObject      failedLevelPanel;
    private bool            levelFailed;

    // LEVEL CONTINUE PANEL
    public GameObject       continueLevelPanelPrefab;
    private GameObject      continueLevelPanel;
    private bool            levelContinue;

    // HIDDEN WORD PANEL
    public GameObject       hiddenWordPanelPrefab;
    private GameObject      hiddenWordPanel;
    private int             hiddenWordFreeHintCounter;

    // PAUSE
    public GameObject       pauseMenuPanelPrefab;
    private GameObject      pauseMenuPanel;

    // SHOP 
    public GameObject       shopMenuPanelPrefab;
    private GameObject      shopMenuPanel;

    // QUEST PANEL
    public GameObject       questCompletedPanelPrefab;
    private GameObject      questCompletedPanel;
    private List<Quest>     questCompletedList;
    private Quest           questToShare;

    // SHAPE UNLOCKED PANEL
    public GameObject       shapeUnlockedPanelPrefab;
    private GameObject      shapeUnlockedPanel;
    private bool            shapeUnlockedPopUp;

    // RATE US PANEL
    public GameObject       rateUsPanelPrefab;
    private GameObject      rateUsPanel;

    // HELP PANEL
    public GameObject       helpPanelPrefab;
    private GameObject      helpPanel;

    // DAILY REWARD
    public GameObject       dailyRewardPanelPrefab;
    private GameObject      dailyRewardPanel;

    // SINGLE ITEM SALE
    public GameObject       singleItemSalePrefab;
    private GameObject      singleItemSalePanel;

    #region L I F E   C Y C L E   M E T H O D S
    private void OnEnable()
    {
        TutorialController.OnTutorialCompleted += this.onLevelStartFromTutorial;
    }

    private void OnDisable()
    {
        TutorialController.OnTutorialCompleted -= this.onLevelStartFromTutorial;
    }

    private void OnDestroy()
    {
        TutorialController.OnTutorialCompleted -= this.onLevelStartFromTutorial;
    }


    // Use this for initialization
    void Start ()
    {
        // submit to google analytics
        GameManager.instance.submitGoogleAnalyticsScreen("Board");

        GameManager.instance.levelSetPlayedBoard(true);

        GameManager.instance.playerIncreaseNumberOfBoardsPlayed();


        // clean-up, just to make sure all panels are clear
        startLevelPanel = null;
        completedLevelPanel = null;
        helpPanel = null;
        pauseMenuPanel = null;
        shopMenuPanel = null;
        questCompletedPanel = null;
        rateUsPanel = null;
        shapeUnlockedPanel = null;

        questCompletedList = new List<Quest>();

        // locate UI Manager
        if (uiMan == null)
        {
            GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
            uiMan = (UIManager) uiManager.GetComponent(typeof(UIManager));
        }

        // update current screen
        uiMan.setScreen("board");

        // get level information from gameManager
        level = GameManager.instance.levelGetCurrentLevelInformation();

        // submit to analytics
        GameManager.instance.submitGoogleAnalytics(true, "Level", "Start", level.getLevelID().ToString("00000"), 1);

        // call on before level start so the board can setup everything before launching the level
        boardControllerPuzzle.onBeforeLevelStart();

        // launch tutorial if the player hasn't started
        this.launchTutorials();

        // set the level start message if the tutorial is not active
        if (!isTutorialRunning)
        {
            if (GameManager.instance.storeIsSingleItemOfferRunning() &&
                !GameManager.instance.playerGetSingleItemShown() &&
                GameManager.instance.storeIsStoreReady())
            {
                this.onSingleItemSaleLaunch();
            }else
            {
                startLevelPanel = Instantiate(startLevelPanelPrefab);
                startLevelPanel.transform.SetParent(transform.parent.transform, false);
                startLevelPanel.GetComponent<BoardLevelStartPopUp>().setUp();
                startLevelPanel.GetComponent<UIElement>().Hide(true);

                isLevelStartPanelRunning = true;
                boardControllerPuzzle.onBeforeLevelPaused();

                startLevelPanel.GetComponent<UIElement>().Show(false);
            }   
        }

        // check hidden word free hint
        this.hiddenWordFreeHintCounter = GameManager.instance.levelGetHiddenWordFreeHintNumberForLevel(level.getLevelID());
        if (this.hiddenWordFreeHintCounter > 0)
        {
            this.boardControllerPuzzle.hiddenWordFreeHintEnabled();
        }

        // request interstitial for launching at level completed
        GameManager.instance.adsRequestInterstitial();
    }


    /// <summary>
    /// launch tutorial
    /// </summary>
    private void launchTutorials()
    {
        // init tutorial
        this.tutorial.init();

        // set the tutorial status
        this.isTutorialRunning = false;

        // check main menu tutorial
        if (!GameManager.instance.playerIsTutorialMainMenuCompleted())
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playMainMenuWelcomeTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

        // check the board tutorial 1
        if (!GameManager.instance.playerIsTutorialBoardNormalCompleted() && 
            this.level.getLevelID() == GameManager.instance.playerGetLevelIdForTutorial() )
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();
            this.boardControllerPuzzle.onTutorialBoardStart();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardNormal1Tutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

        // check hidden word tutorial
        if (!GameManager.instance.playerIsTutorialBoardHiddenWordCompleted() && this.level.getNumberOfHiddenWordsToFind() > 0 )
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();
            this.boardControllerPuzzle.onTutorialBoardStart();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardHiddenWordTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

        // check the board tutorial 2
        if (!GameManager.instance.playerIsTutorialBoardHolesCompleted() && this.level.getRatioOfShapes() > 0 )
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardHolesTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

        // check hidden letters tutorial
        if (!GameManager.instance.playerIsTutorialBoardHiddenLettersCompleted() && this.level.getRatioOfHiddenLetters() > 0 )
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardHiddenLettersTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }


        // check double letters tutorial
        if (!GameManager.instance.playerIsTutorialBoardDoubleLettersCompleted() && this.level.getConfigOfDoubleLetters() != "0" )
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardDoubleLettersTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

        // check jumping stapler tutorial
        if (!GameManager.instance.playerIsTutorialBoardStaplersCompleted() && this.level.getConfigOfJumpingStaplers() != "0")
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardStaplersTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }


        // check the board tutorials
        switch(this.level.getTypeBoard())
        {
            case Level.LevelType.arcade:
                // check the arcade tutorial
                if (!GameManager.instance.playerIsTutorialBoardArcadeCompleted())
                {
                    // call the level to stop
                    this.boardControllerPuzzle.onBeforeLevelPaused();

                    // show tutorial
                    this.tutorial.transform.gameObject.SetActive(true);

                    // start the tutorial
                    this.tutorial.playBoardArcadeTutorial();

                    // set the tutorial as active
                    this.isTutorialRunning = true;
                }
            break;
            case Level.LevelType.shuffle:
                // check the shuffle tutorial
                if (!GameManager.instance.playerIsTutorialBoardShuffleCompleted())
                {
                    // call the level to stop
                    this.boardControllerPuzzle.onBeforeLevelPaused();

                    // show tutorial
                    this.tutorial.transform.gameObject.SetActive(true);

                    // start the tutorial
                    this.tutorial.playBoardShuffleTutorial();

                    // set the tutorial as active
                    this.isTutorialRunning = true;
                }
            break;
            case Level.LevelType.rush:
                // check the rush tutorial
                 if (!GameManager.instance.playerIsTutorialBoardRushCompleted())
                {
                    // call the level to stop
                    this.boardControllerPuzzle.onBeforeLevelPaused();

                    // change time before the tutorial
                    this.boardControllerPuzzle.onBeforeTutorialForRush();

                    // show tutorial
                    this.tutorial.transform.gameObject.SetActive(true);

                    // start the tutorial
                    this.tutorial.playBoardRushTutorial();

                    // set the tutorial as active
                    this.isTutorialRunning = true;
                }
            break;
            case Level.LevelType.ghost:
                // check the ghost tutorial
                if (!GameManager.instance.playerIsTutorialBoardGhostCompleted())
                {
                    // call the level to stop
                    this.boardControllerPuzzle.onBeforeLevelPaused();

                    // show tutorial
                    this.tutorial.transform.gameObject.SetActive(true);

                    // start the tutorial
                    this.tutorial.playBoardGhostTutorial();

                    // set the tutorial as active
                    this.isTutorialRunning = true;
                }
            break;
        }

        // check the power ups tutorials if nothing else is running
        if (!this.isTutorialRunning && !GameManager.instance.playerIsTutorialBoardPowerUpsCompleted() &&
            GameManager.instance.progressionGetNumberOfShapes() >= 1 && GameManager.instance.playerGetNumberOfBoardsPlayed() >= 10)
        {
            // call the level to stop
            this.boardControllerPuzzle.onBeforeLevelPaused();

            // show tutorial
            this.tutorial.transform.gameObject.SetActive(true);

            // start the tutorial
            this.tutorial.playBoardPowerUpsTutorial();

            // set the tutorial as active
            this.isTutorialRunning = true;
        }

    }

    /// <summary>
    /// check the tutorial status
    /// </summary>
    public bool isTutorialActive()
    {
        return this.isTutorialRunning;
    }
    #endregion

    #region S T A R T   P O P   U P   M E T H O D S
    public void onLevelStartFromTutorial()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "StartFromTutorial", this.level.getLevelID().ToString("00000"), 1);

        this.boardControllerPuzzle.onLevelStart();

        this.isTutorialRunning = false;
    }

    public void onLevelStartFromPopUp()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "StartFromPopUp", this.level.getLevelID().ToString("00000"), 1);

        this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        boardControllerPuzzle.onLevelStart();

        this.isLevelStartPanelRunning = false;
    }

    public void onOpenStartPopUp()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "OpenStartPopUp", this.level.getLevelID().ToString("00000"), 1);

        // check if the panel is in the currently scene
        if (this.startLevelPanel == null)
        {
            this.startLevelPanel = Instantiate(this.startLevelPanelPrefab);
            this.startLevelPanel.transform.SetParent(transform.parent.transform, false);
            this.startLevelPanel.GetComponent<BoardLevelStartPopUp>().setUp();
            this.startLevelPanel.GetComponent<UIElement>().Hide(true);
        }

        if (!this.startLevelPanel.activeSelf)
        {
            this.startLevelPanel.SetActive(true);
        }

        this.startLevelPanel.GetComponent<UIElement>().Show(false);

        //  launch the level pause
        this.boardControllerPuzzle.onBeforeLevelPaused();

        this.isLevelStartPanelRunning = true;
    }

    public void onLevelContinueFromStartPopUp()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "ContinueFromStartPopUp", this.level.getLevelID().ToString("00000"), 1);

        // hide the start pop ups
        this.startLevelPanel.GetComponent<UIElement>().Hide(false);

        // continue the boards after pause
        this.boardControllerPuzzle.onAfterLevelPaused();

        // set the pop up not running
        this.isLevelStartPanelRunning = false;
    }

    public void onLevelReplay()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "Replay", this.level.getLevelID().ToString("00000"), 1);

        boardControllerPuzzle.onLevelReplay();
    }
    public void onLevelFail()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "Fail", this.level.getLevelID().ToString("00000"), 1);

        this.boardControllerPuzzle.onLevelFail();
    }

    public void onLevelExit()
    {
        GameManager.instance.submitGoogleAnalytics(false, "Level", "Exit", this.level.getLevelID().ToString("00000"), 1);
        
        this.boardControllerPuzzle.onLevelExit(); 
    }

    public bool isLevelStartPanelActive()
    {
        return this.isLevelStartPanelRunning;
    }
    #endregion


    #region C O M P L E T E D   L E V E L   P O P   U P

    // LEVEL COMPLETED
    public void levelCompletedPopUp(int time, bool bestTime)
    {
        // set the status completed
        this.levelCompleted = true;

        // submit to analytics
        GameManager.instance.submitGoogleAnalytics(true, "Level", "Completed", this.level.getLevelID().ToString("00000"), 1);

        // send facebook measurement event
        var eventMeasureParam = new Dictionary<string, object>(){
            {AppEventParameterName.Level, GameManager.instance.levelGetCurrentLevelID()},{AppEventParameterName.Success, "1"}};
        FB.LogAppEvent(AppEventName.AchievedLevel, null, eventMeasureParam);


        // play sound if needed
        if (GameManager.instance.settingGetSound())
        {
            SoundManager.SM.playLevelCompletedSound();
        }
        

        this.completedLevelPanel = Instantiate(this.completedLevelPanelPrefab);
        this.completedLevelPanel.transform.SetParent(transform.parent.transform, false);
        this.completedLevelPanel.GetComponent<BoardLevelCompletePopUp>().setUp(time,bestTime);
        this.completedLevelPanel.GetComponent<UIElement>().Hide(true);


        this.processQueueOfPopUps();
        
    }
    #endregion

    #region C O N T I N U E   P O P   U P
    // launch the continue pop up
    public void launchContinuePopUp()
    {
        this.levelContinue = true;

        // submit to analytics
        GameManager.instance.submitGoogleAnalytics(true, "Continue", "Presented", this.level.getLevelID().ToString("00000"), 1);


        // play sound if needed
        if (GameManager.instance.settingGetSound())
        {
            SoundManager.SM.playGetExtraThings();
        }

        // check if is null
        if (this.continueLevelPanel == null)
        {
            this.continueLevelPanel = Instantiate(this.continueLevelPanelPrefab);
            this.continueLevelPanel.transform.SetParent(transform.parent.transform, false);
            this.continueLevelPanel.GetComponent<BoardLevelContinuePopUp>().setUp();
        }else
        {
            // if not null, check if it is actve
            if (!this.continueLevelPanel.activeSelf)
            {
                this.continueLevelPanel.SetActive(true);
            }

            // if it isn't visible, show the panel
            if (!this.continueLevelPanel.GetComponent<UIElement>().isVisible)
            {
                this.continueLevelPanel.GetComponent<UIElement>().Show(false);
            }

            // return since the panel is ready to show
            return;
        }

        // hide the current pop up
        this.continueLevelPanel.GetComponent<UIElement>().Hide(true);
        this.continueLevelPanel.GetComponent<UIElement>().Show(false);

    }
    // close the continue pop up
    public void closeContinuePopUp(bool isGoingToContinue)
    {
        this.levelContinue = false;

        // check if it is closing because the user decided to continue, or because of timeout / close button
        if (isGoingToContinue)
        {
            GameManager.instance.submitGoogleAnalytics(true, "Continue", "Continue", this.level.getLevelID().ToString("00000"), 1);

            this.continueLevelPanel.GetComponent<UIElement>().Hide(false);
        }else
        {
            GameManager.instance.submitGoogleAnalytics(true, "Continue", "Closed", this.level.getLevelID().ToString("00000"), 1);

            this.continueLevelPanel.GetComponent<UIElement>().Hide(true);
            this.levelFailPopUp();
        }
       
    }
    #endregion

    #region F A I L E D   L E V E L   P O P   U P 
    public void levelFailPopUp()
    {
        // set the status failed
        this.levelFailed = true;

        // submit to analytics
        GameManager.instance.submitGoogleAnalytics(true, "Level", "Failed", this.level.getLevelID().ToString("00000"), 1);
        var eventMeasureParam = new Dictionary<string, object>(){
            {AppEventParameterName.Level, GameManager.instance.levelGetCurrentLevelID()},{AppEventParameterName.Success, "0"}};
        FB.LogAppEvent(AppEventName.AchievedLevel, null, eventMeasureParam);

        // play sound if needed
        if (GameManager.instance.settingGetSound())
        {
            SoundManager.SM.playLevelFailedSound();
        }

        this.failedLevelPanel = Instantiate(this.failedLevelPanelPrefab);
        this.failedLevelPanel.transform.SetParent(transform.parent.transform, false);
        this.failedLevelPanel.GetComponent<BoardLevelFailPopUp>().setUp();
        this.failedLevelPanel.GetComponent<UIElement>().Hide(true);
        
        // process queue of pop ups
        this.processQueueOfPopUps();
    }
    #endregion

    #region P O W E R   U P   M E T H O D S 
    public List<PowerUp.PowerUpType> powerUpGetListOfPowerUpTypes()
    {
        return this.boardControllerPuzzle.powerUpGetListOfPowerUpTypes();
    }
    #endregion

    #region H I D D E N   W O R D   M E T H O D S 
    public void launchHiddenWordPopUp(BoardWordToFind hiddenWord)  
    {
        // call pause
        this.boardControllerPuzzle.onBeforeLevelPaused();

        // set the hidden world to reveal
        this.boardControllerPuzzle.hiddenWordSetWord(hiddenWord);

        // check if the panel is null
        if (this.hiddenWordPanel != null)
        {
            if (!this.hiddenWordPanel.activeSelf)
            {
                this.hiddenWordPanel.SetActive(true);
            }
             
        }else
        {
            this.hiddenWordPanel = Instantiate(this.hiddenWordPanelPrefab);
            this.hiddenWordPanel.transform.SetParent(transform.parent.transform, false);
            this.hiddenWordPanel.GetComponent<UIElement>().Hide(true);
        }

        this.hiddenWordPanel.GetComponent<BoardHiddenWordPanel>().setUp(this.hiddenWordFreeHintCounter>0, hiddenWord);

        // check if it is visible
        if (!this.hiddenWordPanel.GetComponent<UIElement>().isVisible)
        {
            this.hiddenWordPanel.GetComponent<UIElement>().Show(false);
        }

        // update current screen
        uiMan.setScreen("board-hiddenWord");
    }

    /// <summary>
    /// remove one attempt to reveal the hidden words
    /// </summary>
    public void decreaseHiddenWordFreeHintCounter()
    {
        this.hiddenWordFreeHintCounter--;

        if (this.hiddenWordFreeHintCounter <= 0)
        {
            this.boardControllerPuzzle.hiddenWordFreeHintDisabled();
        }
    }


    public void continueRevealingLetterHiddenWordPopUp()
    {
        this.boardControllerPuzzle.onAfterLevelPaused();

        // update current screen
        uiMan.setScreen("board");
    }
    public void continueHiddenWordPopUp()
    {
        this.boardControllerPuzzle.onAfterLevelPaused();

        // launch hide animation
        this.hiddenWordPanel.GetComponent<UIElement>().Hide(false);

        // update current screen
        uiMan.setScreen("board");
    }
    #endregion

    #region P A U S E   M E N U   M E T H O D S
    public void launchPauseMenu()
    {
        // call pause
        this.boardControllerPuzzle.onBeforeLevelPaused();

        // check if the panel is running in the scene already
        if (this.pauseMenuPanel != null)
        {
            if (!this.pauseMenuPanel.activeSelf)
            {
            this.pauseMenuPanel.SetActive(true);  
            }

            if (!this.pauseMenuPanel.GetComponent<UIElement>().isVisible)
            {
                this.pauseMenuPanel.GetComponent<UIElement>().Show(false);  
            }
            return;
        }

        // check if the shop is open
        if (this.shopMenuPanel != null && this.shopMenuPanel.GetComponent<UIElement>().isVisible)
        {
            this.continueShopMenu();
        }

        this.pauseMenuPanel = Instantiate(this.pauseMenuPanelPrefab);
        this.pauseMenuPanel.transform.SetParent(transform.parent.transform, false);
        this.pauseMenuPanel.GetComponent<UIElement>().Hide(true);
        this.pauseMenuPanel.GetComponent<BoardPausePopUp>().setUp();
        this.pauseMenuPanel.GetComponent<UIElement>().Show(false);  

    }
    public void continuePauseMenu()
    {
        // continue board
        this.boardControllerPuzzle.onAfterLevelPaused();

        // hide pause
        this.pauseMenuPanel.GetComponent<UIElement>().Hide(false);        
    }
    public void soundCheckPauseMenu()
    {
        // forward pause menu request to check status 
        this.pauseMenuPanel.GetComponent<BoardPausePopUp>().checkStatusSound();
    }
    #endregion

    #region S H O P   M E T H O D S
    public void launchShopMenu()
    {
        // call pause
        if (this.levelContinue)
        {
            this.continueLevelPanel.GetComponent<UIElement>().Hide(true);
        }else
        {
            this.boardControllerPuzzle.onBeforeLevelPaused();
        }   

        // check if the panel is running in the scene already
        if (this.shopMenuPanel != null)
        {
            if (!this.shopMenuPanel.activeSelf)
            {
                this.shopMenuPanel.SetActive(true);  
            }

            if (!this.shopMenuPanel.GetComponent<UIElement>().isVisible)
            {
                this.shopMenuPanel.GetComponent<UIElement>().Show(false);  
            }

            // replace card prefabs
            this.shopMenuPanel.GetComponent<BoardShopPopUp>().updateShopList();

            // enable sorting override on header, as closing disabled it
            GameObject.FindGameObjectWithTag("BoardTopBar").GetComponent<BoardTopInfoBar>().hardCurrencyBalanceOverrideSorting(true);

            // update current screen
            uiMan.setScreen("board-shop");
            return;
        }


        // enable sorting override on header
        GameObject boardTopBarTag = GameObject.FindGameObjectWithTag("BoardTopBar");
        BoardTopInfoBar boardTopBar = (BoardTopInfoBar)boardTopBarTag.GetComponent(typeof(BoardTopInfoBar));
        boardTopBar.hardCurrencyBalanceOverrideSorting(true);

        this.shopMenuPanel = Instantiate(this.shopMenuPanelPrefab);
        this.shopMenuPanel.transform.SetParent(transform.parent.transform, false);
        this.shopMenuPanel.GetComponent<UIElement>().Hide(true);
        this.shopMenuPanel.GetComponent<BoardShopPopUp>().setUp();
        this.shopMenuPanel.GetComponent<UIElement>().Show(false);

        // update current screen
        uiMan.setScreen("board-shop");
    }
    public void continueShopMenu()
    {
        // disable sorting override on header
        GameObject boardTopBarTag = GameObject.FindGameObjectWithTag("BoardTopBar");
        BoardTopInfoBar boardTopBar = (BoardTopInfoBar)boardTopBarTag.GetComponent(typeof(BoardTopInfoBar));
        boardTopBar.hardCurrencyBalanceOverrideSorting(false);


        // continue board
        this.shopMenuPanel.GetComponent<UIElement>().Hide(false);

        if (this.levelContinue)
        { 

            // show the level continue still open
            if (this.continueLevelPanel == null)
            {
                this.continueLevelPanel = Instantiate(this.continueLevelPanelPrefab);
                this.continueLevelPanel.transform.SetParent(transform.parent.transform, false);
                this.continueLevelPanel.GetComponent<BoardLevelContinuePopUp>().setUp();
            }else
            {
                // if not null, check if it is actve
                if (!this.continueLevelPanel.activeSelf)
                {
                    this.continueLevelPanel.SetActive(true);
                }

                // if it isn't visible, show the panel
                if (!this.continueLevelPanel.GetComponent<UIElement>().isVisible)
                {
                    this.continueLevelPanel.GetComponent<UIElement>().Show(false);
                }

                return;
            }

        }else
        {
            this.boardControllerPuzzle.onAfterLevelPaused();
        }       
    }
    public void updateShopBoard()
    {
        // ask the shop to update the list
        if (this.shopMenuPanel.activeSelf)
        {
            BoardShopPopUp shop = this.shopMenuPanel.GetComponent<BoardShopPopUp>();
            shop.updateShopList();
        }
    }
    #endregion

    #region H E L P   M E T H O D S 
    public void onHelpOpenSoftCurrency()
    {
        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // hide the current pop ups
        if (this.isLevelStartPanelRunning)
        {
            this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        }else
        {
            this.completedLevelPanel.GetComponent<UIElement>().Hide(false);
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("softCurrency", this);
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpOpenLevelTypeAndShape()
    {
        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // hide the current pop ups
        if (this.isLevelStartPanelRunning)
        {
            this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("levelType", this);
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpOpenVariants()
    {
        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // hide the current pop ups
        if (this.isLevelStartPanelRunning)
        {
            this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("variants", this);
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpOpenLetter()
    {
        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // hide the current pop ups
        if (this.isLevelStartPanelRunning)
        {
            this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        }else
        {
            this.completedLevelPanel.GetComponent<UIElement>().Hide(false);
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("shape", this);
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpOpenPowerUps()
    {
        // stop the board
        this.boardControllerPuzzle.onBeforeLevelPaused();

        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("powerUps", this);

        // stop the board
        this.boardControllerPuzzle.onBeforeLevelPaused();

        // show the new power up pop up
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpOpenHiddenObject()
    {
        // hide the current pop ups
        if (this.isLevelStartPanelRunning)
        {
            this.startLevelPanel.GetComponent<UIElement>().Hide(false);
        }else if (this.levelCompleted)
        {
            this.completedLevelPanel.GetComponent<UIElement>().Hide(false);
        }else if (this.levelFailed)
        {
            this.failedLevelPanel.GetComponent<UIElement>().Hide(false);
        }else
        {
            this.boardControllerPuzzle.onBeforeLevelPaused();
        }

        // if help is already running, close it
        if (this.helpPanel != null)
        {
            Destroy(this.helpPanel);
            this.helpPanel = null;
        }

        // update current screen
        uiMan.setScreen("board-help");

        // launch help 
        this.helpPanel = Instantiate(this.helpPanelPrefab);
        this.helpPanel.transform.SetParent(transform.parent.transform, false);
        this.helpPanel.GetComponent<HelpViewPopUp>().setUp("hiddenObject", this);
        this.helpPanel.GetComponent<UIElement>().Hide(true);
        this.helpPanel.GetComponent<UIElement>().Show(false);
    }

    public void onHelpClosedSoftCurrency()
    {
        // hide tutorial
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board");  
        }else
        {
            if (!this.completedLevelPanel.activeSelf)
            {
                this.completedLevelPanel.SetActive(true);
            }

             // show the pop up again
            this.completedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-complete");
        }
    }
    public void onHelpClosedLevelTypeAndShape()
    {
        // hide tutorial
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board");  
        }
    }
    public void onHelpClosedVariants()
    {
        // hide tutorial
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board");  
        }
    }
    public void onHelpClosedLetter()
    {
        // hide tutorial
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board");  
        }else
        {
            if (!this.completedLevelPanel.activeSelf)
            {
                this.completedLevelPanel.SetActive(true);
            }

             // show the pop up again
            this.completedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-complete");
        }
    }
    public void onHelpClosedPowerUps()
    {
        // close tutorial panel
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // continue the level
        this.boardControllerPuzzle.onAfterLevelPaused();

        // update current screen
        uiMan.setScreen("board");
    }
    public void onHelpClosedHiddenWord()
    {
        // hide tutorial
        this.helpPanel.GetComponent<UIElement>().Hide(false);

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);  

            // update current screen
            uiMan.setScreen("board");
        }else if (this.levelCompleted)
        {
            if (!this.completedLevelPanel.activeSelf)
            {
                this.completedLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.completedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-complete");
        }else if (this.levelFailed)
        {
            if (!this.failedLevelPanel.activeSelf)
            {
                this.failedLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.failedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-fail");
        }else
        {
            this.boardControllerPuzzle.onAfterLevelPaused();

            // update current screen
            uiMan.setScreen("board");
        }
    }
    /// <summary>
    /// close the help pop ups according to the state of the game 
    /// </summary>
    public void onHelpClosedFromBack()
    {
        // destroy help panel
        Destroy(this.helpPanel);
        this.helpPanel = null;

        // check if the level start or end is running
        if (this.isLevelStartPanelRunning)
        {
            if (!this.startLevelPanel.activeSelf)
            {
                this.startLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.startLevelPanel.GetComponent<UIElement>().Show(false);
    
            // update current screen
            uiMan.setScreen("board");
        }else if (this.levelCompleted)
        {
            if (!this.completedLevelPanel.activeSelf)
            {
                this.completedLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.completedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-complete");
        }else if (this.levelFailed)
        {
            if (!this.failedLevelPanel.activeSelf)
            {
                this.failedLevelPanel.SetActive(true);
            }

            // show the pop up again
            this.failedLevelPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-fail");
        }else
        {
            this.boardControllerPuzzle.onAfterLevelPaused();

            // update current screen
            uiMan.setScreen("board");
        }
    }
    #endregion

    #region A D S 
    /// <summary>
    /// show interstitial ads
    /// </summary>
    public void showInterstitial()
    { 
        GameManager.instance.adsPresentInterstitial();
    }
    #endregion


    #region R A T E   U S   M E T H O D S 
    /// <summary>
    /// launch the rate us panel
    /// </summary>
    public void rateUs()
    {
        // if the quest is completed, hide it 
        if (this.questCompletedPanel != null)
        { 
            this.questCompletedPanel.GetComponent<UIElement>().Hide(false);
        }

        // if the shape is completed, hide it 
        if (this.shapeUnlockedPanel != null)
        {
            this.shapeUnlockedPanel.GetComponent<UIElement>().Hide(false);
        }

        // hide complete level pop up
        if (this.completedLevelPanel != null)
        {
            this.completedLevelPanel.GetComponent<UIElement>().Hide(false);
        }

        // display rate us panel
        this.rateUsPanel = Instantiate(this.rateUsPanelPrefab);
        this.rateUsPanel.transform.SetParent(transform.parent.transform, false);
        this.rateUsPanel.GetComponent<UIElement>().Hide(true);
        this.rateUsPanel.GetComponent<UIElement>().Show(false);

        // update current screen
        uiMan.setScreen("board-rate");
    }
    #endregion


    #region Q U E S T   C O M P L E T E D   M E T H O D S 
    /// <summary>
    /// destroy the current pop up 
    /// </summary>
    public void destroyQuestPopUp()
    {
        // make sure the object is not null, otherwise skip the method
        if (this.questCompletedPanel == null)
        {
            return;
        }

        Destroy(this.questCompletedPanel); 
        this.questCompletedPanel = null;    
    }
    #endregion


    #region D A I L Y   R E W A R D 
    public void onDailyRewardOpen()
    {
        // hide level completion popup
        this.completedLevelPanel.GetComponent<UIElement>().Hide(false);

        // show daily roulette popup
        this.dailyRewardPanel = Instantiate(this.dailyRewardPanelPrefab);
        this.dailyRewardPanel.transform.SetParent(transform.parent.transform, false);
        this.dailyRewardPanel.GetComponent<SharedDailyRoulette>().setUp();
        this.dailyRewardPanel.GetComponent<UIElement>().Hide(true);
        this.dailyRewardPanel.GetComponent<UIElement>().Show(false);


    }
    public void onDailyRewardClosed()
    {
        Destroy(this.dailyRewardPanel); 
        this.dailyRewardPanel = null;   


        // ask for the next level and begin
        this.uiMan.onTapOnNextLevelCompleted();  
    }
    #endregion


    #region S A L E S  M E T H O D S 
    /// <summary>
    /// launch the single item sale
    /// </summary>
    public void onSingleItemSaleLaunch()
    {
        //submit google analytics
        GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "Open", "Board", 1);

        this.singleItemSalePanel = Instantiate(this.singleItemSalePrefab);
        this.singleItemSalePanel.transform.SetParent(transform.parent.transform, false);
        this.singleItemSalePanel.GetComponent<SharedSpecialSalePanel>().setUp();
        this.singleItemSalePanel.GetComponent<UIElement>().Hide(true);
        this.singleItemSalePanel.GetComponent<UIElement>().Show(false);

        GameManager.instance.playerSetSingleItemShown(true);
    }

    /// <summary>
    /// close the pop up single sale
    /// </summary>
    public void onSingleItemSaleClose()
    {
        // destroy the sale
        Destroy(this.singleItemSalePanel);

        // launch the level start
        this.startLevelPanel = Instantiate(this.startLevelPanelPrefab);
        this.startLevelPanel.transform.SetParent(transform.parent.transform, false);
        this.startLevelPanel.GetComponent<BoardLevelStartPopUp>().setUp();
        this.startLevelPanel.GetComponent<UIElement>().Hide(true);

        this.isLevelStartPanelRunning = true;
        this.boardControllerPuzzle.onBeforeLevelPaused();

        if (!this.startLevelPanel.activeSelf)
        {
            this.startLevelPanel.SetActive(true);
        }
        
        this.startLevelPanel.GetComponent<UIElement>().Show(false);
    }

    #endregion

    #region P O P   U P  M E T H O D S 
    public void processQueueOfPopUps()
    {
        // check if the quest panel or shape panel are running in the scene
        if (this.questCompletedPanel != null)
        {
            this.questCompletedPanel.GetComponent<UIElement>().Hide(false);
        }
        

        // check if the shape is running in the scene
        if (this.shapeUnlockedPanel != null)
        {
            this.shapeUnlockedPanel.GetComponent<UIElement>().Hide(false);
        }
       

        // check if we need to show any quests first
        if (this.questCompletedList.Count > 0)
        {
            this.questToShare = this.questCompletedList[0];
            this.questCompletedList.RemoveAt(0);

            // display the pop up
            this.questCompletedPanel = Instantiate(this.questCompletedPanelPrefab);
            this.questCompletedPanel.transform.SetParent(transform.parent.transform, false);
            this.questCompletedPanel.GetComponent<QuestCompletedPopUp>().setUp(this.questToShare);
            this.questCompletedPanel.GetComponent<UIElement>().Hide(true);
            this.questCompletedPanel.GetComponent<UIElement>().Show(false);

            // update current screen
            uiMan.setScreen("board-quest");
        }else
        {
            //check if we need to show the shape completed
            if (this.shapeUnlockedPopUp)
            {
                if (this.shapeUnlockedPanel != null)
                {
                    this.shapeUnlockedPanel.GetComponent<UIElement>().Show(false);
                }else
                {
                    this.shapeUnlockedPopUp = false;
                    this.shapeUnlockedPanel = Instantiate(this.shapeUnlockedPanelPrefab);
                    this.shapeUnlockedPanel.transform.SetParent(transform.parent.transform, false);
                    this.shapeUnlockedPanel.GetComponent<BoardShapeUnlockedPopUp>().setUp();
                    this.shapeUnlockedPanel.GetComponent<UIElement>().Hide(true);
                    this.shapeUnlockedPanel.GetComponent<UIElement>().Show(false);

                    // update current screen
                    uiMan.setScreen("board-shape");
                }

            }else
            {
                // then, check if the user was won or lost the game
                if (this.levelCompleted)
                {
                    // update current screen
                    uiMan.setScreen("board-complete");

                    if (!this.completedLevelPanel.activeSelf)
                    {
                        this.completedLevelPanel.SetActive(true);
                    }

                    this.completedLevelPanel.GetComponent<UIElement>().Show(false);
                }else if (this.levelContinue)
                {
                    // update current screen
                    uiMan.setScreen("board-continue");

                    // check if the container is active in the scene
                    if (!this.continueLevelPanel.activeSelf)
                    {
                        this.continueLevelPanel.SetActive(true);
                    }
                    this.continueLevelPanel.GetComponent<UIElement>().Show(false);

                }else if (this.levelFailed)
                {
                    // update current screen
                    uiMan.setScreen("board-fail");

                    if (!this.failedLevelPanel.activeSelf)
                    {
                        this.failedLevelPanel.SetActive(true);
                    }

                    this.failedLevelPanel.GetComponent<UIElement>().Show(false);
                }
            }

            
            
        }
    }

    public void setShapeUnlockedPopUp(bool unlocked)
    {
        this.shapeUnlockedPopUp = unlocked;
    }
    public void addQuestCompleted(Quest questParam)
    {
        this.questCompletedList.Add(questParam);
    }
    public Quest getQuestShared()
    {
        return this.questToShare;
    }
    #endregion

}
