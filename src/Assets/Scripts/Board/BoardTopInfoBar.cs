/*
 * Drives the board's top bar, which holds the level number, the board-type icon, the shape
 * progress, a countdown clock fed by timer events, an animated hard-currency counter and an
 * optional store-offer countdown. The level details and shape progress are set once in Start.
 * Event handlers are attached in OnEnable and detached both in OnDisable and again in OnDestroy;
 * detaching a handler that is not attached does nothing. Update does the per-frame work: it counts
 * the currency label up toward a new balance over three seconds, and it ticks the offer countdown
 * down, resetting the store and re-reading the offer state when time runs out. The pause,
 * level-and-shape and shop buttons are forwarded to the UIManager found by tag.
 */
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardTopInfoBar : MonoBehaviour
{
    public TextMeshProUGUI timeField;

    public Image levelShapeIcon;
    public Image levelShapeFilledIcon;
    public Image levelShapeFilledOverIcon;

    [SerializeField]
    public TextMeshProUGUI levelNumberLabel;

    public Image levelTypeIcon;

    public TextMeshProUGUI hardCurrencyBalance;
    public Canvas hardCurrencyCanvas;
    public Animator hardCurrencyAnimation;

    public GameObject offerPanel;
    public TextMeshProUGUI offerCountdown;

    /// <summary>
    /// offers switches the countdown in Update on or off. offersExpirityTime holds the seconds left
    /// when setOffersActive ran, and auxTimerForOffers holds the seconds that have passed since
    /// then.
    /// </summary>
    private bool offers;
    private float offersExpirityTime;
    private float auxTimerForOffers;

    public List<DOTweenAnimation> timePowerUpAnimations;
    private Color32 timeFieldOriginalColor;

    /// <summary>
    /// These hold the start and target values of the currency count-up.
    /// initialTimeOfHardCurrencyBalanceUpdate is the count-up's start time and also its on switch,
    /// with 0 meaning idle.
    /// </summary>
    private int initialHardCurrencyBalance;
    private int finalHardCurrencyBalance;
    private float initialTimeOfHardCurrencyBalanceUpdate;

    private void OnEnable()
    {
        GameManager.hardCurrencyBalanceChanged += hardCurrencyBalanceUpdate;
        Timer.OnTimerTick += timeFieldUpdate;
        Timer.OnTimePowerUpStart += startTimePowerUp;
        Timer.OnTimePowerUpOver += stopTimePowerUp;
    }

    private void OnDisable()
    {
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
        Timer.OnTimerTick -= timeFieldUpdate;
        Timer.OnTimePowerUpStart -= startTimePowerUp;
        Timer.OnTimePowerUpOver -= stopTimePowerUp;
    }
    private void OnDestroy()
    {
        GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
        Timer.OnTimerTick -= timeFieldUpdate;
        Timer.OnTimePowerUpStart -= startTimePowerUp;
        Timer.OnTimePowerUpOver -= stopTimePowerUp;
    }

    private void Update()
    {
        if (initialTimeOfHardCurrencyBalanceUpdate > 0f)
        {
            // Progress is elapsed time divided by 3 seconds, and the result is truncated to an
            // int. A count from 100 to 160 shows 130 after 1.5 s, and Lerp clamps the factor so
            // the value stops at the target.
            int hardCurrencyBalanceValueAux = (int) Mathf.Lerp(initialHardCurrencyBalance * 1f, finalHardCurrencyBalance * 1f, (Time.time - initialTimeOfHardCurrencyBalanceUpdate) / 3);
            hardCurrencyBalance.text = hardCurrencyBalanceValueAux.ToString();

            // Reaching the target writes the exact balance and sets the start time back to 0,
            // which stops the count-up.
            if (hardCurrencyBalanceValueAux >= finalHardCurrencyBalance)
            {
                hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
                initialTimeOfHardCurrencyBalanceUpdate = 0f;
            }
        }

        if(offers)
        {
            auxTimerForOffers += Time.deltaTime;

            // The seconds left are split into hours, minutes and seconds, so 3725 gives 1, 2 and 5
            // and shows 1:02:05. Below an hour the hours part is dropped, so 754 shows 12:34.
            int hoursAux = (int) (offersExpirityTime - auxTimerForOffers) / 3600;
            int minutesAux = (int) (offersExpirityTime - auxTimerForOffers) % 3600 / 60;
            int secondsAux = (int) (offersExpirityTime - auxTimerForOffers) % 3600 % 60;

            if(hoursAux == 0)
            {
                offerCountdown.text = minutesAux.ToString("00") + ":" + secondsAux.ToString("00");
            }
            else
            {
                offerCountdown.text = hoursAux.ToString() + ":" + minutesAux.ToString("00") + ":" + secondsAux.ToString("00");
            }

            // Once the countdown passes zero, the store is reset and the offer state is read
            // again. A single-item offer takes priority over general offers, and if neither is
            // running the panel is hidden.
            if((offersExpirityTime - auxTimerForOffers) < 0)
            {
                GameManager.instance.storeResetStore();

                if(GameManager.instance.storeIsSingleItemOfferRunning())
                {
                    setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
                }
                else if(GameManager.instance.storeIsOffersRunning())
                {
                    setOffersActive(GameManager.instance.storeGetOfferExridityDate());
                }
                else
                {
                    offers = false;
                    offerPanel.SetActive(false);
                }
                
                if(offers)
                {
                    setOffersActive(GameManager.instance.storeGetOfferExridityDate());

                    // The elapsed counter restarts at 0 so the new expiry counts from now, and the
                    // label is rewritten at once in the same format.
                    auxTimerForOffers = 0f;
                    hoursAux = (int) (offersExpirityTime - auxTimerForOffers) / 3600;
                    minutesAux = (int) (offersExpirityTime - auxTimerForOffers) % 3600 / 60;
                    secondsAux = (int) (offersExpirityTime - auxTimerForOffers) % 3600 % 60;

                    if(hoursAux == 0)
                    {
                        offerCountdown.text = minutesAux.ToString("00") + ":" + secondsAux.ToString("00");
                    }
                    else 
                    {
                        offerCountdown.text = hoursAux.ToString() + ":" + minutesAux.ToString("00") + ":" + secondsAux.ToString("00");
                    }
                }
            }
        }
    }

    private void Start()
    {
        Level levelInformation = GameManager.instance.levelGetCurrentLevelInformation();

        // The level ID divided by 1000 selects the shape in every pack lookup, so level 2014 uses
        // 2.
        levelShapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(levelInformation.getLevelID() / 1000));
        levelShapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(levelInformation.getLevelID() / 1000) + "_filled");
        levelShapeFilledOverIcon.enabled = false;

        float shapeToDisplayPercent = GameManager.instance.progressionGetFillAmountPerPack(levelInformation.getLevelID() / 1000);

        // This is the same capping and min–max mapping as the shape-unlocked pop-up, except that
        // the size is set directly instead of being tweened.
        if(shapeToDisplayPercent < 1f && shapeToDisplayPercent > 0.85f)
        {
            shapeToDisplayPercent = 0.85f;
        }
        else if (shapeToDisplayPercent > 0f && shapeToDisplayPercent < 0.2f)
        {
            shapeToDisplayPercent = 0.2f;
        }
        
        float filled = shapeToDisplayPercent * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(levelInformation.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(levelInformation.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(levelInformation.getLevelID() / 1000));

        if(GameManager.instance.packIsShapeUnlocked(levelInformation.getLevelID() / 1000))
        {
            filled = 1f;
        }

        levelShapeIcon.GetComponent<Scrollbar>().size = filled;

        // The remainder of the ID is a zero-based level index, so ID 2014 shows level 15.
        levelNumberLabel.text = (levelInformation.getLevelID() % 1000 + 1).ToString();

        levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_" + levelInformation.getTypeBoard());

        hardCurrencyBalance.text = GameManager.instance.playerGetHardCurrencyBalance().ToString();

        offerPanel.SetActive(false);
        offers = false;
        // A single-item offer takes priority over general offers, and if neither is running the
        // panel stays hidden.
        if(GameManager.instance.storeIsSingleItemOfferRunning())
        {
            setOffersActive(GameManager.instance.storeGetSingleItemOfferExridityDate());
        }
        else if(GameManager.instance.storeIsOffersRunning())
        {
            setOffersActive(GameManager.instance.storeGetOfferExridityDate());
        }

        // The saved timer is used only when the saved level key matches this level's ID padded to
        // five digits, so 2014 must be stored as 02014.
        if(ZPlayerPrefs.HasKey("board_current_levelInformation") && ZPlayerPrefs.GetString("board_current_levelInformation") == levelInformation.getLevelID().ToString("00000"))
        {
            if(ZPlayerPrefs.HasKey("board_current_timer"))
            {
                // The saved value is in whole seconds and is shown as mm:ss, so 125 shows 02:05.
                int timerAux = int.Parse(ZPlayerPrefs.GetString("board_current_timer"));
                timeField.text = (timerAux / 60).ToString("00") + ":" + (timerAux % 60).ToString("00");
            }
            else
            {
                // A level without a positive time limit shows 00:00.
                if(levelInformation.getTimeLimit() > 0)
                {
                    timeField.text = (levelInformation.getTimeLimit() / 60).ToString("00") + ":" + (levelInformation.getTimeLimit() % 60).ToString("00");
                }
                else
                {
                    timeField.text = "00:00";
                }
            }
        }
        else
        {
            if(levelInformation.getTimeLimit() > 0)
            {
                timeField.text = (levelInformation.getTimeLimit() / 60).ToString("00") + ":" + (levelInformation.getTimeLimit() % 60).ToString("00");
            }
            else
            {
                timeField.text = "00:00";
            }
        }
    }

    private void setOffersActive(System.DateTime expirityDate)
    {
        // An expiry that has already passed changes nothing, so offers and the panel keep their
        // current state.
        if(expirityDate < System.DateTime.UtcNow)
        {
            return;
        }

        offerPanel.SetActive(true);
        // Stores the seconds left. The label written here always includes hours, such as 0:12:34,
        // and Update rewrites it as mm:ss under an hour on the following frames while offers stays
        // set.
        offersExpirityTime = (float) (expirityDate - System.DateTime.UtcNow).TotalSeconds;
        var hoursAux = (int) offersExpirityTime / 3600;
        var minutesAux = (int) offersExpirityTime % 3600 / 60;
        var secondsAux = (int) offersExpirityTime % 3600 % 60;
        offerCountdown.text = hoursAux.ToString() + ":" + minutesAux.ToString("00") + ":" + secondsAux.ToString("00");
        
        offers = true;
    }

    public void hardCurrencyBalanceUpdate()
    {
        // Starts from the number currently displayed, so a new gain that arrives during a running
        // count-up continues from the value on screen.
        initialHardCurrencyBalance = int.Parse(hardCurrencyBalance.text);
        finalHardCurrencyBalance = GameManager.instance.playerGetHardCurrencyBalance();

        // Only increases are animated; a drop or an unchanged balance is written at once.
        if(finalHardCurrencyBalance > initialHardCurrencyBalance)
        {
            initialTimeOfHardCurrencyBalanceUpdate = Time.time;
        }
        else
        {
            hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
        }
    }

    public void timeFieldUpdate(int time)
    {
        // Negative ticks are shown as 00:00, and a tick of 95 shows 01:35.
        if(time < 0)
        {
            time = 0;
        }

        timeField.text = (time / 60).ToString("00") + ":" + (time % 60).ToString("00");
    }

    public void hardCurrencyBalanceOverrideSorting(bool overrideSorting)
    {
        if(overrideSorting)
        {
            // With its own sorting order of 10, the currency canvas draws above canvases that have
            // a lower order. Turning the override off returns it to its parent's sorting.
            hardCurrencyCanvas.overrideSorting = true;
            hardCurrencyCanvas.sortingOrder = 10;
        }
        else
        {
            hardCurrencyCanvas.overrideSorting = false;
        }
    }

    /*
        Called when the Pause Button is Pressed
    */
    public void onPauseButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnLaunchPausePopUp();
    }

    public void onLevelAndShapeButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnOpenStartLevelPopUp();
    }

    /*
        Called when the Shop Button is Pressed
    */
    public void onShopButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnLaunchShopPopUp();
    }

    public void startTimePowerUp()
    {
        // The color is saved before the tweens change it, so stopTimePowerUp can put it back.
        timeFieldOriginalColor = timeField.color;

        foreach(DOTweenAnimation animation in timePowerUpAnimations)
        {
            animation.DOPlay();
        }
    }

    public void stopTimePowerUp()
    {
        foreach(DOTweenAnimation animation in timePowerUpAnimations)
        {
            // Pausing and then rewinding returns each tween to its starting state. Afterwards the
            // color and scale are also reset explicitly.
            animation.DOPause();
            animation.DORewind();
        }

        timeField.color = timeFieldOriginalColor;
        timeField.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    }
}
