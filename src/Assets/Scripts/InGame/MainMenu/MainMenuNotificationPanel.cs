/*
 * Shows one reward or offer notification, chosen by a type string and a value string passed to
 * setUp. setUp picks the icon and localized text. The claim button credits currency for the two
 * currency types, logs the grant to both analytics services and then closes through the UIManager
 * after a delay. The claimed flag makes the grant happen at most once per panel instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuNotificationPanel : MonoBehaviour {

	public GameObject greyBackground;
	public Image rewardBigIcon;
	public GameObject claimAnimation;
	public TextMeshProUGUI notificationMessage;

	private String type;
	private String value;
	/// <summary>
	/// Set before any reward work, so repeated taps during the close delay cannot grant the reward
	/// twice.
	/// </summary>
	private bool claimed = false;

	public void setUp(String typeParam, String valueParam)
	{
		claimAnimation.SetActive (false);
		greyBackground.SetActive (false);

		type = typeParam;
		value = valueParam;

		// A type outside these four cases leaves the icon and message as they were in the prefab.
		switch (type) {
		case "softCurrency":

			rewardBigIcon.sprite = Resources.Load<Sprite> ("Sprites/img_worchy_70_filled");
			// The localized template gets %t replaced by the currency name and %s by the amount,
			// so a value "50" fills "%s" with "50".
			notificationMessage.text = GameManager.instance.localeGetTextByKey ("txt_main_menu_notification_reward").Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_pencils_title")).Replace ("%s", value.ToString ());

			break;

		case "hardCurrency":

			rewardBigIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_coins_70");
			notificationMessage.text = GameManager.instance.localeGetTextByKey ("txt_main_menu_notification_reward").Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_coins_title")).Replace ("%s", value.ToString ());

			break;

		case "offer":

			rewardBigIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_notification_sale_95");
			notificationMessage.text = GameManager.instance.localeGetTextByKey ("txt_main_menu_notification_offer");

			break;

		case "offerPowerUp":

			rewardBigIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_notification_powerup_95");
			notificationMessage.text = GameManager.instance.localeGetTextByKey ("txt_main_menu_notification_offer_powerUp");

			break;

		}

	}

	public void onInAnimationFinished()
	{
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted()
	{
		greyBackground.SetActive (false);
	}

	public void onClaimButtonClicked()
	{
		if (claimed) {
			return;
		}
		claimed = true;

		// value must parse as an int for the currency types, or int.Parse throws.
		switch (type) {
		case "softCurrency":

			GameManager.instance.playerAddSoftCurrencyBalance (int.Parse (value));

			GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "softCurrency", "notificationPanel", int.Parse (value));
			GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "softCurrency", "notificationPanel", int.Parse (value));

			StartCoroutine (afterClaimAnimation (0f));
			
			break;

		case "hardCurrency":

			GameManager.instance.playerAddHardCurrencyBalance (int.Parse (value));

			GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "hardCurrency", "notificationPanel", int.Parse (value));
			GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "hardCurrency", "notificationPanel", int.Parse (value));

			// Only hard currency shows the claim animation, and it waits 2 seconds so the
			// animation can play before the panel closes.
			claimAnimation.SetActive (true);

			StartCoroutine (afterClaimAnimation (2f));
			
			break;

		case "offer":
			
			StartCoroutine (afterClaimAnimation (0f));
			
			break;

		case "offerPowerUp":

			StartCoroutine (afterClaimAnimation (0f));

			break;

		}

		
	}

	/// <summary>
	/// Waits the given seconds, then tells the UIManager the claim is done; a delay of 0 still
	/// defers to at least the next frame.
	/// </summary>
	private IEnumerator afterClaimAnimation(float delay)
	{
		yield return new WaitForSeconds (delay);

		GameObject go = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiMan = (UIManager)go.GetComponent(typeof(UIManager));

		uiMan.onTapOnClaimFromNotificationPanel();
	}


}
