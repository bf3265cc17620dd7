/*
 * Drives one pack tile in the main menu, either as a full pack button or as a quick button that
 * forwards taps as level clicks. setUp fills the labels and icons from GameManager pack data and
 * starts a delayed show animation, which also arms a random idle wobble that Update plays. A tap
 * opens unlocked packs or tries to buy locked ones, with a balance animation on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PackButton : MonoBehaviour {

	private UIManager uiMan;
	
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI priceLabel;
	public Image boxIcon;
	public Image shapeIcon;
	public Image shapeIconFilled;
	public Image shapeIconFilledOver;
	public Image coinEmpty;
	public Image coinFilled;
	public DoozyUI.UIElement packButtonUIElement;
	public GameObject packBoxElements;

	private int packID;

	/// <summary>
	/// Quick buttons skip the labels, the idle wobble and the purchase logic.
	/// </summary>
	private bool isQuick = false;

	/// <summary>
	/// The large start value keeps the wobble idle until runStartAnimation sets a 10 to 40 second
	/// timer.
	/// </summary>
	private Single idleAnimTime = 9999f;

	void Update()
	{
		if (isQuick) {
			return;
		}

		// Counts down in real frame time; on reaching zero it snaps to a random tilt, punches the
		// rotation and rearms the timer.
		idleAnimTime -= Time.deltaTime;

		if (idleAnimTime <= 0f) {

			// The int Range excludes 5, so results 0 to 3 pick a tilt and 4 falls to default,
			// which resets it to level.
			switch (UnityEngine.Random.Range (0, 5)) {
			case 0:
				packBoxElements.transform.DORotate (new Vector3 (0f, 0f, 5f), 0f);
				break;
			case 1:
				packBoxElements.transform.DORotate (new Vector3 (0f, 0f, -5f), 0f);
				break;
			case 2:
				packBoxElements.transform.DORotate (new Vector3 (0f, 0f, 10f), 0f);
				break;
			case 3:
				packBoxElements.transform.DORotate (new Vector3 (0f, 0f, -10f), 0f);
				break;
			default:
				packBoxElements.transform.DORotate (new Vector3 (0f, 0f, 0f), 0f);
				break;
			}
		
			packBoxElements.transform.DOPunchRotation (new Vector3 (0f, 0f, 25f), 2f, 2, 1f).SetEase (Ease.InOutExpo);
			idleAnimTime = UnityEngine.Random.Range (10f, 40f);
		}
	}

	// Use this for initialization
	void Start () {
		GameObject go = GameObject.FindGameObjectWithTag("UIManager");
		uiMan = (UIManager)go.GetComponent(typeof(UIManager));
	}

	public void setUp(int packIDParam, float startAnimationDelay, bool isQuickParam = false)
	{
		packID = packIDParam;
		isQuick = isQuickParam;

		if (isQuick) {

			StartCoroutine (runStartAnimation(startAnimationDelay));
			return; // Quick panel doesnt need any additional set up

		} else {

			titleLabel.text = GameManager.instance.localeGetTextByKey("txt_pack_title_" + packID.ToString("000"));
			// isUnlocked runs first and has side effects. A pack with price 0 is drawn open even
			// while still locked.
			if (isUnlocked () || GameManager.instance.packGetPackPrice (packID) == 0) {
				boxIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_packOpen");
				shapeIcon.sprite = Resources.Load<Sprite> ("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID (packID));
				shapeIconFilled.sprite = Resources.Load<Sprite> ("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID (packID) + "_filled");
				calculateInkOfPack ();
			} else {
				boxIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_packClosed");
				priceLabel.text = GameManager.instance.packGetPackPrice (packID).ToString ();
			}

			// Gives each full tile a random resting tilt of ±5 or ±10 degrees, or none.
			switch (UnityEngine.Random.Range (0, 5)) {
			case 0:
				packBoxElements.transform.Rotate (0f, 0f, 5f);
				break;
			case 1:
				packBoxElements.transform.Rotate (0f, 0f, -5f);
				break;
			case 2:
				packBoxElements.transform.Rotate (0f, 0f, 10f);
				break;
			case 3:
				packBoxElements.transform.Rotate (0f, 0f, -10f);
				break;
			default:
				break;
			}

			shapeIconFilledOver.enabled = false;

			StartCoroutine (runStartAnimation(startAnimationDelay));
		}

	}

	/// <summary>
	/// Sets the shape's fill from pack progress: it clamps the progress, maps it into the shape's
	/// own min to max fill range, and forces a full fill when the shape is unlocked.
	/// </summary>
	public void calculateInkOfPack()
	{
		float packFillAmount = GameManager.instance.progressionGetFillAmountPerPack (packID);

		// Progress of exactly 0 or 1 passes through. Values in between are kept within 0.2 to
		// 0.85: 0.9 becomes 0.85 and 0.1 becomes 0.2.
		if (packFillAmount < 1f && packFillAmount > 0.85f) {
			packFillAmount = 0.85f;
		} else if (packFillAmount > 0f && packFillAmount < 0.2f) {
			packFillAmount = 0.2f;

		}

		// Linear map into the shape's range: with min 0.2 and max 0.8, progress 0.85 gives 0.85 ×
		// 0.6 + 0.2 = 0.71.
		float newCanvasFillAmount = (packFillAmount * (ShapesFillLimit.getMaxFill (GameManager.instance.packGetPackShapeID (packID)) - ShapesFillLimit.getMinFill (GameManager.instance.packGetPackShapeID (packID)))) + ShapesFillLimit.getMinFill (GameManager.instance.packGetPackShapeID (packID));
		
		if (GameManager.instance.packIsShapeUnlocked (packID)) {
			
			newCanvasFillAmount = 1.0f;
			coinFilled.enabled = true;
			coinEmpty.enabled = false;

		} else {
			
			coinFilled.enabled = false;
			coinEmpty.enabled = true;

		}
		
		// The fill is shown through the Scrollbar size on the shape icon's object.
		shapeIcon.GetComponent<Scrollbar> ().size = newCanvasFillAmount;
	}

	public void clickOnPack()
	{
		if(isQuick)
		{
			uiMan.getClickFromLevel(packID);
			return;
		}
			
		// IDs -1 and -10 always open without an unlock check.
		if (packID == -1 || packID == -10 || GameManager.instance.packIsPackUnlocked(packID)) {
			uiMan.getClickFromPack (packID);
		} else if (!(GameManager.instance.packIsPackUnlocked (packID))) {

			// In debug builds the price is granted first, so the purchase below can succeed.
			if (GameManager.DEBUG || GameManager.PLATFORM == "debug") {
				// THIS IS HERE FOR DEBUG
				GameManager.instance.playerAddSoftCurrencyBalance (GameManager.instance.packGetPackPrice (packID));
			}

			// The purchase result decides the outcome: success opens the pack through the purchase
			// path, and failure plays the balance animation.
			if (GameManager.instance.transactionPerformPackPurchase (packID)) {
				uiMan.getClickFromPackAndPurchase (packID);
			} else {
				playAnimationNotEnoughBalance ();
			}
		}

	}

	private void playAnimationNotEnoughBalance()
	{
		GameObject go = GameObject.FindGameObjectWithTag("MainMenuController");
		MainMenuController mainMenuMan = (MainMenuController)go.GetComponent(typeof(MainMenuController));
		mainMenuMan.playSoftCurrencyBalanceAnimation ();
	}

	/// <summary>
	/// Besides reporting the state, it destroys the price label's parent when the pack is unlocked,
	/// or hides the shape and coin icons when it is locked.
	/// </summary>
	public bool isUnlocked()
	{
		if (GameManager.instance.packIsPackUnlocked (packID)) {
			Destroy (priceLabel.gameObject.transform.parent.gameObject);
			return true;
		} else {
			shapeIcon.enabled = false;
			shapeIconFilled.enabled = false;
			coinEmpty.enabled = false;
			coinFilled.enabled = false;
			return false;
		}
	}

	public void runAnimationForUnlocking()
	{
		// Only plays the open-box sound, and only when sound is enabled.
		if (GameManager.instance.settingGetSound ()) {
			SoundManager.SM.playOpenBox ();
		}
	}

	/// <summary>
	/// Hides the tile at once, shows it after the delay so tiles can appear in a stagger, then
	/// starts the idle timer.
	/// </summary>
	IEnumerator runStartAnimation(float delay)
	{
		packButtonUIElement.Hide(true);
		yield return new WaitForSeconds (delay);
		packButtonUIElement.Show (false);
		idleAnimTime = UnityEngine.Random.Range (10f, 40f);
	}

	public int getPackID()
	{
		return packID;
	}

}
