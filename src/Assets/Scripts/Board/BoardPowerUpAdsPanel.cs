/*
 * Shows a panel that offers a power-up either for coins or for a rewarded video, then routes the
 * player's choice to the game manager, to the board controller found by tag, and to the power-up
 * that opened the panel. setUp must run first, because it stores the calling power-up that every
 * button handler and the closing callback use. Each button logs an analytics event with the
 * power-up type and then hides the panel. The grey backdrop is switched on and off to follow the
 * panel's in and out animations.
 */
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardPowerUpAdsPanel : MonoBehaviour
{
    public GameObject greyBackground;

    public Image topBackground;
    public Image bottomBackground;
    public TextMeshProUGUI priceLabel;

    private PowerUp powerUp;

    public void setUp(string price, PowerUp caller)
    {
        priceLabel.text = price;
        powerUp = caller;

        setColor();

        this.GetComponent<UIElement>().Show();
    }

    private void setColor()
    {
        // Both sprites come from Resources by appending the current level's board type to a fixed
        // prefix, so each board type needs its own top and bottom sprite.
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + GameManager.instance.levelGetCurrentLevelInformation().getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + GameManager.instance.levelGetCurrentLevelInformation().getTypeBoard());
    }

    public void onPurchaseWithCoinsButton()
    {
        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Coins", powerUp.getUpPowerUpType().ToString(), 1);
        GameObject boardControllerPuzzleObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
        var boardController = (BoardControllerPuzzle) boardControllerPuzzleObject.GetComponent(typeof(BoardControllerPuzzle));
        // The board controller's onAfterLevelPaused runs first; only then is the power-up taken
        // out of its ads mode and fired as a normal click.
        boardController.onAfterLevelPaused();
        powerUp.deactivateAdsPowerUp();
        powerUp.clickOnPowerUp();
        this.GetComponent<UIElement>().Hide();
    }

    public void onPurchaseWithAdsButton()
    {
        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Ads", powerUp.getUpPowerUpType().ToString(), 1);
        // This only starts the rewarded video, and no power-up is granted here.
        GameManager.instance.adsPresentRewardedVideoForPowerUp();
        this.GetComponent<UIElement>().Hide();
    }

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
        // Hands the end of the closing animation back to the stored power-up.
        powerUp.onPowerUpPanelWithAdsClosed();
    }

    public void onCloseButtonPressed()
    {
        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Close", powerUp.getUpPowerUpType().ToString(), 1);
        this.GetComponent<UIElement>().Hide();

        GameObject boardControllerPuzzleObject = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
        var boardController = (BoardControllerPuzzle) boardControllerPuzzleObject.GetComponent(typeof(BoardControllerPuzzle));
        // Closing without buying reports the ads power-up as failed to the board controller, after
        // the hide has been started.
        boardController.powerUpFromAdsFailed();
    }
}
