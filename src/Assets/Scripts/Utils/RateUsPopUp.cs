/*
 * Fills the subtitle with the localized reward text at start and shows or hides a grey backdrop
 * from animation events. Each button looks up the UIManager by tag and passes the press on to it;
 * "rate now" first credits the reward as hard currency.
 */
using UnityEngine;
using TMPro;

public class RateUsPopUp : MonoBehaviour {

    public GameObject greyBackground;
    public TextMeshProUGUI rewardText;

    // Use this for initialization
    void Start () {
        // Each "%s" in the localized subtitle becomes the reward amount, and the coins title is
        // added after a space.
        this.rewardText.text = GameManager.instance.localeGetTextByKey ("txt_rate_us_subtitle").Replace("%s", GameManager.instance.settingGetRateUsPopUpReward().ToString()) + " " + GameManager.instance.localeGetTextByKey("txt_coins_title");
    }

    public void onInAnimationFinished()
    {
        this.greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        this.greyBackground.SetActive(false);
    }

    public void onRateNowButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));

		// The reward is read once, so both analytics events and the balance credit use the same
		// amount.
		int reward = GameManager.instance.settingGetRateUsPopUpReward ();
		GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "hardCurrency", "rateUs", reward);
		GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "hardCurrency", "rateUs", reward);
		GameManager.instance.playerAddHardCurrencyBalance (reward);

        uiManager.onTapOnRateNowRate();
    }

    public void onRateLaterButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
        uiManager.onTapOnLaterRate();
    }

    public void onRateNeverButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
        uiManager.onTapOnNeverRate();
    }

}
