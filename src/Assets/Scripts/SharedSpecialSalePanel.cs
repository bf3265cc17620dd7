/*
 * Shows a popup for a single discounted store item and counts down to the end of its offer. setUp
 * reads the sale item and its expiry date from GameManager, fills the texts, stores the seconds
 * left and shows the panel. Update then adds frame time and redraws the countdown, and when it
 * runs out it resets the store and closes the panel. Purchase and close both pass shopPackID,
 * which only setUp assigns, to the scene's UIManager.
 */
using UnityEngine;
using TMPro;

public class SharedSpecialSalePanel : MonoBehaviour {


	public GameObject greyBackground;

	public TextMeshProUGUI saleTitle,saleSubTitle,saleAmount,saleDiscount,oldPrice,price,timer;



	/// <summary>
	/// Store SKU with the "worchy_" prefix removed; stays empty until setUp runs.
	/// </summary>
	private string shopPackID;
	/// <summary>
	/// Seconds from setUp to the offer's end; the time left is this minus auxTimerForOffers.
	/// </summary>
	private float offersExpirityTime;
	private float auxTimerForOffers;

	public SharedSpecialSalePanel () {
		this.shopPackID = string.Empty;
		this.offersExpirityTime = 0f;
		this.auxTimerForOffers = 0f;
	}

	void Update () {
		this.auxTimerForOffers += Time.deltaTime;

		// The cast truncates before dividing: 3725.9 seconds left gives 3725, so 1 hour, 125 / 60
		// = 2 minutes, 5 seconds.
		int hours = (int)(this.offersExpirityTime - this.auxTimerForOffers) / 3600;
		int minutes = (int)(this.offersExpirityTime - this.auxTimerForOffers) % 3600 / 60;
		int seconds = (int)(this.offersExpirityTime - this.auxTimerForOffers) % 3600 % 60;
	
		// With no whole hours left the hour field is dropped, so 125 seconds shows as "02:05".
		if (hours == 0)
			this.timer.text = minutes.ToString("00") + ":" + seconds.ToString("00");
		else
			this.timer.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");


		// Once the offer has expired the store is reset and the panel closes, which also notifies
		// UIManager.
		if ((this.offersExpirityTime - this.auxTimerForOffers) < 0f) {
			GameManager.instance.storeResetStore ();
			this.onCloseButtonPressed();
		}
	}
		
	public void setUp() {

		StoreItem singleItem = GameManager.instance.storeGetSingleItemStoreItem ();

		this.shopPackID = singleItem.getStoreSku ().Replace("worchy_",string.Empty);
		// Random.Range with ints excludes the upper bound, so one of three subtitle keys is
		// picked.
		this.saleSubTitle.text = GameManager.instance.localeGetTextByKey ("txt_special_sale_subtitle_" + Random.Range (1,4));
		this.saleAmount.text = singleItem.getHardCurrency().ToString() + " " + GameManager.instance.localeGetTextByKey("txt_coins_title") + "!"; 
		this.saleDiscount.text = GameManager.instance.localeGetTextByKey("txt_offer_title") +": -" + singleItem.getDiscount().ToString() + "%";
		// Rebuilds the pre-discount price: 3.99 at 20% off gives 3.99 / 0.8 = 4.9875, shown as
		// "4.99".
		this.oldPrice.text = (singleItem.getLocalizedPrice() / (1.0f - ((singleItem.getDiscount()*1.0f) / 100.0f))).ToString("N2");
		this.price.text = singleItem.getPrice();
		this.offersExpirityTime = (float)(GameManager.instance.storeGetSingleItemOfferExridityDate () - System.DateTime.UtcNow).TotalSeconds;
		this.auxTimerForOffers = 0f;

		// This first text always includes hours; Update reformats it from the next frame on.
		int hours = (int)this.offersExpirityTime / 3600;
		int minutes = (int)this.offersExpirityTime % 3600 / 60;
		int seconds = (int)this.offersExpirityTime % 3600 % 60;
		this.timer.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");



		this.gameObject.GetComponent<DoozyUI.UIElement> ().Show (false);

	}


	public void onPurchaseButton() {
		GameObject uiManager = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager dUI = (UIManager)uiManager.GetComponent (typeof(UIManager));
		dUI.getClickFromSalePack (this.shopPackID);
		this.onCloseButtonPressed ();
	}

	public void onInAnimationFinished() {
		this.greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted() {
		this.greyBackground.SetActive (false);
	}

	public void onOutAnimationFinished() {

	}

	/// <summary>
	/// Hides the panel and reports which pack's popup was closed.
	/// </summary>
	public void onCloseButtonPressed() {
		this.gameObject.GetComponent<DoozyUI.UIElement> ().Hide (false);
		GameObject uiManagerObject = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManager = (UIManager)uiManagerObject.GetComponent (typeof(UIManager));
		uiManager.onTapOnCloseSingleItemSalePopUp (this.shopPackID);
	}

}
