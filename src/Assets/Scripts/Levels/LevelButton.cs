/*
 * Drives one button on the level selection screen in one of two roles, chosen by setUp. Given a
 * level, it shows that level's locked, completed or open state and its feature icons. Given null,
 * it becomes a pack back button showing the pack title and a shape filled by the player's progress
 * in that pack. Both roles then play a delayed entrance. clickOnLevel reports the choice to the UI
 * manager found in Start, sending -1 for the back button and the level ID otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// Looked up by tag in Start, so clickOnLevel depends on Start having run first.
    /// </summary>
    private UIManager uiMan;
    public UIElement levelButtonUIElement;
    
    public Image buttonBackgroundImage;
    public Image levelTypeIcon;
    public Image holesIcon;
    public Image staplersIcon;
    public Image doubleLettersIcon;
    public Image movingShapeIcon;
    public Image worchyIcon;
    public Image playReplayLockedIcon;

    public Image backButtonLevelLetterIcon;
    public Image backButtonLevelLetterFilledIcon;
    public Image backButtonLevelLetterFilledOverIcon;

    public TextMeshProUGUI backButtonPackTitle;

    Level level;
    bool locked;

    void Start()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        uiMan = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
    }

    /// <summary>
    /// packIDParam matters only when levelParam is null; lockedParam matters only when it is not.
    /// </summary>
    public void setUp (Level levelParam, float startAnimationDelay, bool lockedParam, int packIDParam = 0)
    {
        if (levelParam == null)
        {
            level = null;
            backButtonLevelLetterIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(packIDParam));
            backButtonLevelLetterFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(packIDParam) + "_filled");
            backButtonLevelLetterFilledOverIcon.enabled = false;

            float fillAmt = GameManager.instance.progressionGetFillAmountPerPack(packIDParam);

            // Keeps partial progress visibly distinct from empty and full. Values between 0.85 and
            // 1 become 0.85, and values between 0 and 0.2 become 0.2, while exactly 0 and exactly
            // 1 pass unchanged. For example, 0.1 becomes 0.2 and 0.95 becomes 0.85.
            if (fillAmt < 1 && fillAmt > 0.85f)
            {
                fillAmt = 0.85f;
            }
            else if (fillAmt > 0 && fillAmt < 0.2f)
            {
                fillAmt = 0.2f;
            }

            // Maps the 0–1 progress into the shape's own fill range. With a minimum of 0.1 and a
            // maximum of 0.9, progress 0.2 gives 0.2 × 0.8 + 0.1 = 0.26.
            float targetFillAmount = fillAmt * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(packIDParam)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(packIDParam))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(packIDParam));

            // An unlocked shape is shown completely full, whatever the progress value.
            if (GameManager.instance.packIsShapeUnlocked(packIDParam))
            {
                targetFillAmount = 1;
            }

            // The Scrollbar size on the letter image sets how much of the shape appears filled.
            backButtonLevelLetterIcon.GetComponent<Scrollbar>().size = targetFillAmount;
            
            // The title key uses the three-digit pack ID, so pack 3 looks up "txt_pack_title_003".
            backButtonPackTitle.text = GameManager.instance.localeGetTextByKey("txt_pack_title_" + packIDParam.ToString("000"));

            StartCoroutine(runStartAnimation(startAnimationDelay));
        }
        else
        { 
            // level must be assigned before the helpers below, since each of them reads it.
            level = levelParam;
            locked = lockedParam;
            setLevelButton(locked);
            setLevelIcon();
            setLevelVariableIcons();

            StartCoroutine(runStartAnimation(startAnimationDelay));
        }
    }

    /// <summary>
    /// Three states pick the sprites: locked gives white with a lock, completed gives blue with
    /// replay, and otherwise orange with play.
    /// </summary>
    void setLevelButton (bool locked)
    {
        if (locked)
        {
            worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_white");
            if (level.getTimeLimit() > 0)
            {
                buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_white");
            }
            else
            {
                buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_white");
            }
            playReplayLockedIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_locked");
        }
        else
        {
            if (GameManager.instance.progressionIsLevelCompleted(level.getLevelID()))
            {
                worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_filled");
                if (level.getTimeLimit() > 0)
                {
                    buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_blue");
                }
                else
                {
                    buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_blue");
                }
                playReplayLockedIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_replay");
            }
            else
            {
                worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_white");
                if (level.getTimeLimit() > 0)
                {
                    buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_orange");
                }
                else
                {
                    buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_b_orange");
                }
                playReplayLockedIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_play");
            }
        }

    }

    void setLevelIcon ()
    {
        // Uses the enum member's name in the path, so a rush level loads "img_type_70_rush".
        levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_" + level.getTypeBoard());
    }

    /// <summary>
    /// Each icon is switched to its filled sprite only when the level uses that feature; otherwise
    /// it keeps the sprite it already has.
    /// </summary>
    void setLevelVariableIcons ()
    {
        if (level.getRatioOfShapes() > 0)
        {
            holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_50_filled");
        }
       
        // Only the exact string "0" counts as no staplers; any other value shows the filled icon.
        if (level.getConfigOfJumpingStaplers() != "0")
        {
            staplersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_50_filled");
        }
        
        if (level.getConfigOfDoubleLetters() != "0")
        {
            doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_50_filled");
        }
        
        if (level.getRatioOfHiddenLetters() > 0)
        {
            movingShapeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_hiddenLetters_50_filled");
        }
    }

    /// <summary>
    /// Hides the button first so it stays invisible until its own delay passes. Different delays
    /// per button make the buttons appear one after another.
    /// </summary>
    IEnumerator runStartAnimation(float delay)
    {
        levelButtonUIElement.Hide( true );
        yield return new WaitForSeconds(delay);
        levelButtonUIElement.Show( false );
    }

    public void clickOnLevel ()
    {
        if (level == null)
        {
            uiMan.getClickFromLevel(-1);
        }
        else
        {
            // A click on a locked level is ignored unless the game runs with the DEBUG flag or on
            // the "debug" platform.
            if (locked && !GameManager.DEBUG && GameManager.PLATFORM != "debug")
            {
                return;
            }

            uiMan.getClickFromLevel( level.getLevelID() );
        }
    }
}
