/*
 * Runs one word-search board level: Start fetches the level from GameManager, puts a new Timer on
 * its own GameObject, and builds a BoardControllerDrawAndSwipe that does the board and word-list
 * work. Letter input, found words and Timer events come in here and are forwarded to that helper.
 * The power-up slots are typed from the level's time limit, board type, jumping-stapler config and
 * hidden-letter ratio, and active power-ups and use counts are tracked. On completion or failure
 * the time spent and usage counts go to GameManager, and BoardController shows the pop-up; pausing
 * always stops and restarts the timer together with the board.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class BoardControllerPuzzle : MonoBehaviour
{
	/// <summary>
	/// Looked up by the "UIManager" tag at the end of Start, and only when nothing was assigned
	/// before.
	/// </summary>
	private UIManager uiMan;

	/// <summary>
	/// Receives the pop-up requests: shape unlocked, level completed, and opening or closing the
	/// continue pop-up.
	/// </summary>
	public BoardController boardController;

	/// <summary>
	/// Created in Start from the level and the scene objects below; most public methods here only
	/// forward to it, so it must exist before any of them are called.
	/// </summary>
	private BoardControllerDrawAndSwipe boardControllerDrawAndSwype;

	/// <summary>
	/// Scene areas and prefabs that Start passes unchanged to the BoardControllerDrawAndSwipe
	/// constructor.
	/// </summary>
	public GameObject boardArea;
	public GameObject wordsArea;
	public GameObject selectedWordBar;
	public GameObject wordToFindPanelPrefab;
	public GameObject selectorPrefab;
	public GameObject letterPrefab;
	public GameObject jumpingStaplersPrefab;
	public GameObject wordHintPrefab;

	/// <summary>
	/// Filled in Start; the level drives every power-up slot choice and every GameManager report.
	/// </summary>
	private Level level;
	private Timer timer;
	private int timeForLevel;

	/// <summary>
	/// Four power-up buttons. The letter-hint and time slots are always set up and activated. In
	/// untimed levels the time slot is given the freeze or shuffle type instead. The two variable
	/// slots are set up and activated only while their GameObject is active.
	/// </summary>
	public GameObject powerUpTypeLetterHint;
    public GameObject powerUpTypeTime;
    public GameObject powerUpTypeVariable1;
    public GameObject powerUpTypeVariable2;

	/// <summary>
	/// Active-power-up flags. isLetterHint is refreshed from the board by checkIfLetterHintActive;
	/// the other flags are set by a power-up method and cleared by its matching stop method.
	/// </summary>
	private bool isLetterHint;
	private BoardWordToFind letterHintWord;
	private bool isTimePowerUp;
	private bool isGhostbusterPowerUp;
	private bool isFreezePowerUp;
	private bool isCatchemPowerUp;
	private bool isShowupPowerUp;

	/// <summary>
	/// Use counters, each raised once per power-up call. Only the letter-hint, time and shuffle
	/// counts are passed to achievements, leaderboard and analytics.
	/// </summary>
	private int letterHintPowerUpsUsed;
	private int timePowerUpsUsed;
	private int shufflePowerUpsUsed;
	private int ghostbusterPowerUpsUsed;
	private int freezePowerUpsUsed;
	private int catchemPowerUpsUsed;
	private int showupPowerUpsUsed;

	/// <summary>
	/// While true, onTimeUpForRush ignores the timer; set by onBeforeTutorialForRush and cleared by
	/// onAfterTutorialForRush or onLevelStart.
	/// </summary>
	private bool tutorialForRush;

	/// <summary>
	/// Static event, so every subscriber is called when any instance calls resetSelectors.
	/// </summary>
	public delegate void ResetSelectors();
	public static event ResetSelectors OnResetSelectors;

    /// <summary>
    /// Board cell of the hinted letter; -1 in both means no hint is placed, and
    /// checkIfLetterHintActive relies on that pair.
    /// </summary>
    private int letterHintRow = -1;
    private int letterHintCol = -1;

    /// <summary>
    /// Word waiting for a letter reveal; set by hiddenWordSetWord and cleared after a reveal or a
    /// reset.
    /// </summary>
    private BoardWordToFind hiddenWordActive;

    /// <summary>
    /// Floating texts; both start hidden and are shown only by the two animation methods at the end
    /// of the class.
    /// </summary>
    public TMPro.TextMeshProUGUI arcadeAddTimeText;
    public TMPro.TextMeshProUGUI encourageText;

    /// <summary>
    /// Timer raises static events, so the handlers are attached here and removed in OnDisable and
    /// again in OnDestroy; removing a handler that is not attached does nothing in C#.
    /// </summary>
    void OnEnable()
    {
        Timer.OnTimePowerUpOver += stopTimePowerUp;
        Timer.OnShowupPowerUpOver += stopShowupPowerUp;
        Timer.OnPowerUpForAds += powerUpForAdsSetUp;
        Timer.OnTimeOver += onLevelTimeOver;
    }

    void OnDisable()
    {
        Timer.OnTimePowerUpOver -= stopTimePowerUp;
        Timer.OnShowupPowerUpOver -= stopShowupPowerUp;
        Timer.OnPowerUpForAds -= powerUpForAdsSetUp;
        Timer.OnTimeOver -= onLevelTimeOver;
    }

    void OnDestroy()
    {
        Timer.OnTimePowerUpOver -= stopTimePowerUp;
        Timer.OnShowupPowerUpOver -= stopShowupPowerUp;
        Timer.OnPowerUpForAds -= powerUpForAdsSetUp;
        Timer.OnTimeOver -= onLevelTimeOver;
        // Lets the board helper clean up its own state when this component is destroyed.
        boardControllerDrawAndSwype.onLevelDestroy();
    }

    // Use this for initialization
    void Start()
    {
        // Must come first: the helper constructor and the power-up slot choice below both read the
        // level.
        level = GameManager.instance.levelGetCurrentLevelInformation();

        // The timer lives on a new, separate GameObject, not on this one.
        GameObject emptyGameObject = new GameObject();
        timer = (Timer)emptyGameObject.AddComponent(typeof(Timer));

        boardControllerDrawAndSwype = new BoardControllerDrawAndSwipe(this, level, boardArea, wordsArea, wordToFindPanelPrefab, selectedWordBar, selectorPrefab, letterPrefab, jumpingStaplersPrefab);

        // Runs before the type choice, so setUp reaches the variable slots that are active in the
        // scene at this moment, including any the next step hides.
        powerUpSetUp();
        if (level.getTimeLimit() > 0)
        {
            powerUpSetTypeVariableForTimedLevels();
        }
        else
        {
            powerUpSetTypeVariableForNoTimedLevels();
        }

        // Free power-up only for new players; with a setting of 3, players with 0, 1 or 2 boards
        // played get one.
        if (GameManager.instance.playerGetNumberOfBoardsPlayed() < GameManager.instance.settingGetFreePowerUpsNumberOfLevels())
        {
            powerUpApplyFreeGiveAway();
        }

        arcadeAddTimeText.gameObject.SetActive(false);
        encourageText.gameObject.SetActive(false);
        hiddenWordActive = null;

        // A fresh level starts outside the rush tutorial; onBeforeTutorialForRush turns it on
        // later if needed.
        this.tutorialForRush = false;

        if (uiMan == null)
        {
            GameObject g = GameObject.FindGameObjectWithTag("UIManager");
            uiMan = (UIManager)g.GetComponent(typeof(UIManager));
        }
    }

    /// <summary>
    /// Every input is reported to the timer through interactionMade before the board handles it.
    /// </summary>
    public void onLetterSelected(int row, int col, float px, float py)
    {
        timer.interactionMade();
        boardControllerDrawAndSwype.letterSelected(row, col, px, py);
    }

    public void onLetterReleased()
    {
        timer.interactionMade();
        boardControllerDrawAndSwype.letterReleased();
    }

    public void onWordFound(string foundWord)
    {
        timer.interactionMade();

        // The hint is cleared first when the found word is the hinted one, so no hint marker is
        // left on a word that is done.
        if (isLetterHintPowerUpActive() && foundWord == letterHintWord.getValue())
        {
            stopLetterHint();
        }

        // The helper's true result from removing the word is what ends the level as completed.
        if (boardControllerDrawAndSwype.deleteWord(foundWord))
        {
            onLevelCompleted();
        }
    }

    /// <summary>
    /// Raises OnResetSelectors only when something subscribed, since raising a null event would
    /// throw.
    /// </summary>
    public void resetSelectors()
    {
        if (OnResetSelectors != null)
        {
            OnResetSelectors();
        }
    }

    public List<BoardLetter> getListOfSwyppedLetters()
    {
        return boardControllerDrawAndSwype.getListOfSwyppedLetters();
    }

    /// <summary>
    /// Cast to int before returning, as every report in this class does with the timer value.
    /// </summary>
    public int getTimeSpentForLevel()
    {
        return (int)timer.timeSpentForLevel();
    }

    /// <summary>
    /// Untimed levels ignore this. If the board can still handle the ghost timeout through
    /// onSetLetterForTimedGhost, the level goes on; otherwise the continue offer is shown.
    /// </summary>
    public void onTimeUpForGhost()
    {
        if (level.getTimeLimit() <= 0)
        {
            return;
        }

        if (boardControllerDrawAndSwype.onSetLetterForTimedGhost())
        {
            return;
        }

        onLevelFailAndContinue();
    }

    /// <summary>
    /// No failure during the rush tutorial; otherwise the continue pop-up is offered.
    /// </summary>
    public void onTimeUpForRush()
    {
        if (tutorialForRush)
        {
            return;
        }
        onLevelFailAndContinue();
    }

    /// <summary>
    /// Handler for Timer.OnTimeOver, attached in OnEnable.
    /// </summary>
    public void onLevelTimeOver()
    {
        onLevelFailAndContinue();
    }

    /// <summary>
    /// Adds the timer's continue bonus; called by onLevelContinue before the board is reset.
    /// </summary>
    public void addExtraTimeForContinue()
    {
        timer.onAddTimeFromContine();
    }

    public void onBeforeLevelStart()
    {
        boardControllerDrawAndSwype.onBeforeLevelStart();
    }

    /// <summary>
    /// Ends a pending rush tutorial first, then starts the board, activates the power-up buttons,
    /// and unpauses the timer last so no time runs while the board starts.
    /// </summary>
    public void onLevelStart()
    {
        if (this.tutorialForRush)
        {
            onAfterTutorialForRush();
        }
        boardControllerDrawAndSwype.onLevelStart();
        powerUpTypeLetterHint.GetComponent<PowerUp>().activatePowerUp();
        powerUpTypeTime.GetComponent<PowerUp>().activatePowerUp();
        if (powerUpTypeVariable1.activeSelf)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().activatePowerUp();
        }
        if (powerUpTypeVariable2.activeSelf)
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().activatePowerUp();
        }

        timer.setPause(false);
    }

    /// <summary>
    /// Only activates the board and word areas, without the timer and power-up start done in
    /// onLevelStart.
    /// </summary>
    public void onTutorialBoardStart()
    {
        boardControllerDrawAndSwype.onActivateBoardAndWordsAreas();
    }

    public void onBeforeTutorialForRush()
    {
        boardControllerDrawAndSwype.onBeforeTutorialForRush();
        this.tutorialForRush = true;
    }

    public void onAfterTutorialForRush()
    {
        boardControllerDrawAndSwype.onAfterTutorialForRush();
        this.tutorialForRush = false;
    }

    /// <summary>
    /// Pausing first stops the timer, so each of the later timeSpentForLevel reads gives the same
    /// value.
    /// </summary>
    public void onLevelCompleted()
    {
        onBeforeLevelPaused();

        //checkin if the level completed unlocks a new shape
        bool newShapeUnlocked = false;
        if (GameManager.instance.packCheckIfShapeUnlocked(level.getLevelID()))
        {
            boardController.setShapeUnlockedPopUp(true);
            newShapeUnlocked = true;
        }

        // Read before progressionAddLevelResult records this run, so the comparison is with the
        // stored progression.
        int softCurrencyGiven = GameManager.instance.progressionCompareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(level.getLevelID(), true);

        bool isFastestTime = false;
        // A level not completed before always counts as the fastest time. Otherwise the stored
        // best must be at least the new time, so ties count: best 60 and now 55 or 60 gives true,
        // now 61 gives false.
        if (!GameManager.instance.progressionIsLevelCompleted(level.getLevelID()) || GameManager.instance.progressionGetLevelBestTime(level.getLevelID()) >= (int)timer.timeSpentForLevel())
        {
            isFastestTime = true;
        }

        // Recorded only after isFastestTime is computed; done the other way round, the check would
        // compare against this run.
        GameManager.instance.progressionAddLevelResult(level.getLevelID(), (int)timer.timeSpentForLevel(), true);
        GameManager.instance.questOnLevelComplete(level.getTypeBoard(), true, boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), boardControllerDrawAndSwype.getNumberOfHiddenWordsFound(), softCurrencyGiven);
        GameManager.instance.achievementsOnLevelComplete(true, level.getTypeBoard(), (int)timer.timeSpentForLevel(), boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), letterHintPowerUpsUsed, timePowerUpsUsed, shufflePowerUpsUsed, newShapeUnlocked);
        GameManager.instance.leaderboardOnLevelComplete(true, (int)timer.timeSpentForLevel(), boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), this.letterHintPowerUpsUsed+this.timePowerUpsUsed+this.shufflePowerUpsUsed, newShapeUnlocked);

        // The level ID is zero-padded to five digits, e.g. 42 becomes "00042".
        GameManager.instance.submitFirebaseLevelEvent(level.getLevelID().ToString("00000"), level.getTypeBoard(), true, boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), softCurrencyGiven, (int) timer.timeSpentForLevel(), this.letterHintPowerUpsUsed, this.timePowerUpsUsed, this.shufflePowerUpsUsed);

        boardController.levelCompletedPopUp((int)timer.timeSpentForLevel(), isFastestTime);
    }

    /// <summary>
    /// Pauses and offers a continue; the failure itself is reported by onLevelFail.
    /// </summary>
    public void onLevelFailAndContinue()
    {
        onBeforeLevelPaused();
        boardController.launchContinuePopUp();
    }

    /// <summary>
    /// Adds time, then resets the board part that timed out (ghost letters or rush state), resumes,
    /// and closes the pop-up with true; other board types only get the time.
    /// </summary>
    public void onLevelContinue()
    {
        addExtraTimeForContinue();
        switch (level.getTypeBoard())
        {
            case Level.LevelType.ghost:
                boardControllerDrawAndSwype.onResetGhost();
                break;
            case Level.LevelType.rush:
                boardControllerDrawAndSwype.onContinueRush();
                break;
            default:
                break;
        }

        onAfterLevelPaused();
        boardController.closeContinuePopUp(true);
    }

    /// <summary>
    /// Closes the continue pop-up with false and does not resume the level.
    /// </summary>
    public void continueFromAdsFailed()
    {
        boardController.closeContinuePopUp(false);
    }

    /// <summary>
    /// Final failure: no soft currency is reported, and no shape unlock is passed. Unlike
    /// onLevelCompleted, this also sends a Unity Analytics event and deletes the saved level.
    /// </summary>
    public void onLevelFail()
    {
        GameManager.instance.questOnLevelComplete(level.getTypeBoard(), false, boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), boardControllerDrawAndSwype.getNumberOfHiddenWordsFound(), 0);
        GameManager.instance.achievementsOnLevelComplete(false, level.getTypeBoard(), (int)timer.timeSpentForLevel(), boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), letterHintPowerUpsUsed, timePowerUpsUsed, shufflePowerUpsUsed, false);
        GameManager.instance.leaderboardOnLevelComplete(false, (int)timer.timeSpentForLevel(), boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), this.letterHintPowerUpsUsed + this.timePowerUpsUsed + this.shufflePowerUpsUsed, false);

        GameManager.instance.submitFirebaseLevelEvent(level.getLevelID().ToString("00000"), level.getTypeBoard(), false, boardControllerDrawAndSwype.getTotalNumberOfFoundWords(),0,  (int)timer.timeSpentForLevel(), this.letterHintPowerUpsUsed, this.timePowerUpsUsed, this.shufflePowerUpsUsed);

        GameManager.instance.submitUnityAnalyticsLevelEvent(level.getLevelID().ToString("00000"), level.getTypeBoard(), false, boardControllerDrawAndSwype.getTotalNumberOfFoundWords(), 0, (int)timer.timeSpentForLevel(), this.letterHintPowerUpsUsed, this.timePowerUpsUsed, this.shufflePowerUpsUsed);

        boardControllerDrawAndSwype.deleteSavedLevel();
    }

    public void onLevelReplay()
    {
        boardControllerDrawAndSwype.onLevelReplay();
    }

    public void onLevelExit()
    {
        boardControllerDrawAndSwype.onLevelExit();
    }

    /// <summary>
    /// Timer pauses before the board and the interaction is recorded last; onAfterLevelPaused
    /// undoes these steps in reverse order.
    /// </summary>
    public void onBeforeLevelPaused()
    {
        timer.setPause(true);
        boardControllerDrawAndSwype.onBeforeLevelPaused();
        timer.interactionMade();
    }

    public void onAfterLevelPaused()
    {
        boardControllerDrawAndSwype.onAfterLevelPaused();
        timer.setPause(false);
        timer.interactionMade();
    }

    /// <summary>
    /// setUp on each slot; the variable slots are skipped while their GameObject is inactive.
    /// </summary>
    private void powerUpSetUp()
    {
        powerUpTypeLetterHint.GetComponent<PowerUp>().setUp();
        powerUpTypeTime.GetComponent<PowerUp>().setUp();
        if (powerUpTypeVariable1.activeSelf)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().setUp();
        }
        if (powerUpTypeVariable2.activeSelf)
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().setUp();
        }
    }

    /// <summary>
    /// Timed levels keep the time slot. With staplers (config not "0"), variable 1 is catchem and
    /// variable 2 is ghostbuster on ghost boards. If the board has hidden letters it gets showup,
    /// freeze on shuffle boards, and shuffle otherwise. Without staplers, each earlier choice moves
    /// to variable 1, and variable 2 takes the next one down.
    /// </summary>
    private void powerUpSetTypeVariableForTimedLevels()
    {
        if (this.level.getConfigOfJumpingStaplers() != "0")
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.catchem);
            if (level.getTypeBoard() == Level.LevelType.ghost)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.ghostbuster);
            }
            else if (level.getRatioOfHiddenLetters() > 0)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
            }
            else if (level.getTypeBoard() == Level.LevelType.shuffle)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.freeze);
            }
            else
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
            }
        }
        else
        {
            // Ghost boards without staplers: variable 1 is ghostbuster, and variable 2 depends on
            // the hidden-letter ratio.
            if (level.getTypeBoard() == Level.LevelType.ghost)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.ghostbuster);
                if (level.getRatioOfHiddenLetters() > 0)
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
                }
                else if (level.getTypeBoard() == Level.LevelType.shuffle)
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.freeze);
                }
                else
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
                }
            }
            else if (level.getRatioOfHiddenLetters() > 0)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
                if (level.getTypeBoard() == Level.LevelType.shuffle)
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.freeze);
                }
                else
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
                }
            }
            else if (level.getTypeBoard() == Level.LevelType.shuffle)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.freeze);
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
            }
            else
            {
                powerUpTypeVariable2.SetActive(false);
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
                powerUpTypeVariable1.GetComponentInParent<HorizontalLayoutGroup>().spacing = 70;
            }
        }
    }

    /// <summary>
    /// Untimed levels retype the time slot: freeze on shuffle boards, shuffle otherwise. The
    /// variable slots then only take catchem, ghostbuster or showup, and any slot left empty is
    /// hidden.
    /// </summary>
    private void powerUpSetTypeVariableForNoTimedLevels()
    {
        if (level.getTypeBoard() == Level.LevelType.shuffle)
        {
            powerUpTypeTime.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.freeze);
        }
        else
        {
            powerUpTypeTime.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.shuffle);
        }

        if (level.getConfigOfJumpingStaplers() != "0")
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.catchem);
            
            if (level.getTypeBoard() == Level.LevelType.ghost)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.ghostbuster);
            }
            else if (level.getRatioOfHiddenLetters() > 0)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
            }
            else
            {
                // One variable slot hidden gives a spacing of 70; with both hidden, the spacing is
                // 130.
                this.powerUpTypeVariable1.GetComponentInParent<HorizontalLayoutGroup>().spacing = 70;
                powerUpTypeVariable2.SetActive(false);
            }
        }
        else
        {
            if (level.getTypeBoard() == Level.LevelType.ghost)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.ghostbuster);
                if (level.getRatioOfHiddenLetters() > 0)
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
                }
                else
                {
                    this.powerUpTypeVariable1.GetComponentInParent<HorizontalLayoutGroup>().spacing = 70;
                    powerUpTypeVariable2.SetActive(false);
                }
            }
            else if (level.getRatioOfHiddenLetters() > 0)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().setUpPowerUpType(PowerUp.PowerUpType.showup);
                this.powerUpTypeVariable1.GetComponentInParent<HorizontalLayoutGroup>().spacing = 70;
                powerUpTypeVariable2.SetActive(false);
            }
            else
            {
                powerUpTypeVariable1.GetComponentInParent<HorizontalLayoutGroup>().spacing = 130;
                powerUpTypeVariable1.SetActive(false);
                powerUpTypeVariable2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Types come in slot order (letter hint, time, variable 1, variable 2), and hidden slots are
    /// left out, so the list holds 2 to 4 entries.
    /// </summary>
    public List<PowerUp.PowerUpType> powerUpGetListOfPowerUpTypes()
    {
        List<PowerUp.PowerUpType> list = new List<PowerUp.PowerUpType>();
        list.Add(powerUpTypeLetterHint.GetComponent<PowerUp>().getUpPowerUpType());
        list.Add(powerUpTypeTime.GetComponent<PowerUp>().getUpPowerUpType());
        if (powerUpTypeVariable1.activeSelf)
        {
            list.Add(powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType());
        }
        if (powerUpTypeVariable2.activeSelf)
        {
            list.Add(powerUpTypeVariable2.GetComponent<PowerUp>().getUpPowerUpType());
        }

        return list;
    }

    /// <summary>
    /// Letter-hint and time discounts go to their own slot. Any other type is not matched against
    /// slot types: it is applied to variable 1, and to variable 2 when active.
    /// </summary>
    public void powerUpApplyLocalDiscount(PowerUp.PowerUpType type, int discount)
    {
        if (type == PowerUp.PowerUpType.letterHint)
        {
            powerUpTypeLetterHint.GetComponent<PowerUp>().setUpBoardOffer(discount);
            return;
        }
        else if (type == PowerUp.PowerUpType.time)
        {
            powerUpTypeTime.GetComponent<PowerUp>().setUpBoardOffer(discount);
            return;
        }
        else
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().setUpBoardOffer(discount);
            if (powerUpTypeVariable2.activeSelf)
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().setUpBoardOffer(discount);
            }
        }
    }

    public void powerUpApplyFreeGiveAway()
    {

        // Random.Range with int arguments leaves out the upper bound, so the value is 1 to 4.
        int randomNumber = UnityEngine.Random.Range(1, 5);
        switch (randomNumber)
        {
            case 1:
                powerUpTypeLetterHint.GetComponent<PowerUp>().activateFreePowerUp();
                break;
            case 2:
                powerUpTypeTime.GetComponent<PowerUp>().activateFreePowerUp();
                break;
            // A hidden slot falls back to a visible one: case 3 goes to letter hint, and case 4
            // tries variable 1 and then time.
            case 3:
                if (powerUpTypeVariable1.activeSelf)
                {
                    powerUpTypeVariable1.GetComponent<PowerUp>().activateFreePowerUp();
                }
                else
                {
                    powerUpTypeLetterHint.GetComponent<PowerUp>().activateFreePowerUp();
                }
                break;
            case 4:
                if (powerUpTypeVariable2.activeSelf)
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().activateFreePowerUp();
                }
                else
                {
                    if (powerUpTypeVariable1.activeSelf)
                    {
                        powerUpTypeVariable1.GetComponent<PowerUp>().activateFreePowerUp();
                    }
                    else
                    {
                        powerUpTypeTime.GetComponent<PowerUp>().activateFreePowerUp();
                    }
                }
                break;
            default:
                if (powerUpTypeVariable1.activeSelf)
                {
                    powerUpTypeVariable1.GetComponent<PowerUp>().activateFreePowerUp();
                }
                else
                {
                    powerUpTypeTime.GetComponent<PowerUp>().activateFreePowerUp();
                }
                break;
        }
    }

	/// <summary>
	/// Handler for Timer.OnPowerUpForAds; it picks the slot the same way as
	/// powerUpApplyFreeGiveAway, but marks it as an ads power-up.
	/// </summary>
	public void powerUpForAdsSetUp()
	{
		// Gives 1 to 4, because the int upper bound is left out.
		int randomNumber = UnityEngine.Random.Range(1, 5);
		switch (randomNumber)
		{
			case 1:
				powerUpTypeLetterHint.GetComponent<PowerUp>().activateAdsPowerUp();
				break;
			case 2:
				powerUpTypeTime.GetComponent<PowerUp>().activateAdsPowerUp();
				break;
			case 3:
				if (powerUpTypeVariable1.activeSelf)
				{
					powerUpTypeVariable1.GetComponent<PowerUp>().activateAdsPowerUp();
				}
				else
				{
					powerUpTypeLetterHint.GetComponent<PowerUp>().activateAdsPowerUp();
				}
				break;
			case 4:
				if (powerUpTypeVariable2.activeSelf)
				{
					powerUpTypeVariable2.GetComponent<PowerUp>().activateAdsPowerUp();
				}
				else
				{
					if (powerUpTypeVariable1.activeSelf)
					{
						powerUpTypeVariable1.GetComponent<PowerUp>().activateAdsPowerUp();
					}
					else
					{
						powerUpTypeTime.GetComponent<PowerUp>().activateAdsPowerUp();
					}
				}
				break;
			default:
				if (powerUpTypeVariable1.activeSelf)
				{
					powerUpTypeVariable1.GetComponent<PowerUp>().activateAdsPowerUp();
				}
				else
				{
					powerUpTypeTime.GetComponent<PowerUp>().activateAdsPowerUp();
				}
				break;
		}
	}

	/// <summary>
	/// Resumes play, then uses the first slot in fixed order (letter hint, time, variable 1,
	/// variable 2) whose ads power-up is active; only one is used.
	/// </summary>
	public void powerUpFromAds()
	{
        onAfterLevelPaused();
		if (powerUpTypeLetterHint.GetComponent<PowerUp>().isAdsPowerUpActive())
		{
			powerUpTypeLetterHint.GetComponent<PowerUp>().clickOnPowerUpWithAds();
		}
		else if (powerUpTypeTime.GetComponent<PowerUp>().isAdsPowerUpActive())
		{
			powerUpTypeTime.GetComponent<PowerUp>().clickOnPowerUpWithAds();
		}
		else if (powerUpTypeVariable1.GetComponent<PowerUp>().isAdsPowerUpActive())
		{
			powerUpTypeVariable1.GetComponent<PowerUp>().clickOnPowerUpWithAds();
		}
		else if (powerUpTypeVariable2.GetComponent<PowerUp>().isAdsPowerUpActive())
		{
			powerUpTypeVariable2.GetComponent<PowerUp>().clickOnPowerUpWithAds();
		}
	}

    /// <summary>
    /// Failed or cancelled ad: the level only resumes.
    /// </summary>
    public void powerUpFromAdsFailed()
    {
        onAfterLevelPaused();
    }

    /// <summary>
    /// The board is rebuilt and the selectors reset, so an active hint marker is placed again from
    /// the hinted word's starting cell.
    /// </summary>
    public void shufflePowerUp()
    {
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Shuffle", level.getLevelID().ToString("00000"), 1);

        timer.interactionMade();

        boardControllerDrawAndSwype.resetTheBoard();
        resetSelectors();

        shufflePowerUpsUsed++;

        if (this.isLetterHint)
        {
            resetLetterHint();
        }
    }

	/// <summary>
	/// The flag is re-read from the board first, so a hint the board has already cleared is
	/// reported as inactive.
	/// </summary>
	public bool isLetterHintPowerUpActive()
	{
		checkIfLetterHintActive();
		return isLetterHint;
	}

    /// <summary>
    /// Chooses a word through the board helper and marks its first letter. The row and column are
    /// stored so that stop and check calls can find the same cell later.
    /// </summary>
    public void letterHintPowerUp()
    {
        timer.interactionMade();

        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Hint", level.getLevelID().ToString("00000"), 1);

        powerUpTypeLetterHint.GetComponent<PowerUp>().enableGlow();
        this.isLetterHint = true;
        this.letterHintWord = boardControllerDrawAndSwype.getWordForLetterHintPowerUp();
        this.letterHintRow = this.letterHintWord.getInitialPositionRow();
        this.letterHintCol = this.letterHintWord.getInitialPositionCol();
        boardControllerDrawAndSwype.activateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);

        letterHintPowerUpsUsed++;
    }

    /// <summary>
    /// Does nothing when no hint is active. stopLetterHint clears the cell and the flag, so the
    /// word's current starting cell is read again and marked, and the flag is set back to true.
    /// </summary>
    public void resetLetterHint()
    {
        checkIfLetterHintActive();
        if (!this.isLetterHint) { return; }
        stopLetterHint();
        this.letterHintRow = this.letterHintWord.getInitialPositionRow();
        this.letterHintCol = this.letterHintWord.getInitialPositionCol();
        boardControllerDrawAndSwype.activateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);
        isLetterHint = true;
    }

    /// <summary>
    /// Returns the last hinted word, even after its hint has been stopped.
    /// </summary>
    public BoardWordToFind hintPowerUpGetLetterHintWord()
    {
        return letterHintWord;
    }

    /// <summary>
    /// Only acts while the flag is set. It clears the glow and the board marker and resets the cell
    /// to -1/-1.
    /// </summary>
    public void stopLetterHint()
    {
        if (isLetterHint)
        {
            powerUpTypeLetterHint.GetComponent<PowerUp>().disableGlow();
            boardControllerDrawAndSwype.deactivateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);
            this.isLetterHint = false;

            letterHintCol = -1;
            letterHintRow = -1;
        }
    }

    /// <summary>
    /// The -1/-1 pair means no hint without asking the board. Otherwise the board decides, so a
    /// marker removed by the board (for example when its letter is used) turns the flag off.
    /// </summary>
    private void checkIfLetterHintActive()
    {
        if (this.letterHintRow == -1 && this.letterHintCol == -1)
        {
            this.isLetterHint = false;
        }
        else
        {
            this.isLetterHint = boardControllerDrawAndSwype.isLetterHintPowerUpActiveInLetter(letterHintRow, letterHintCol);
        }
    }

    /// <summary>
    /// Length comes from GameManager settings; the timer ends it through OnTimePowerUpOver, which
    /// calls stopTimePowerUp.
    /// </summary>
    public void timePowerUp()
    {
        timer.interactionMade();

        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Time", level.getLevelID().ToString("00000"), 1);

        powerUpTypeTime.GetComponent<PowerUp>().enableGlow();
        timer.timePowerUpStart(GameManager.instance.settingGetPowerUpAction(PowerUp.PowerUpType.time));
        isTimePowerUp = true;

        timePowerUpsUsed++;
    }

    public void stopTimePowerUp()
    {
        this.isTimePowerUp = false;
        timer.timePowerUpStop();
        powerUpTypeTime.GetComponent<PowerUp>().disableGlow();
    }

    public bool isTimePowerUpActive()
    {
        return this.isTimePowerUp;
    }

    /// <summary>
    /// The glowing button is the slot that holds freeze. In timed levels that is variable 1 when it
    /// is typed freeze, else variable 2; untimed levels use the retyped time slot. Only the flag is
    /// set here, not the timer.
    /// </summary>
    public void freezePowerUp()
    {
        timer.interactionMade();

        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Freeze", level.getLevelID().ToString("00000"), 1);

        if (level.getTimeLimit() > 0)
        {
            if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.freeze)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().enableGlow();
            }
            else
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().enableGlow();
            }
        }
        else
        {
            powerUpTypeTime.GetComponent<PowerUp>().enableGlow();
        }

        isFreezePowerUp = true;

        freezePowerUpsUsed++;
    }

    /// <summary>
    /// Removes the glow from the same slot that freezePowerUp chose.
    /// </summary>
    public void stopFreezePowerUp()
    {
        this.isFreezePowerUp = false;

        if (level.getTimeLimit() > 0)
        {
            if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.freeze)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().disableGlow();
            }
            else
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().disableGlow();
            }
        }
        else
        {
            powerUpTypeTime.GetComponent<PowerUp>().disableGlow();
        }

        // With one word or none left unfound, the freeze button is deactivated; e.g. 1 remaining
        // word deactivates it, 2 keep it usable.
        if (boardControllerDrawAndSwype.getWordsNotFound().Count <= 1)
        {
            if (level.getTimeLimit() > 0)
            {
                if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.freeze)
                {
                    powerUpTypeVariable1.GetComponent<PowerUp>().deactivatePowerUp();
                }
                else
                {
                    powerUpTypeVariable2.GetComponent<PowerUp>().deactivatePowerUp();
                }
            }
            else
            {
                powerUpTypeTime.GetComponent<PowerUp>().deactivatePowerUp();
            }
        }
    }

    public bool isFreezePowerUpActive()
    {
        return this.isFreezePowerUp;
    }

    /// <summary>
    /// Glows whichever variable slot holds catchem, then applies the effect to the board's jumping
    /// rocks.
    /// </summary>
    public void catchemPowerUp()
    {
        timer.interactionMade();

        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Catchem", level.getLevelID().ToString("00000"), 1);

        if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.catchem)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().enableGlow();
        }
        else
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().enableGlow();
        }
        boardControllerDrawAndSwype.jumpingRocksCatchemPowerUp();
        isCatchemPowerUp = true;

        catchemPowerUpsUsed++;
    }

    /// <summary>
    /// Clears the flag and the glow of the catchem slot; the board is not called here.
    /// </summary>
    public void stopCatchemPowerUp()
    {
        this.isCatchemPowerUp = false;

        if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.catchem)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().disableGlow();
        }
        else
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().disableGlow();
        }
    }

    public bool isCatchemPowerUpActive()
    {
        return this.isCatchemPowerUp;
    }

    /// <summary>
    /// The timer runs the showup length from settings and calls stopShowupPowerUp through
    /// OnShowupPowerUpOver when it ends.
    /// </summary>
    public void showUpPowerUp()
    {
        timer.interactionMade();
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "ShowUp", level.getLevelID().ToString("00000"), 1);

        if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.showup)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().enableGlow();
        }
        else
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().enableGlow();
        }
        timer.showupPowerUpStart(GameManager.instance.settingGetPowerUpAction(PowerUp.PowerUpType.showup));
        boardControllerDrawAndSwype.activateShowUpPowerUp();
        this.isShowupPowerUp = true;

        showupPowerUpsUsed++;
    }

    public bool isShowUpPowerUpActive()
    {
        return this.isShowupPowerUp;
    }

    /// <summary>
    /// Undoes the glow, the board effect and the timer, then deactivates the button once the board
    /// says showup can no longer apply.
    /// </summary>
    public void stopShowupPowerUp()
    {
        this.isShowupPowerUp = false;

        if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.showup)
        {
            powerUpTypeVariable1.GetComponent<PowerUp>().disableGlow();
        }
        else
        {
            powerUpTypeVariable2.GetComponent<PowerUp>().disableGlow();
        }

        boardControllerDrawAndSwype.deactivateShowUpPowerUp();
        timer.showupPowerUpStop();

        if (!boardControllerDrawAndSwype.isShowUpPowerPossible())
        {
            if (powerUpTypeVariable1.GetComponent<PowerUp>().getUpPowerUpType() == PowerUp.PowerUpType.showup)
            {
                powerUpTypeVariable1.GetComponent<PowerUp>().deactivatePowerUp();
            }
            else
            {
                powerUpTypeVariable2.GetComponent<PowerUp>().deactivatePowerUp();
            }
        }
    }

    /// <summary>
    /// Applies the board effect and counts the use only; no glow or flag is set.
    /// </summary>
    public void ghostbusterPowerUp()
    {
        timer.interactionMade();
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Ghostbuster", level.getLevelID().ToString("00000"), 1);
        boardControllerDrawAndSwype.ghostbusterPowerUp();

        ghostbusterPowerUpsUsed++;
    }

    public bool isGhostbusterPowerUpActive()
    {
        return this.isGhostbusterPowerUp;
    }

    /// <summary>
    /// Needs hiddenWordSetWord to be called first. It resumes, uncovers one letter, forgets the
    /// word, and saves the found, not-found and hidden word lists.
    /// </summary>
    public void hiddenWordRevealLetter()
    {
        onAfterLevelPaused();
        hiddenWordActive.hiddenWordUncoverLetter();
        hiddenWordActive = null;
        boardControllerDrawAndSwype.saveWordsFoundAndNotFoundAndHiddenWords();
    }

    /// <summary>
    /// Failed ad for a hidden word: play resumes and hiddenWordActive is kept.
    /// </summary>
    public void hiddenWordFromAdsFailed()
    {
        onAfterLevelPaused();
    }

    public void hiddenWordSetWord(BoardWordToFind hiddenWordParam)
    {
        hiddenWordActive = hiddenWordParam;
    }

    /// <summary>
    /// Resumes and forgets the pending hidden word without revealing anything.
    /// </summary>
    public void hiddenWordResetWord()
    {
        onAfterLevelPaused();
        hiddenWordActive = null;
    }

    public void hiddenWordFreeHintEnabled()
    {
        boardControllerDrawAndSwype.hiddenWordFreeHintEnabled();
    }

    public void hiddenWordFreeHintDisabled()
    {
        boardControllerDrawAndSwype.hiddenWordFreeHintDisabled();
    }

    /// <summary>
    /// Sets the timer's spent time.
    /// </summary>
    public void setStartingTime(int startingTime)
    {
        timer.setSpentTime(startingTime);
    }

    /// <summary>
    /// Sets the timer's time limit.
    /// </summary>
    public void setTimerTime(int timerTime)
    {
        timer.setTimer(timerTime);
    }

    /// <summary>
    /// The text is updated before the timer adds the arcade time.
    /// </summary>
    public void addTimeForArcade()
    {
        addTimeArcadeTextAnimation();
        timer.onAddTimeFromArcade();
    }

    /// <summary>
    /// Shown only on timed arcade boards; a bonus of 10 displays "+10s". The animation restarts
    /// from time 0, so quick repeats start over.
    /// </summary>
    public void addTimeArcadeTextAnimation()
    {
        if ((level.getTypeBoard() == Level.LevelType.arcade) && (level.getTimeLimit() != 0))
        {
            arcadeAddTimeText.text = ("+" + level.getTimeForArcade().ToString() + "s");
            arcadeAddTimeText.enabled = true;
            arcadeAddTimeText.gameObject.SetActive(true);
            arcadeAddTimeText.gameObject.GetComponent<Animator>().Play("add_time_anim", 0, 0);
            arcadeAddTimeText.color = GameManager.COLOR_ARCADE;
        }
    }

    public void encourageTextAnimation()
    {
        // Drawn before the board-type check, which has no effect on the check.
        int randomNumber = Random.Range(1, 101);
        // No message on timed arcade boards or on any shuffle board.
        if( (level.getTypeBoard() == Level.LevelType.arcade && level.getTimeLimit() > 0) || level.getTypeBoard() == Level.LevelType.shuffle)
        {
            return;
        }

        // Values from 1 to 100 that can be divided by 2 or by 3 show a message: 50 + 33 - 16 = 67
        // of 100.
        if (randomNumber % 2 == 0 || randomNumber % 3 == 0)
        {
            // One of four localized keys, with a suffix from 0 to 3.
            encourageText.text = GameManager.instance.localeGetTextByKey( "txt_encourage_message_"+Random.Range(0,4));
            encourageText.enabled = true;
            encourageText.gameObject.SetActive(true);
            switch (level.getTypeBoard())
            {
                case Level.LevelType.normal:
                    encourageText.color = GameManager.COLOR_NORMAL;
                    break;
                case Level.LevelType.rush:
                    encourageText.color = GameManager.COLOR_RUSH;
                    break;
                case Level.LevelType.ghost:
                    encourageText.color = GameManager.COLOR_GHOST;
                    break;
                case Level.LevelType.arcade:
                    encourageText.color = GameManager.COLOR_ARCADE;
                    break;
                case Level.LevelType.shuffle:
                    encourageText.color = GameManager.COLOR_SHUFFLE;
                    break;
            }
            // Picks one of three animations with equal chance; each starts from its first frame.
            randomNumber = Random.Range(0, 3);
            if (randomNumber == 0)
            {
                encourageText.gameObject.GetComponent<Animator>().Play("anim_encourage_zoom_text", 0, 0);
            }
            else if (randomNumber == 1)
            {
                encourageText.gameObject.GetComponent<Animator>().Play("anim_encourage_bottom_to_top", 0, 0);
            }
            else
            {
                encourageText.gameObject.GetComponent<Animator>().Play("anim_encourage_left_to_right_text", 0, 0);
            }
        }
    }
}
