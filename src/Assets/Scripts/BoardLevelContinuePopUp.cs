/*
 * Shows the continue offer after a failed level, letting the player pay hard currency or watch a
 * rewarded video to keep the board. setUp reads the current level once into the level field, and
 * the backgrounds and subtitle are chosen from its type. The coin path checks the balance and
 * charges it in one step, then hands off to UIManager; if the balance is too low it opens the shop
 * through BoardController instead. Animation events toggle the grey backdrop, and the end of the
 * out animation destroys the popup's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

/// <summary>
/// Class <c> BoardLevelContinuePopUp </c> is used when the level is failed, but the player wants to get one continue to save the board state
/// </summary>
public class BoardLevelContinuePopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Image topBackground;
    public Image bottomBackground;

    public TextMeshProUGUI secondsAmount;
    public TextMeshProUGUI reviveWordsSubtitle;
    public TextMeshProUGUI continuePriceAmount;

    public GameObject adsButton;

    private Level level;

    /// <summary>
    /// Call this before the popup is shown; level must be assigned first because setLevelType and
    /// setTexts both read it.
    /// </summary>
    public void setUp()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();
        setLevelType();
        setTexts();
        setButtons();
    }

    #region  Level Type Methods

    private void setLevelType()
    {
        // The sprite path ends with the enum name of the level type, so a rush level loads
        // "Sprites/Icons/bg_p_t_rush".
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + this.level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + this.level.getTypeBoard());
    }
    #endregion

    #region  Set Up UI Methods

    /// <summary>
    /// Method <c> setTexts </c> is used to set up all texts. There is also a check for special game mode texts.
    /// </summary>
    private void setTexts()
    {
        // The value from settingGetContinueAction is printed as is with an " s" suffix, so 30
        // becomes "30 s".
        secondsAmount.text = GameManager.instance.settingGetContinueAction().ToString() + " s";
        continuePriceAmount.text = GameManager.instance.settingGetContinuePrice().ToString();

        if (level.getTypeBoard() == Level.LevelType.rush)
        {
            reviveWordsSubtitle.text = GameManager.instance.localeGetTextByKey("txt_extra_things_popup_rush_subtitle");
        }
        else if (level.getTypeBoard() == Level.LevelType.ghost)
        {
            reviveWordsSubtitle.text = GameManager.instance.localeGetTextByKey("txt_extra_things_popup_ghost_subtitle");
        }
        else
        {
            // Level types other than rush and ghost have no subtitle, so its whole GameObject is
            // hidden rather than left with empty text.
            reviveWordsSubtitle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Method <c> setButtons </c> sets the visibility of the ads button, based on whether the video for continue is ready.
    /// </summary>
    private void setButtons()
    {
        if (!GameManager.instance.adsIsVideoForContinueReady())
        {
            // The button is only hidden here and never shown again, so video readiness is checked
            // just once, at setup.
            adsButton.SetActive(false);
        }
    }
    #endregion

    #region  Animation Event Methods

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    public void onOutAnimationFinished()
    {
        // The popup removes itself, so any later continue offer needs a new instance.
        Destroy(this.gameObject);
    }
    #endregion

    #region  Callback Methods

    /// <summary>
    /// This is not a pure check, because it charges the player when it returns true. With a price
    /// of 10 and a balance of 10 the purchase runs and it returns true. With a balance of 9 nothing
    /// is charged and it returns false.
    /// </summary>
    private bool canBePurchased()
    {
        int continuePrice = 0;
        continuePrice  = GameManager.instance.settingGetContinuePrice();

        if (continuePrice <= GameManager.instance.playerGetHardCurrencyBalance())
        {
            GameManager.instance.transactionPerformContinuePurchase(continuePrice);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void onGetWithCoinsButtonClicked()
    {
        if (canBePurchased())
        {
            var uiManager = GameObject.FindGameObjectWithTag("UIManager");
            UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
            // By this point the currency has already been deducted inside canBePurchased.
            levelUIManager.OnTapOnGetContinueWithCoins();
        }
        else
        {
            var boardController = GameObject.FindGameObjectWithTag("Board");
            BoardController levelController = (BoardController) boardController.GetComponent(typeof(BoardController));
            levelController.launchShopMenu();
        }
    }

    public void onGetWithAdsButtonClicked()
    {
        GameManager.instance.adsPresentRewardedVideoForContinue();
    }

    public void onCloseButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.OnTapOnCloseContinue();
    }
    #endregion
}
