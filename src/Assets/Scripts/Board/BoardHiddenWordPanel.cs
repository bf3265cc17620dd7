/*
 * Shows the pop-up that offers one letter of a hidden word, paid with coins, a rewarded video or a
 * free hint. setUp must run before the panel is shown: it loads the board-type backgrounds, fills
 * in the word and picks which payment options appear. The button handlers hide the panel and pass
 * control to the UI manager, with canBePurchased deciding whether the coin path reveals the letter
 * or opens the shop.
 */
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardHiddenWordPanel : MonoBehaviour
{
	public GameObject greyBackground;
	public Image topBackground;
	public Image bottomBackground;
	public TextMeshProUGUI hiddenWordField;
	public GameObject buttonAds, buttonCoins, freeHintTitle;

	public TextMeshProUGUI priceField;

	private BoardWordToFind hiddenWord;



	public void setUp(bool freeHintAvailable, BoardWordToFind hiddenWordParam)
    {
		hiddenWord = hiddenWordParam;

		setColor();

		hiddenWordField.text = hiddenWord.getValueToShow();

        // The video button is offered only when a video is ready and no free hint exists, so a
        // free hint takes priority over an ad.
        if (!GameManager.instance.adsIsVideoForHiddenWordReady() || freeHintAvailable)
			buttonAds.SetActive (false);
		else if (!buttonAds.activeSelf)
			buttonAds.SetActive (true);

		// With a free hint the price stays visible but struck through and greyed; the else branch
		// restores the normal style only when a strikethrough is left from an earlier setUp.
		if (freeHintAvailable)
        {
			priceField.fontStyle = FontStyles.Strikethrough;
			priceField.color = new Color (0.604f, 0.604f, 0.604f, 1f);
			freeHintTitle.SetActive (true);
		}
		else
        {
			if (priceField.fontStyle == FontStyles.Strikethrough)
            {
				priceField.fontStyle = FontStyles.Normal;

				priceField.color = new Color (0.122f, 0.157f, 0.467f, 1f);
			}
			freeHintTitle.SetActive (false);
		}

		priceField.text = GameManager.instance.settingGetHiddenWordLetterPrice ().ToString ();
	}



	private void setColor()
	{
		// The sprite name is this prefix plus the board type's ToString, so every board type needs
		// matching top and bottom sprites under Resources.
		topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + GameManager.instance.levelGetCurrentLevelInformation().getTypeBoard().ToString());
		bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + GameManager.instance.levelGetCurrentLevelInformation().getTypeBoard().ToString());
	}



	/// <summary>
	/// A shown free-hint title is spent first; otherwise the price is charged if the balance covers
	/// it, e.g. price 50 with balance 50 succeeds, while balance 49 returns false and spends
	/// nothing.
	/// </summary>
	public bool canBePurchased()
	{
		if (freeHintTitle.activeSelf) {
			GameObject boardGameObject = GameObject.FindGameObjectWithTag ("Board");
			BoardController boardController = (BoardController)boardGameObject.GetComponent (typeof(BoardController));

			boardController.decreaseHiddenWordFreeHintCounter ();

			return true;
		}
		else if (GameManager.instance.settingGetHiddenWordLetterPrice() <= GameManager.instance.playerGetHardCurrencyBalance ()) {
			GameManager.instance.transactionPerformLetterHiddenWordPurchase (GameManager.instance.settingGetHiddenWordLetterPrice());

			return true;
		}

		return false;
	}




	public void onPurchaseWithCoinsButton(){
		GameObject uiManager = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

		// The panel is hidden before the outcome is known; the reveal pop-up or the shop then
		// follows.
		gameObject.GetComponent<UIElement> ().Hide(false);

		if (canBePurchased ()) {
			//GA
			GameManager.instance.submitGoogleAnalytics (false, "HiddenWord", "Coins", GameManager.instance.levelGetCurrentLevelID ().ToString("00000"), 1);

			uiManagerScript.onTapOnRevealHiddenWordPopUp();
		} else {

			uiManagerScript.onTapOnLaunchShopPopUp ();

		}
	}



	public void onPurchaseWithAdsButton()
    {
		//GA
		GameManager.instance.submitGoogleAnalytics (false, "HiddenWord", "Ads", GameManager.instance.levelGetCurrentLevelID ().ToString("00000"), 1);

		GameManager.instance.adsPresentRewardedVideoForHiddenWord();

		gameObject.GetComponent<UIElement> ().Hide (false);
	}




	public void onInAnimationFinished()
	{
		greyBackground.SetActive (true);

		UIButton coinsButton = buttonCoins.GetComponent<UIButton> ();
	}




	public void onOutAnimationStarted()
	{
		greyBackground.SetActive (false);
	}



	public void onCloseButtonPressed()
	{
		//GA
		GameManager.instance.submitGoogleAnalytics (false, "HiddenWord", "Close", GameManager.instance.levelGetCurrentLevelID ().ToString("00000"), 1);

		gameObject.GetComponent<UIElement> ().Hide(false);

		GameObject uiManager = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));
		uiManagerScript.onTapOnCloseHiddenWordPopUp ();
	}
}
