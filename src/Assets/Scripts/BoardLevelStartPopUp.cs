using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

/// <summary>
/// Class <c> BoardLevelStartPopUp </c> is responsible for the entire startg game menu.
/// It sets up the UI based on the level information. It also sets up the animation delays of appearing, and used to launch to start level or continue level (after pause).
/// </summary>
public class BoardLevelStartPopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public UIElement levelStartPanel;
    public UIElement shapePanel;
    public UIElement levelTypeAndBestTimePanel;
    public UIElement levelTextIntroPanel;
    public UIElement levelVariantsPanel;
    public UIElement levelInfoPanel;

    public GameObject playButton;
    public GameObject rouletteButton;

    public Image topBackground;
    public Image bottomBackground;

    public Image shapeIcon;
    public Image shapeFilledIcon;
    public Image shapeFilledOverIcon;
    public TextMeshProUGUI shapeTextField;

    public Image levelTypeIcon;
    public Image bestTimeIcon;
    public TextMeshProUGUI timeField;

    public TextMeshProUGUI levelInfoField;

    public Image holesIcon;
    public Image hiddenLettersIcon;
    public Image doubleLettersIcon;
    public Image staplersIcon;

    public TextMeshProUGUI sizeAmount;
    public TextMeshProUGUI wordsAmount;
    public TextMeshProUGUI timeAmount;

    public GameObject roulettePanel;

    public Image worchyShirt;


    /// <summary>
    /// Delays are in seconds from setUp. The groups run in parallel, so these values are absolute
    /// rather than cumulative.
    /// </summary>
    public float topRowDelay = 0.5f;
    public float middleRowDelay = 1f;
    public float buttonsDelay = 1.5f;

    private Level level;
    private bool levelStarted;

    #region Set Up Methods

    public void setUp()
    {
        // Reads the level first, because every call below depends on it.
        level = GameManager.instance.levelGetCurrentLevelInformation();
        setShape();
        setLevelInfo();
        setUpButtons();
        setUpDelays();
    }

    /// <summary>
    /// Method <c> setShape </c> sets up the shape filling that shows a progress bar representing the state of filling of words according to the shape layer.
    /// </summary>
    private void setShape()
    {
        shapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID((this.level.getLevelID() / 1000)));
        shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID((this.level.getLevelID() / 1000)) + "_filled");
        shapeFilledOverIcon.enabled = false;

        // Uses the same clamping and min/max mapping as the level complete popup, but sets the
        // size directly instead of tweening it.
        float percentageOfCompletion = GameManager.instance.progressionGetFillAmountPerPack((this.level.getLevelID()) / 1000);

        if ((percentageOfCompletion < 1f) && (percentageOfCompletion > 0.85f))
        {
            percentageOfCompletion = 0.85f;
        }
        else if ((percentageOfCompletion > 0f) && (percentageOfCompletion < 0.2f))
        {
            percentageOfCompletion = 0.2f;
        }
        
        float newShapeAmount = percentageOfCompletion * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID((this.level.getLevelID()) / 1000));

        if (GameManager.instance.packIsShapeUnlocked((this.level.getLevelID()) / 1000))
        {
            newShapeAmount = 1f;
        }

        shapeIcon.GetComponent<Scrollbar>().size = newShapeAmount;
        shapeTextField.text = ((this.level.getLevelID()) % 1000  + 1).ToString();
    }

    /// <summary>
    /// Method <c> setLevelInfo </c> sets up all the relevant information about the level.
    /// It sets up backgrounds, level type icon, best time, level text, variant icons, worchy shirt according to game mode played, size of board(X and Y), number of words and time(if exist a time)
    /// </summary>
    private void setLevelInfo()
    {
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + this.level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + this.level.getTypeBoard());

        levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_" + level.getTypeBoard());

        // A best time exists only for completed levels. Otherwise the time row is hidden and the
        // type icon is moved to x = 0.
        if (GameManager.instance.progressionIsLevelCompleted(level.getLevelID()))
        {
            int levelTime = GameManager.instance.progressionGetLevelBestTime(level.getLevelID());
            timeField.text =  (levelTime / 60).ToString("00") + ":" + (levelTime % 60).ToString("00");
        }
        else
        {
            // if level was not completed, then deactivate the time related info, and center the level type icon
            timeField.transform.parent.gameObject.SetActive(false);
            levelTypeIcon.rectTransform.localPosition = new Vector2(0f, levelTypeIcon.rectTransform.localPosition.y);
        }

        
        // The locale key is built from the level type's enum name, so each type needs a matching
        // key.
        levelInfoField.text = GameManager.instance.localeGetTextByKey("txt_level_start_info_" + level.getTypeBoard());
    
        worchyShirt.sprite = Resources.Load<Sprite>("Sprites/Icons/worchy_beginPopup_tshirt_" + this.level.getTypeBoard());

        // For every variant, zero means off and shows the white icon. Any other value shows the
        // filled icon.
        if (level.getRatioOfShapes() == 0)
        {
            holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_70_white");
        }
        else{
            holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_70_filled");
        }

        // Staplers and double letters are stored as strings, so only the exact text "0" counts as
        // off.
        if (level.getConfigOfJumpingStaplers() == "0")
        {
            staplersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_70_white");
        }
        else{
            staplersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_70_filled");
        }

        if (level.getConfigOfDoubleLetters() == "0")
        {
            doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_70_white");
        }
        else{
            doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_70_filled");
        }

        if (level.getRatioOfHiddenLetters() == 0)
        {
            hiddenLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_hiddenLetters_70_white");
        }
        else{
            hiddenLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_hiddenLetters_70_filled");
        }

        // Shown as width x height, e.g. "8x6".
        sizeAmount.text = (level.getPX()).ToString() + "x" + (level.getPY()).ToString();
        wordsAmount.text = "x" + (level.getTotalNumberOfWordsToFind()).ToString();

        // A time limit of zero or less means the level is untimed, and the time row is hidden.
        if (level.getTimeLimit() <= 0)
        {
            timeAmount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // A saved board belongs to this level only when the stored ID equals the five-digit
            // form of this ID, e.g. 42 gives "00042". In that case the saved remaining time is
            // shown instead of the full limit. int.Parse throws if the stored timer is not a
            // number.
            if (ZPlayerPrefs.HasKey("board_current_levelInformation") && ZPlayerPrefs.GetString("board_current_levelInformation") == level.getLevelID().ToString("00000"))
            {
                if (ZPlayerPrefs.HasKey("board_current_timer"))
                {
                    int remainingTime = int.Parse(ZPlayerPrefs.GetString("board_current_timer"));
                    timeAmount.text =  (remainingTime / 60).ToString("00") + ":" + (remainingTime % 60).ToString("00");
                }
                else
                {
                    timeAmount.text =  (level.getTimeLimit() / 60).ToString("00") + ":" + (level.getTimeLimit() % 60).ToString("00");
                }
            }
            else
            {
                timeAmount.text =  (level.getTimeLimit() / 60).ToString("00") + ":" + (level.getTimeLimit() % 60).ToString("00");
            }
        }
    }

    #endregion

    #region Animation Event Methods

    /// <summary>
    /// Method <c> setUpButtons </c> is used to determine if the roulette button is visible or not.
    /// It also alignes the buttons in the horizontal root panel accordindly.
    /// </summary>
    private void setUpButtons()
    {
        // The roulette button appears only on the "debug" platform and only when a roulette panel
        // is assigned. In that case the buttons sit at one third and two thirds of the parent
        // width, e.g. x = 300 and 600 for a width of 900.
        if (GameManager.PLATFORM != "debug" || roulettePanel == null)
        {
            rouletteButton.SetActive(false);
        }
        else
        {
            playButton.GetComponent<RectTransform>().localPosition = new Vector3(playButton.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3, playButton.GetComponent<RectTransform>().localPosition.y);
            rouletteButton.GetComponent<RectTransform>().localPosition = new Vector3((rouletteButton.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3) * 2 , rouletteButton.GetComponent<RectTransform>().localPosition.y);
        }
    }

    /// <summary>
    /// Method <c> setUpDelays </c> is used to launch the animation coroutine to where every important UI appears at different times.
    /// </summary>
    private void setUpDelays()
    {
        // All three coroutines start now, so the groups appear at 0.5, 1 and 1.5 seconds.
        StartCoroutine(runStartAnimation("topRow", topRowDelay));
        StartCoroutine(runStartAnimation("middleRow", middleRowDelay));
        StartCoroutine(runStartAnimation("buttons", buttonsDelay));

    }

    /// <summary>
    /// Method <c> runStartAnimation </c> is used to make the elements appear at different times. This is done by a coroutine.
    /// </summary>
    /// <param name="elementsGroup"> this is used to split the UI elements in groups. is equal to a key for the switch statement</param>
    /// <param name="delay"> the delay used to call the wait for seconds in the coroutine </param>
    /// <returns></returns>
    IEnumerator runStartAnimation(string elementsGroup, float delay)
    {
        switch(elementsGroup)
        {
            case "topRow":
                
                // A random loop start delay between 0 and 1 second keeps the panels' idle
                // animations from moving in sync.
                levelTypeAndBestTimePanel.loopAnimations.move.startDelay = Random.Range(0f, 1f);
                levelTypeAndBestTimePanel.Hide(true);
                shapePanel.loopAnimations.move.startDelay = Random.Range(0f, 1f);
                shapePanel.Hide(true);
                yield return new WaitForSeconds(delay);
                levelTypeAndBestTimePanel.Show(false);
                shapePanel.Show(false);
                break;
            
            case "middleRow":

                levelTextIntroPanel.loopAnimations.move.startDelay = Random.Range(0f, 1f);
                levelTextIntroPanel.Hide(true);
                levelVariantsPanel.loopAnimations.move.startDelay = Random.Range(0f, 1f);
                levelVariantsPanel.Hide(true);
                levelInfoPanel.loopAnimations.move.startDelay = Random.Range(0f, 1f);
                levelInfoPanel.Hide(true);
                yield return new WaitForSeconds(delay);
                levelTextIntroPanel.Show(false);
                levelVariantsPanel.Show(false);
                levelInfoPanel.Show(false);
                break;

            case "buttons":

                playButton.GetComponentInParent<UIElement>().Hide(true);
                // The roulette button is hidden and shown only when its panel is active, so that a
                // disabled roulette does not reappear.
                if(roulettePanel != null && roulettePanel.activeSelf == true)
                {
                     rouletteButton.GetComponentInParent<UIElement>().Hide(true);
                }
                yield return new WaitForSeconds(delay);
                playButton.GetComponentInParent<UIElement>().Show(false);
                if(roulettePanel != null && roulettePanel.activeSelf == true)
                {
                     rouletteButton.GetComponentInParent<UIElement>().Show(false);
                }
                break;
        }
    }

    /// <summary>
    /// Method <c> onInAnimationFinished </c> is called after the in animation is finished to enable the grey screen behind the popup.
    /// </summary>
    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }
    #endregion

    #region Button Callback Methods

    /// <summary>
    /// Method <c> onPlayButtonPressed </c> is used not only to start the game for the first time, but also to continue the game when it's being paused.
    /// It calls a method on the UIManager, using a flag to check if we start or continue the game.
    /// </summary>
    public void onPlayButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
		UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));

        // if this the first time we play, then we start the game
        if (this.levelStarted == false) 
        {
            levelStarted = true;
            levelUIManager.onTapOnPlayOnStartLevel();
        }
        // else, we resume the game
        else
        {
            levelUIManager.onTapOnContinueOnStartLevelPopUp();
        }
    }

    public void onRouletteButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
		UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));

        // if this the first time we play, then we start the game
        if (this.levelStarted == false) 
        {
            levelStarted = true;
            levelUIManager.onTapOnPlayOnStartLevel();
        }
        // else, we resume the game
        else
        {
            levelUIManager.onTapOnContinueOnStartLevelPopUp();
        }
    }

    public void onTypeAndShapeInfoButtonPressed()
    {
        var boardController = GameObject.FindGameObjectWithTag("Board");
        BoardController levelController = (BoardController) boardController.GetComponent(typeof(BoardController));
        levelController.onHelpOpenLevelTypeAndShape();
    }

    public void onVariantsInfoButtonPressed()
    {
        var boardController = GameObject.FindGameObjectWithTag("Board");
        BoardController levelController = (BoardController) boardController.GetComponent(typeof(BoardController));
        levelController.onHelpOpenVariants();
    }
    #endregion
}
