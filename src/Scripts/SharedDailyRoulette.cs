/*
 * Runs the daily roulette popup. setUp reads the day streak and the semicolon-separated
 * multiplier, reward and probability settings, draws the day row and wheel slices, and picks the
 * prize before any spin. A tap at stage 1 spins the wheel onto that prize and shows the second
 * panel. A tap at stage 2 credits the coins, optionally doubled by a rewarded video, and advances
 * the stored day. A tap at stage 3 closes the popup through UIManager. Continue-button taps are
 * routed by currentStage, and the wheel can spin only once per setUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using TMPro;

public class SharedDailyRoulette : MonoBehaviour {

	public GameObject greyBackground = null;
	public GameObject rouletteMobilePart = null;
	public SharedDailyRouletteDaypic[] days = null;
	public SharedDailyRoulettePortion[] portions = null;
	public GameObject secondBackgroundMask = null;
	public DoozyUI.UIElement secondPanel = null;
	public DoozyUI.UIElement thirdPanel = null;
	public SharedDailyRouletteDaypic daySecondPanel = null;
	public TextMeshProUGUI leftRewardSecondPanelAmount = null;
	public TextMeshProUGUI rightRewardSecondPanelAmount = null;
	public Image leftRewardSecondPanelIcon = null;
	public Image rightRewardSecondPanelIcon = null;
	public GameObject animationCoins = null;
	public Animator coinsPanel = null;
	public GameObject noAdsClaimPanel = null;
	public GameObject adsClaimPanel = null;
	public SharedDailyRouletteDaypic dayThirdPanel = null;
	public TextMeshProUGUI leftRewardThirdPanelAmount = null;
	public TextMeshProUGUI rightRewardThirdPanelAmount = null;
	public Image leftRewardThirdPanelIcon = null;
	public Image rightRewardThirdPanelIcon = null;
	public GameObject doubledWithAds = null;
	private bool isDoubledWithAds = false;
	public TextMeshProUGUI coinsBalance = null;
	public List<AnimationCurve> animationCurves;


	private int currentStage = 1; // 1 = spin the wheel ; 2 = coins won ; 0 = coins being added ; 3 = end of DailyRoulette & go back home

	private int currentDay;
	private string[] configMultipliers;
	private string[] configRewards;
	private string[] configProbabilities;

	private bool alreadySpin = false;
	private float anglePerItem;

	private int randomTime;
	private int itemNumber;
	private string winner;
	private int rewardAmount;


	/// <summary>
	/// Must run before each showing, because it resets the stage, the spin guard, the ad-doubling
	/// flag and the pre-chosen prize.
	/// </summary>
	public void setUp () {
		currentStage = 1;

		secondPanel.Hide(true);
		thirdPanel.Hide(true);
		animationCoins.SetActive (false);
		secondBackgroundMask.SetActive (false);

		currentDay = GameManager.instance.playerGetRouletteDailyDay ();
		configMultipliers = GameManager.instance.settingGetRouletteDailyRewardMultipliers ().Split (';');
		configRewards = GameManager.instance.settingGetRouletteDailyRewardRewards ().Split (';');
		configProbabilities = GameManager.instance.settingGetRouletteDailyRewardProbabilities ().Split (';');

		isDoubledWithAds = false;
		alreadySpin = false;
		// Integer division, then stored as a float: 6 portions give 60, and 7 give 51.
		anglePerItem = 360 / portions.Length;

		int counter = 0;
		coinsBalance.text = GameManager.instance.playerGetHardCurrencyBalance().ToString ();
		// Days before currentDay are drawn completed, currentDay is drawn current, and later days
		// empty. Only the last day passes isLastOne true.
		while (counter < days.Length) {
			if (counter < currentDay) {
				days [counter].setUp ("completed", counter, int.Parse(configMultipliers [counter]), false);
			} else if (counter == currentDay) {
				if (counter == days.Length - 1) {
					days [counter].setUp ("current", counter, int.Parse(configMultipliers [counter]), true);
				} else {
					days [counter].setUp ("current", counter, int.Parse(configMultipliers [counter]), false);
				}
			} else {
				if (counter == days.Length - 1) {
					days [counter].setUp ("empty", counter, int.Parse(configMultipliers [counter]), true);
				} else {
					days [counter].setUp ("empty", counter, int.Parse(configMultipliers [counter]), false);
				}
			}
			counter++;
		}

		counter = 0;
		// Even slots get tier 1 with reward 0, the last slot gets tier 3 with reward 2 if its
		// index is odd, and the other odd slots get tier 2. With 6 slots, 0, 2 and 4 are tier 1, 1
		// and 3 are tier 2, and 5 is tier 3. With an odd count, the last slot is even, so no slot
		// is tier 3.
		while (counter < portions.Length) {
			if (counter % 2 == 0) {
				portions [counter].setUp (int.Parse(configRewards [0]), 1);
			} else if (counter == portions.Length - 1) {
				portions [counter].setUp (int.Parse(configRewards [2]), 3);
			} else {
				portions [counter].setUp (int.Parse(configRewards [1]), 2);
			}
			counter++;
		}

		int rewardDay = currentDay;
		// A gap of more than one day since the last claim breaks a streak. Claiming yesterday
		// gives exactly 1 and keeps it. The reward then uses the day-0 multiplier, and the
		// coroutine later walks currentDay down to 0.
		if ((System.DateTime.Today - GameManager.instance.playerGetRouletteDailyLastDay ()).TotalDays > 1 && currentDay > 0) {
			StartCoroutine (resetDailyPicCounter ());
			rewardDay = 0;
		}

		// Probabilities are percentages. For "60;30;10", rolls 0-59 win tier one, 60-89 tier two,
		// and 90-99 tier three. The landing slots 0/2/4, 1/3 and the last slot match the slice
		// layout above for six slices. The reward is the base reward times that day's multiplier,
		// e.g. 50 × 2 = 100.
		int roll = Random.Range (0, 100);
		if (roll < int.Parse(configProbabilities [0])) {
			itemNumber = Random.Range (0, 3) * 2;
			winner = "one";
			rewardAmount = int.Parse (configRewards [0]) * int.Parse (configMultipliers [rewardDay]);
		} else if (roll >= int.Parse(configProbabilities [0]) && roll < int.Parse(configProbabilities [0]) + int.Parse(configProbabilities [1])) {
			if (Random.Range (0, 2) == 0) {
				itemNumber = 1;
			} else {
				itemNumber = 3;
			}
			winner = "two";
			rewardAmount = int.Parse (configRewards [1]) * int.Parse (configMultipliers [rewardDay]);
		} else {
			itemNumber = portions.Length - 1;
			winner = "three";
			rewardAmount = int.Parse (configRewards [2]) * int.Parse (configMultipliers [rewardDay]);
		}
			
	}

	/// <summary>
	/// Every 0.5 s, marks the current day as rolled back and steps down, until day 0 is marked
	/// current. It changes the currentDay field itself, so the panels shown later read day 0.
	/// </summary>
	IEnumerator resetDailyPicCounter() {
		while (currentDay > 0) {
			if (currentDay == days.Length - 1) {
				days [currentDay].setUp ("rollback", currentDay, int.Parse(configMultipliers [currentDay]), true);
			} else {
				days [currentDay].setUp ("rollback", currentDay, int.Parse(configMultipliers [currentDay]), false);
			}
			currentDay--;
			yield return new WaitForSeconds (0.5f);
		}
		days [currentDay].setUp ("current", currentDay, int.Parse(configMultipliers [currentDay]), false);
	}

	/// <summary>
	/// maxAngle arrives as an absolute target. Subtracting the start angle makes the curve cover
	/// only the remaining turn, so the wheel lands on the same absolute angle wherever it began. A
	/// randomly picked AnimationCurve shapes the easing.
	/// </summary>
	IEnumerator SpinTheWheel(float time, float maxAngle)
	{
		float timer = 0.0f;
		float startAngle = rouletteMobilePart.transform.eulerAngles.z;
		maxAngle -= startAngle;
		int animationCurveNumber = Random.Range (0, animationCurves.Count);
		GameManager.instance.debugEvents ("Animation Curve No. : " + animationCurveNumber);

		while (timer < time)
		{
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
			rouletteMobilePart.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}

		// The loop can end just short of the full time, so the final angle is set exactly before
		// the result is shown.
		rouletteMobilePart.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
		onRouletteOver ();
	}

	void onTapOnTheRoulette() {
		// alreadySpin is reset only by setUp, so later taps are ignored until the popup is set up
		// again.
		if (alreadySpin) {
			return;
		}

		alreadySpin = true;
		GameManager.instance.submitGoogleAnalytics (true, "DailyRoulette", GameManager.instance.playerGetRouletteDailyDay ().ToString (), rewardAmount.ToString(), 1);
		GameManager.instance.questOnRouletteUsed ();
		randomTime = Random.Range (3, 7);
		// Whole turns plus the prize slot's offset. For example, 4 s gives 4 turns, and slot 3 at
		// 60° gives 1440 + 180 = 1620°. The spin lasts as many seconds as it has full turns, from
		// 3 to 6.
		float maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
		StartCoroutine (SpinTheWheel (randomTime, maxAngle));
	}

	void onRouletteOver() {
		showSecondPanel ();
	}

	/// <summary>
	/// The left side shows the base reward for the winning tier, and the right side shows the
	/// multiplied total. The ad claim panel appears only if a doubling video is ready now.
	/// </summary>
	void showSecondPanel() {
		secondBackgroundMask.SetActive (true);
		currentStage = 2;
		daySecondPanel.setUp ("popup", currentDay, int.Parse (configMultipliers [currentDay]), false);
		if (winner == "one") {
			leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			leftRewardSecondPanelAmount.text = "x" + configRewards[0];
		} else if (winner == "two") {
			leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			leftRewardSecondPanelAmount.text = "x" + configRewards[1];
		} else {
			leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			leftRewardSecondPanelAmount.text = "x" + configRewards[2];
		}
		if (GameManager.instance.adsIsVideoForDoubleDailyRewardReady ()) {
			noAdsClaimPanel.SetActive (false);
			adsClaimPanel.SetActive (true);
		} else {
			adsClaimPanel.SetActive (false);
			noAdsClaimPanel.SetActive (true);
		}
		rightRewardSecondPanelAmount.text = "x" + rewardAmount.ToString ();
		secondPanel.Show(false);
	}

	/// <summary>
	/// Coins are credited at once while the balance text counts up over 2 s. The stored day
	/// advances with a wrap, so with 7 multipliers day 6 goes back to 0, and today is saved as the
	/// last claim. The 2.5 s wait lets the count finish before the panels swap.
	/// </summary>
	IEnumerator runAnimationsSecondPanel() {
		int initialCoins = GameManager.instance.playerGetHardCurrencyBalance ();
		animationCoins.SetActive(true);
		coinsPanel.Play ("coins_balance-board");
		DOTween.To(x=> coinsBalance.text = ((int)x).ToString(), initialCoins, initialCoins+rewardAmount, 2f);
		GameManager.instance.playerAddHardCurrencyBalance (rewardAmount);
		GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "hardCurrency", "dailyReward", rewardAmount);
		GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "hardCurrency", "dailyReward", rewardAmount);
		// The day is saved as one past currentDay, which after a broken streak has already been
		// walked down to 0.
		GameManager.instance.playerSetRouletteDailyDay ((currentDay + 1) % configMultipliers.Length);
		GameManager.instance.playerSetRouletteDailyLastDay (System.DateTime.Today);
		yield return new WaitForSeconds (2.5f);
		secondPanel.Hide (false);
		showThirdPanel ();
	}

	void showThirdPanel() {
		currentStage = 3;
		dayThirdPanel.setUp ("popup", currentDay, int.Parse (configMultipliers [currentDay]), false);
		if (winner == "one") {
			leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			leftRewardThirdPanelAmount.text = "x" + configRewards[0];
		} else if (winner == "two") {
			leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			leftRewardThirdPanelAmount.text = "x" + configRewards[1];
		} else {
			leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			leftRewardThirdPanelAmount.text = "x" + configRewards[2];
		}
		rightRewardThirdPanelAmount.text = "x" + rewardAmount.ToString ();
		// The "doubled" badge follows the flag as it stood when the stage 2 tap was handled.
		if (isDoubledWithAds == false) {
			doubledWithAds.SetActive (false);
		} else {
			doubledWithAds.SetActive (true);
		}
		thirdPanel.Show(false);
	}

	public void doubleWithAdsFailed() {
		isDoubledWithAds = false;
	}

	// ************************** Events

	public void OnTapOnDoubleWithAdsButton() {
		// The flag is set from ad readiness before the video is presented, and only
		// doubleWithAdsFailed clears it. It counts only if it is still true when Continue is
		// tapped at stage 2.
		isDoubledWithAds = GameManager.instance.adsIsVideoForDoubleDailyRewardReady ();
		GameManager.instance.adsPresentRewardedVideoForDoubleDailyReward ();
	}

	public void OnTapOnContinueButton() {
		if (currentStage == 1) {
			onTapOnTheRoulette ();
		} else if (currentStage == 2) {
			// Stage 0 makes further taps do nothing while coins are being added.
			currentStage = 0;
			if (isDoubledWithAds == true) {
				// Doubling happens before the coroutine, so both the credited amount and the
				// displayed amount are doubled.
				rewardAmount *= 2;
			}
			StartCoroutine(runAnimationsSecondPanel ());
		} else if (currentStage == 3) {
			GameManager.instance.submitGoogleAnalytics (false, "DailyRoulette", GameManager.instance.playerGetRouletteDailyDay ().ToString (), "Collected", 1);
			GameObject uiManagerGO = GameObject.FindGameObjectWithTag ("UIManager");
			UIManager uiManager = (UIManager)uiManagerGO.GetComponent (typeof(UIManager));
			uiManager.onTapOnCloseDailyRewards ();
		}
	}

	public void onInAnimationFinished() {
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted() {
		greyBackground.SetActive (false);
	}
}
