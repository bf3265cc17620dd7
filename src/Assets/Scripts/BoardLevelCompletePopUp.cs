using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using DG.Tweening;
using TMPro;

/// <summary>
/// Class <c> BoardLevelCompletePopUp </c> handles the Level Completion menu, used when a level is completed by the player. 
/// It sets up the shapes progress bar and level time, as well a animations used while it's on screen.
/// </summary>
///
public class BoardLevelCompletePopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public UIElement pnlPopup;
    public UIElement pnlWorchy;
    public UIElement pnlClip;

    public Image topBackground;
    public Image bottomBackground;

    public Image shapeIcon;
    public Image shapeFilledIcon;
    public Image shapeFilledOverIcon;
    public TextMeshProUGUI shapeTextField;

    public Image levelTypeIcon;
    public Image bestTimeIcon;
    public TextMeshProUGUI timeField;

    public Image worchyShirt;

    public GameObject fireworks;

    public GameObject nextButton;
    
    private Level level;

    /// <summary>
    /// Reads the current level first, because every set* call below reads this.level. The three
    /// panels then start hidden, and the animation events show them later: onInAnimationFinished
    /// shows pnlWorchy, and runFireworks shows pnlPopup and pnlClip.
    /// </summary>
    public void setUp(int levelTime, bool isBestTime)
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();
        setLevelTypeAndShirt(levelTime, isBestTime);
        setShape();
        setButtons();

        pnlPopup.Hide(true);
        pnlClip.Hide(true);
        pnlWorchy.Hide(true);
    }

    /// <summary>
    /// Method <c> setLevelTypeAndShirt </c> sets up the level type icon and time.
    /// It also sets up the worchy´s shirt respective to this game level type.
    /// </summary>
    /// <param name="levelTime"> time that player played this level.</param>
    /// <param name="isBestTime"> boolean that signals that this level is the best time that the player played. It's used to set visibility of the best time icon </param>
    private void setLevelTypeAndShirt(int levelTime, bool isBestTime)
    {
        // The sprite path ends with the level type's enum name, so a type with no matching
        // bg_p_t_/bg_p_b_ asset makes Resources.Load return null.
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + this.level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + this.level.getTypeBoard());

        // There is no default case, so a level type not listed here keeps whatever icon and shirt
        // sprites were already assigned.
        switch(this.level.getTypeBoard())
        {
            case Level.LevelType.normal:
                levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_normal");
                worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_endLevel_tshirtNormal");
                break;
            
            case Level.LevelType.shuffle:
                levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_shuffle");
                worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_endLevel_tshirtShuffle");
                break;

            case Level.LevelType.rush:
                levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_rush");
                worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_endLevel_tshirtRush");
                break;

            case Level.LevelType.ghost:
                levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_ghost");
                worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_endLevel_tshirtGhost");
                break;

            case Level.LevelType.arcade:
                levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_arcade");
                worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_endLevel_tshirtArcade");
                break;
        }

        // Formats seconds as mm:ss, e.g. 125 gives "02:05". The "00" format pads but never
        // truncates, so 6000 seconds gives "100:00".
        timeField.text = (levelTime / 60).ToString("00") + ":" + (levelTime % 60).ToString("00");

        // The icon is only ever switched off here, so it shows only when it starts enabled.
        if (!isBestTime)
        {
            bestTimeIcon.enabled = false;
        }
    }

    /// <summary>
    /// Method <c> setShape </c> sets up the shape icons of the pack and the level number.
    /// The progress bar starts empty and is filled later by <c> runLetterAnimation </c>.
    /// </summary>
    private void setShape()
    {
        // A level ID holds its pack in the thousands, so ID / 1000 is the pack and ID % 1000 is
        // the zero-based index inside it. For example, 3042 is pack 3 and displays as level "43".
        shapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID((this.level.getLevelID() / 1000)));
        shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID((this.level.getLevelID() / 1000)) + "_filled");
        shapeFilledOverIcon.enabled = false;
        // The bar starts empty so that runLetterAnimation can tween it up from 0.
        shapeIcon.GetComponent<Scrollbar>().size = 0.0f;
        this.shapeTextField.text = ((this.level.getLevelID()) % 1000 + 1).ToString();
    }

    private void setButtons()
    {
        // Next is hidden only when there is no following level (-1) and finishing this level opens
        // a new pack. If neither exists, the button stays.
        if (GameManager.instance.levelGetNextLevel(this.level.getLevelID()) == -1)
        {
            int newShapePackID = GameManager.instance.levelGetNextLevelOpeningPack(this.level.getLevelID());
            
            if (newShapePackID != -1)
            {
                nextButton.SetActive(false);
            }
        }
    }

    #region  Animation Event Methods

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
        pnlWorchy.Show(false);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    /// <summary>
    /// Method <c> runFireworks </c> launches fireworks at the end of the animation.
    /// </summary>
    public void runFireworks()
    {
        pnlPopup.Show(false);
        pnlClip.Show(false);
        fireworks.SetActive(true);
    }

    /// <summary>
    /// Method <c> runLetterAnimation </c> is an animation to make the progress bar fill up depending of a formula.
    /// </summary>
    public void runLetterAnimation()
    {
        // Partial progress is kept away from the ends: 0.95 becomes 0.85 and 0.1 becomes 0.2.
        // Exactly 0 and exactly 1 are left unchanged, so an unfinished pack never looks full and a
        // started one never looks empty.
        float percentageOfCompletion = GameManager.instance.progressionGetFillAmountPerPack((this.level.getLevelID()) / 1000);

        if ((percentageOfCompletion < 1f) && (percentageOfCompletion > 0.85f))
        {
            percentageOfCompletion = 0.85f;
        }
        else if ((percentageOfCompletion > 0f) && (percentageOfCompletion < 0.2f))
        {
            percentageOfCompletion = 0.2f;
        }
        
        // Maps the percentage into the shape's own fill range. With min 0.1, max 0.9 and 50%, this
        // gives 0.5 × 0.8 + 0.1 = 0.5.
        float newShapeAmount = percentageOfCompletion * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000));

        // An unlocked shape always shows completely full, whatever the progress value.
        if (GameManager.instance.packIsShapeUnlocked((this.level.getLevelID()) / 1000))
        {
            newShapeAmount = 1f;
        }

        // Tweens the scrollbar size from 0 to the target over one second.
        DOTween.To(x => shapeIcon.GetComponent<Scrollbar>().size = x, 0f, newShapeAmount, 1f);
    }
    #endregion

    #region  Button Callback Methods
    public void onNextButtonClicked()
    {
        // The daily reward opens instead of the next level only when the roulette is ready and
        // exactly five boards have been played. Replay uses the same test.
        if (GameManager.instance.playerIsRouletteDailyReady() && GameManager.instance.playerGetNumberOfBoardsPlayed() == 5)
        {
            // This needs an active object tagged "Board" with a BoardController.
            // FindGameObjectWithTag returns null otherwise.
            var boardController = GameObject.FindGameObjectWithTag("Board");
            BoardController levelController = (BoardController) boardController.GetComponent(typeof(BoardController));
            levelController.onDailyRewardOpen();
        }
        else
        {
            var uiManager = GameObject.FindGameObjectWithTag("UIManager");
            UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
            levelUIManager.onTapOnNextLevelCompleted();
        }     
    }

    public void onReplayButtonClicked()
    {
        if (GameManager.instance.playerIsRouletteDailyReady() && GameManager.instance.playerGetNumberOfBoardsPlayed() == 5)
        {
            var boardController = GameObject.FindGameObjectWithTag("Board");
            BoardController levelController = (BoardController) boardController.GetComponent(typeof(BoardController));
            levelController.onDailyRewardOpen();
        }
        else
        {
            var uiManager = GameObject.FindGameObjectWithTag("UIManager");
            UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
            levelUIManager.onTapOnReplayLevelCompleted();
        }    

    }

    public void onExitButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnQuitLevelCompleted();
    }

    public void onFacebookButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnFacebookShareOnLevelComplete();
    }

    public void onTwitterButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnTwitterShareOnLevelComplete();
    }
    
    #endregion
}
