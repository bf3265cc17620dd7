/*
 * Runs the main menu screen: the currency and letter counters, four content tabs (story packs and
 * their levels, quests, shop), the offer countdown and a queue of pop-ups. Start reads player and
 * store state from GameManager, adds pending pop-ups and tutorials to the queue, then calls
 * processQueueOfPopUps. That method shows one item per call, or rebuilds the visible tab once
 * nothing is waiting. Each pop-up's close handler calls the queue again, so items come up one
 * after another. Static GameManager, ServerFirebase and TutorialController events are attached in
 * OnEnable and drive balance updates, language refreshes, offer refreshes and the return from a
 * tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

/// <summary>
/// Buttons are instantiated from prefabs into the four grid objects. Each Populate method empties
/// its grid first, so a rebuild never stacks duplicate buttons.
/// </summary>
public class MainMenuController : MonoBehaviour {

	public TextMeshProUGUI hardCurrencyBalance;

	public TextMeshProUGUI softCurrencyBalance;

	public TextMeshProUGUI lettersBalance;

	/// <summary>
	/// Tab highlight images: the active tab is tinted GameManager.COLOR_ORANGE_LIGHT and tabs being
	/// left are reset to COLOR_WHITE.
	/// </summary>
	public Image selectionButtonStory;
	public Image selectionButtonQuest;
	public Image selectionButtonShop;

	public GameObject packButton;
	public GameObject quickPackButton;
	public GameObject levelButton;
	public GameObject backButton;
	public GameObject questButton;
	public GameObject shopButton;
	public GameObject questInfoButton;

	public GameObject questNotificationIcon;
	public TextMeshProUGUI questNotificationAmount;

	public GameObject offerPanel;
	public TextMeshProUGUI offerCountdown;
	/// <summary>
	/// The countdown runs only while this is true; setOffersActive turns it on.
	/// </summary>
	private bool offers;
	/// <summary>
	/// Seconds left until the offer expires, measured when setOffersActive was called. It is not
	/// counted down; Update subtracts the elapsed time kept in auxTimerForOffers.
	/// </summary>
	private float offersExpirityTime;
	/// <summary>
	/// Seconds added up from Time.deltaTime since the countdown was last set. It goes back to zero
	/// whenever a new expiry is set.
	/// </summary>
	private float auxTimerForOffers;

	public GameObject adsButton;

	public UIElement contentPanelPack;
	public UIElement contentPanelLevel;
	public UIElement contentPanelQuest;
	public UIElement contentPanelShop;

	public GameObject contentPanelPackGrid;
	public GameObject contentPanelLevelGrid;
	public GameObject contentPanelQuestGrid;
	public GameObject contentPanelShopGrid;

	public GameObject exitPanelPrefab;
	private GameObject exitPanel;

	public GameObject questCompletedPanelPrefab;
	private GameObject questCompletedPanel;
	/// <summary>
	/// Completed quests waiting for their pop-up. The queue shows these before any entry in
	/// queueOfPopUpsToShow.
	/// </summary>
	private List<Quest> questCompletedList;
	/// <summary>
	/// The quest whose completion pop-up was shown last, returned by getQuestShared.
	/// </summary>
	private Quest questToShare;

	public GameObject messagePanelPrefab;
	private GameObject messagePanel;

	public GameObject notificationPanelPrefab;
	private GameObject notificationPanel;
	/// <summary>
	/// Holds the notification panels built by setNotification, in the same order as their
	/// "notificationPanel" tokens in queueOfPopUpsToShow. Each token takes the front panel from
	/// this list.
	/// </summary>
	private List<GameObject> notificationPanelsToShow = new List<GameObject> ();

	public Animator hardCurrencyBalanceAnimation;
	/// <summary>
	/// Start and target values of the hard-currency count-up animation that Update runs.
	/// </summary>
	private int initialHardCurrencyBalance;
	private int finalHardCurrencyBalance;
	/// <summary>
	/// Time.time when the count-up started. Zero means no count-up is running.
	/// </summary>
	private float initialTimeOfHardCurrencyBalanceUpdate;

	public Animator softCurrencyBalanceAnim;

	/// <summary>
	/// Pop-up tokens shown first in, first out, one per processQueueOfPopUps call.
	/// </summary>
	private List<string> queueOfPopUpsToShow;
	public TutorialController tutorial;

	public GameObject helpPanelPrefab;
	private GameObject helpPanel;

	public GameObject dailyRewardPrefab;
	private GameObject dailyRewardPanel;

	public GameObject singleItemSaleIcon;

	public GameObject singleItemSalePrefab;
	private GameObject singleItemSalePanel;

	/// <summary>
	/// Seconds of extra entry-animation delay per button position. With 0.2, the button in position
	/// n waits n × 0.2 s, up to a cap of 2 s in most lists.
	/// </summary>
	private float packStartAnimationDelay = 0.2f;
	private float levelStartAnimationDelay = 0.2f;
	private float questStartAnimationDelay = 0.2f;
	private float shopStartAnimationDelay = 0.2f;

	/// <summary>
	/// The tab that was asked for last: "pack", "level", "quest" or "shop". onMainMenuFromTutorial
	/// uses it to rebuild that tab.
	/// </summary>
	private string contentPanelToShow = "pack";

	void OnEnable(){
		GameManager.languageChanged += changeLanguage;
		GameManager.hardCurrencyBalanceChanged += hardCurrencyBalanceUpdate;
		GameManager.softCurrencyBalanceChanged += softCurrencyBalanceUpdate;
		ServerFirebase.remoteConfigUpdated += remoteConfigUpdated;
		TutorialController.OnTutorialCompleted += onMainMenuFromTutorial;
	}

	/// <summary>
	/// Detaches the same handlers that OnEnable attached, so a disabled menu gets no GameManager or
	/// tutorial callbacks.
	/// </summary>
	void OnDisable () { 
		GameManager.languageChanged -= changeLanguage;
		GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
		GameManager.softCurrencyBalanceChanged -= softCurrencyBalanceUpdate;
		ServerFirebase.remoteConfigUpdated -= remoteConfigUpdated;
		TutorialController.OnTutorialCompleted -= onMainMenuFromTutorial;
	}	

	/// <summary>
	/// Repeats the same removals. Removing a delegate that is not attached does not change a C#
	/// event.
	/// </summary>
	void OnDestroy () { 
		GameManager.languageChanged -= changeLanguage;
		GameManager.hardCurrencyBalanceChanged -= hardCurrencyBalanceUpdate;
		GameManager.softCurrencyBalanceChanged -= softCurrencyBalanceUpdate;
		ServerFirebase.remoteConfigUpdated -= remoteConfigUpdated;
		TutorialController.OnTutorialCompleted -= onMainMenuFromTutorial;
	}

	/// <summary>
	/// Order counts here. The queue lists are created before anything adds to them, and the
	/// quick-play tutorial is queued before the daily reward. processQueueOfPopUps runs last, after
	/// every source has added its entries.
	/// </summary>
	void Start () {
		GameManager.instance.submitGoogleAnalyticsScreen("MainMenu");

		updateMainMenuBalances ();

		questCompletedPanel = null;
		questCompletedList = new List<Quest> ();

		queueOfPopUpsToShow = new List<string> ();

		offerPanel.SetActive (false);
		offers = false;

		contentPanelToShow = "pack";

		// Set up before any tutorial token is queued. processQueueOfPopUps checks
		// tutorial.isTutorialPlaying on every call.
		tutorial.init ();

		selectionButtonStory.color = GameManager.COLOR_ORANGE_LIGHT;

		singleItemSaleIcon.SetActive (false);

		// A running single-item offer takes precedence over general offers for the countdown, and
		// only that offer shows the sale icon.
		if (GameManager.instance.storeIsSingleItemOfferRunning ()) {
			setOffersActive (GameManager.instance.storeGetSingleItemOfferExridityDate ());
			singleItemSaleIcon.SetActive (true);
		} else if (GameManager.instance.storeIsOffersRunning ()) {
			setOffersActive (GameManager.instance.storeGetOfferExridityDate ());
		}

		questNotificationIcon.SetActive (false);
		// The new-quest badge appears only after the main-menu tutorial is done, and only when at
		// least one unlocked quest exists.
		if (GameManager.instance.playerIsTutorialMainMenuCompleted ()) {
			int numberOfNewQuests = GameManager.instance.questGetListUnlockedQuests ().Count;
			if (numberOfNewQuests > 0){
				questNotificationIcon.SetActive (true);
				questNotificationAmount.text = numberOfNewQuests.ToString ();
			}
		}

		if (!GameManager.instance.playerIsTutorialMainMenuQuickPlayCompleted()) {
			contentPanelToShow = "pack";
			queueOfPopUpsToShow.Add ("tutorialQuickPlay");
		}

		if (GameManager.instance.playerIsRouletteDailyReady ())
			queueOfPopUpsToShow.Add ("dailyRewardPanel");

		// If an ad video is ready, enableButtonForAds either shows the button or queues the ads
		// tutorial in its place.
		if (!GameManager.instance.adsIsVideoForHardCurrencyReady ()) {
			adsButton.SetActive (false);
		} else {
			enableButtonForAds ();
		}

		// The sale pop-up opens on its own only once. Showing it sets playerSetSingleItemShown,
		// which makes this check false afterwards.
		if (GameManager.instance.storeIsSingleItemOfferRunning () && !GameManager.instance.playerGetSingleItemShown() && GameManager.instance.storeIsStoreReady()) {
			onSingleItemSaleLaunch ();
		}

		// Also runs here at startup: it refreshes the offer state and can queue the message panel
		// before the queue is processed.
		remoteConfigUpdated ();
		processQueueOfPopUps ();
	}

	/// <summary>
	/// Each frame, this method updates the offer countdown and advances the hard-currency count-up.
	/// </summary>
	void Update(){
		if (offers) {
			auxTimerForOffers += Time.deltaTime;
			// Time left is truncated to whole seconds, then split into hours, minutes and seconds.
			// For example, 3725.4 s gives 1:02:05, and 125 s (under an hour) gives 02:05.
			int hours = ((int)(offersExpirityTime - auxTimerForOffers)) / 3600;
			int minutes = ((int)(offersExpirityTime - auxTimerForOffers)) % 3600 / 60;
			int seconds = ((int)(offersExpirityTime - auxTimerForOffers)) % 3600 % 60;
			if (hours == 0) {
				offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
			} else {
				offerCountdown.text = hours.ToString () + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
			}

			// When the offer expires, the store is reset and checked again. Another running offer
			// restarts the countdown; if none is running, the panel is hidden and the countdown
			// stops.
			if (offersExpirityTime - auxTimerForOffers < 0) {

				GameManager.instance.storeResetStore ();

				singleItemSaleIcon.SetActive (false);

				if (GameManager.instance.storeIsSingleItemOfferRunning ()) {
					setOffersActive (GameManager.instance.storeGetSingleItemOfferExridityDate ());
					singleItemSaleIcon.SetActive (true);
				} else if (GameManager.instance.storeIsOffersRunning ()) {
					setOffersActive (GameManager.instance.storeGetOfferExridityDate ());
				} else {
					offers = false;
					offerPanel.SetActive (false);
				}

				// Draws the new countdown in this same frame, starting from the full remaining
				// time, so no negative value is shown.
				if (offers) {
					auxTimerForOffers = 0;
					hours = ((int)(offersExpirityTime - auxTimerForOffers)) / 3600;
					minutes = ((int)(offersExpirityTime - auxTimerForOffers)) % 3600 / 60;
					seconds = ((int)(offersExpirityTime - auxTimerForOffers)) % 3600 % 60;
					if (hours == 0) {
						offerCountdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
					} else {
						offerCountdown.text = hours.ToString () + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
					}
				}
			}
		}

		// Counts the label up over 3 s. Mathf.Lerp clamps its t value to 1, so the label reaches
		// the final value. For example, going from 100 to 160, after 1.5 s t is 0.5 and the label
		// shows 130.
		if (initialTimeOfHardCurrencyBalanceUpdate > 0) {
			int auxValue = (int)Mathf.Lerp (1f * initialHardCurrencyBalance, 1f * finalHardCurrencyBalance, (Time.time-initialTimeOfHardCurrencyBalanceUpdate) / 3f);
			hardCurrencyBalance.text = auxValue.ToString();

			// Reaching the target sets the start time back to zero, which ends the count-up.
			if (auxValue >= finalHardCurrencyBalance) {
				hardCurrencyBalance.text = finalHardCurrencyBalance.ToString ();
				initialTimeOfHardCurrencyBalanceUpdate = 0;
			}
		}
	}

	/// <summary>
	/// Does nothing while a tutorial plays. After a played board, this opens the level list of the
	/// current level's pack; otherwise it shows the pack list.
	/// </summary>
	private void PopulateScrollList () {
		if (!tutorial.isTutorialPlaying()) {
			if (!GameManager.instance.levelGetPlayedBoard ()) {
				contentPanelLevel.Hide (false);
				contentPanelQuest.Hide (false);
				contentPanelShop.Hide (false);
				PopulatePackList ();
			} else {
				contentPanelPack.Hide (false);
				contentPanelQuest.Hide (false);
				contentPanelShop.Hide (false);
				// Pack id is the level id divided by 1000 in integer division. For example, level
				// 3012 opens pack 3.
				clickOnPackButton (GameManager.instance.levelGetCurrentLevelID () / 1000);
			}
		}

	}

	private void PopulatePackList () {
		EmptyContentPanelPack ();

		//HasKey needs to be called before access the PlayerPref info
		if (ZPlayerPrefs.HasKey ("board_current_levelInformation")) {
			// A quick-play button comes first in the grid. It points at the level id stored under
			// this key, or, when that key is missing and boards have been played, at the highest
			// available level.
			GameObject quickButton = Instantiate (quickPackButton);
			PackButton quickPackButtonLogic = quickButton.GetComponentInChildren<PackButton> ();
			quickPackButtonLogic.setUp (int.Parse(ZPlayerPrefs.GetString ("board_current_levelInformation")), 0, true);
			quickButton.transform.SetParent (contentPanelPackGrid.GetComponent<Transform>(), false);
		} else if (GameManager.instance.playerGetNumberOfBoardsPlayed() > 0){
			int maximumIdAvailable = GameManager.instance.levelGetMaximumAvailableLevel ();
			// -1 means no available level, so no quick-play button is added.
			if (maximumIdAvailable != -1) {
				GameObject quickButton = Instantiate (quickPackButton);
				PackButton quickPackButtonLogic = quickButton.GetComponentInChildren<PackButton> ();
				quickPackButtonLogic.setUp (maximumIdAvailable, 0, true);
				quickButton.transform.SetParent (contentPanelPackGrid.GetComponent<Transform>(), false);
			}
		}

		List<Pack> packs = GameManager.instance.packGetPacks ();
		// Buttons follow each pack's position value, not the order the list came in.
		packs.Sort (delegate(Pack x, Pack y) {
			return x.getPosition ().CompareTo (y.getPosition ());
		});

		for (int cont = 0; cont < packs.Count; cont++) {
			GameObject auxButton = Instantiate (packButton);
			PackButton auxPackButton = auxButton.GetComponentInChildren<PackButton>();
			// Entry delays are staggered as 0.2, 0.4, … up to 2.0 s at the tenth pack. Every later
			// pack also uses 2.0 s, so long lists stop adding delay.
			if (cont < 10) {
				auxPackButton.setUp(packs [cont].getPackID(), (cont + 1) * packStartAnimationDelay, false);
			} else {
				auxPackButton.setUp(packs [cont].getPackID(), (10) * packStartAnimationDelay, false);
			}
			auxButton.transform.SetParent (contentPanelPackGrid.GetComponent<Transform>(), false);
		}

		contentPanelPack.Show (false);
	}

	private void EmptyContentPanelPack () {
		foreach (Transform child in contentPanelPackGrid.transform) {
			Destroy (child.gameObject);
		}
	}

	/// <summary>
	/// Builds the level grid: a back button that holds packID, then the pack's levels sorted by
	/// position.
	/// </summary>
	private void PopulateLevelList (int packID){
		EmptyContentPanelLevel ();

		//Back button
		GameObject auxButton0 = Instantiate(backButton);
		LevelButton auxLevelButton0 = auxButton0.GetComponentInChildren<LevelButton> ();
		auxLevelButton0.setUp(null, 0, false, packID);
		auxButton0.transform.SetParent(contentPanelLevelGrid.GetComponent<Transform> (), false);

		List<Level> listOfLevels = GameManager.instance.packGetLevelsOfPack (packID);
		listOfLevels.Sort(delegate(Level x, Level y) {
			return x.getPosition ().CompareTo (y.getPosition ());
		});

		// flagNextLevel becomes true at the first level that is not completed and stays true after
		// that. That level passes false as setUp's third argument, and every level after it passes
		// true. For example, completed, completed, open, completed gives false, false, false,
		// true.
		bool flagNextLevel = false;
		bool flagFirstBlock = false;
		int cont = 1;
		foreach (Level auxLevel in listOfLevels) {
			if (!flagNextLevel && !GameManager.instance.progressionIsLevelCompleted (auxLevel.getLevelID ())){
				flagNextLevel = true;
			}

			GameObject auxButton = Instantiate (levelButton);
			LevelButton auxLevelButton = auxButton.GetComponentInChildren<LevelButton> ();
			if (flagNextLevel) {
				if (!flagFirstBlock) {
					auxLevelButton.setUp(auxLevel, (cont) * levelStartAnimationDelay, false, 0);
					flagFirstBlock = true;
				} else {
					auxLevelButton.setUp(auxLevel, (cont) * levelStartAnimationDelay, true, 0);
				}
			} else { 
				auxLevelButton.setUp(auxLevel, (cont) * levelStartAnimationDelay, false, 0);
			}

			// Stops at 10, so the delay never goes above 10 × 0.2 = 2 s.
			if (cont < 10)
				cont++;
			auxButton.transform.SetParent (contentPanelLevelGrid.GetComponent<Transform> (), false);
		}

		contentPanelLevel.Show (false);
	}

	private void EmptyContentPanelLevel () {
		foreach (Transform child in contentPanelLevelGrid.transform) {
			Destroy (child.gameObject);
		}
	}

	/// <summary>
	/// Puts the info button first, then unlocked quests, then completed quests. Completed quests
	/// pass true as the third argument.
	/// </summary>
	private void PopulateQuestList () {
		EmptyContentPanelQuest ();

		GameObject auxButton0 = Instantiate(questInfoButton);
		QuestButton auxQuestButton0 = auxButton0.GetComponentInChildren<QuestButton> ();
		auxQuestButton0.setUp(null, 0, false);
		auxButton0.transform.SetParent(contentPanelQuestGrid.GetComponent<Transform> (), false);

		List<Quest> auxListUnlockedQuestsList = GameManager.instance.questGetListUnlockedQuests ();
		int cont = 1;
		foreach (Quest auxQuest in auxListUnlockedQuestsList) {
			GameObject auxButton = Instantiate(questButton);
			QuestButton auxQuestButton = auxButton.GetComponentInChildren<QuestButton> ();
			auxQuestButton.setUp (auxQuest, (cont) * questStartAnimationDelay, false);
			auxButton.transform.SetParent (contentPanelQuestGrid.GetComponent<Transform> (), false);

			// Only unlocked quests advance the delay, up to 10. Every completed quest uses the
			// delay where the unlocked ones stopped.
			if (cont < 10)
				cont++;
		}

		List<Quest> auxListCompletedQuestsList = GameManager.instance.questGetListCompletedQuests ();
		foreach (Quest auxQuest in auxListCompletedQuestsList) {
			GameObject auxButton = Instantiate(questButton);
			QuestButton auxQuestButton = auxButton.GetComponentInChildren<QuestButton> ();
			auxQuestButton.setUp (auxQuest, (cont) * questStartAnimationDelay, true);
			auxButton.transform.SetParent (contentPanelQuestGrid.GetComponent<Transform> (), false);
		}

		contentPanelQuest.Show (false);
	}

	private void EmptyContentPanelQuest () {
		foreach (Transform child in contentPanelQuestGrid.transform) {
			Destroy(child.gameObject);
		}
	}
	private void PopulateShopList () {
		EmptyContentPanelShop ();

		List<StoreItem> items = GameManager.instance.storeGetActiveStoreItemsList ();

		// Delays here start at 0 and have no cap. The tenth shop button waits 1.8 s, and each
		// button after it waits 0.2 s more than the one before.
		int cont = 0;

		// The single-item offer, when running and found, always takes the first slot and passes
		// true to setUp.
		if (GameManager.instance.storeIsSingleItemOfferRunning ()) {
			StoreItem auxStoreItem = GameManager.instance.storeGetSingleItemStoreItem ();
			if (auxStoreItem != null) {
				GameObject auxButton = Instantiate(shopButton);
				StoreItemButton auxStoreItemButton = auxButton.GetComponentInChildren<StoreItemButton> ();
				auxStoreItemButton.setUp (auxStoreItem, (cont) * shopStartAnimationDelay, true);
				auxButton.transform.SetParent (contentPanelShopGrid.GetComponent<Transform> (), false);

				cont++;
			}
		}

		foreach (StoreItem auxStoreItem in items) {
			// Ad items are left out, and use no delay slot, when static ads are disabled for the
			// player.
			if (auxStoreItem.isAds () && !GameManager.instance.playerIsStaticAdsEnabled())
				continue;

			GameObject auxButton = Instantiate(shopButton);
			StoreItemButton auxStoreItemButton = auxButton.GetComponentInChildren<StoreItemButton> ();
			auxStoreItemButton.setUp (auxStoreItem, (cont) * shopStartAnimationDelay, false);
			auxButton.transform.SetParent (contentPanelShopGrid.GetComponent<Transform> (), false);

			cont++;
		}

		contentPanelShop.Show (false);
	}

	private void EmptyContentPanelShop () {
		foreach (Transform child in contentPanelShopGrid.transform) {
			Destroy(child.gameObject);
		}
	}

	public void updateShopList () {
		EmptyContentPanelShop ();
		PopulateShopList ();
	}

	/// <summary>
	/// Records "level" as the current tab, so a return from a tutorial reopens the level list.
	/// </summary>
	public void clickOnPackButton (int packId) {
		contentPanelToShow = "level";

		contentPanelPack.Hide (false);
		PopulateLevelList (packId);
	}

	/// <summary>
	/// Rebuilds the pack list so the purchase shows up in its buttons, then reports the pack-open
	/// achievement.
	/// </summary>
	public void clickOnPackButtonAndPurchase (int packId) {
		EmptyContentPanelPack ();
		PopulatePackList ();

		GameManager.instance.achievementsOnPackOpen (true);
	}

	public void clickOnBackLevelButton () {
		contentPanelToShow = "pack";

		contentPanelLevel.Hide (false);
		PopulatePackList ();
	}

	/// <summary>
	/// Clears the level grid, hides it and switches to the shop tab.
	/// </summary>
	public void notEnoughCoins () {
		EmptyContentPanelLevel ();
		contentPanelLevel.Hide (false);

		clickOnShop ();
	}

	/// <summary>
	/// Records "pack" as the current tab even when it is already visible. It returns early in that
	/// case, so the list is not rebuilt.
	/// </summary>
	public void clickOnStory () {
		contentPanelToShow = "pack";

		if (contentPanelPack.isVisible){
			return;
		}
		// Only tabs that are visible get reset to white. Then all four panels are hidden before
		// the pack list is built again.
		selectionButtonStory.color = GameManager.COLOR_ORANGE_LIGHT;
		if (contentPanelQuest.isVisible){
			selectionButtonQuest.color = GameManager.COLOR_WHITE;
		}
		if (contentPanelShop.isVisible){
			selectionButtonShop.color = GameManager.COLOR_WHITE;
		}
		contentPanelPack.Hide (false);
		contentPanelLevel.Hide (false);
		contentPanelQuest.Hide (false);
		contentPanelShop.Hide (false);

		PopulatePackList ();
	}

	public void clickOnQuest () {
		contentPanelToShow = "quest";

		if (contentPanelQuest.isVisible){
			return;
		}
		selectionButtonQuest.color = GameManager.COLOR_ORANGE_LIGHT;
		if (contentPanelPack.isVisible || contentPanelLevel.isVisible){
			selectionButtonStory.color = GameManager.COLOR_WHITE;
		}
		if (contentPanelShop.isVisible){
			selectionButtonShop.color = GameManager.COLOR_WHITE;
		}
		contentPanelPack.Hide (false);
		contentPanelLevel.Hide (false);
		contentPanelQuest.Hide (false);
		contentPanelShop.Hide (false);

		// Until the quests tutorial is done, the tutorial is queued in place of the quest list.
		if (!GameManager.instance.playerIsTutorialMainMenuQuestsCompleted()) {
			queueOfPopUpsToShow.Add ("tutorialQuests");
			processQueueOfPopUps ();
		} else {
			PopulateQuestList ();
		}
	}

	public void clickOnShop () {
		contentPanelToShow = "shop";

		if (contentPanelShop.isVisible){
			return;
		}
		selectionButtonShop.color = GameManager.COLOR_ORANGE_LIGHT;
		if (contentPanelQuest.isVisible){
			selectionButtonQuest.color = GameManager.COLOR_WHITE;
		}
		if (contentPanelPack.isVisible || contentPanelLevel.isVisible){
			selectionButtonStory.color = GameManager.COLOR_WHITE;
		}
		contentPanelPack.Hide (false);
		contentPanelLevel.Hide (false);
		contentPanelQuest.Hide (false);
		contentPanelShop.Hide (false);

		PopulateShopList ();
	}

	public void playSoftCurrencyBalanceAnimation () {
	}

	/// <summary>
	/// Destroys the pack grid's buttons. The Quest and Shop handlers below do the same for their
	/// own grids.
	/// </summary>
	public void onPackOutAnimationFinished () {
		EmptyContentPanelPack ();
	}

	public void onLevelOutAnimationFinished () {
		EmptyContentPanelLevel ();
	}

	public void onQuestOutAnimationFinished () {
		EmptyContentPanelQuest ();
	}

	public void onShopOutAnimationFinished () {
		EmptyContentPanelShop ();
	}

	/// <summary>
	/// Turns the counter labels back on if they are inactive, then writes all three balances
	/// directly, with no animation.
	/// </summary>
	public void updateMainMenuBalances () {

		if (!lettersBalance.IsActive()) {
			lettersBalance.transform.gameObject.SetActive (true);
		}

		if (!softCurrencyBalance.IsActive()) {
			softCurrencyBalance.transform.gameObject.SetActive (true);
		}

		hardCurrencyBalance.text = GameManager.instance.playerGetHardCurrencyBalance ().ToString();
		softCurrencyBalance.text = GameManager.instance.playerGetSoftCurrencyBalance ().ToString();
		lettersBalance.text = GameManager.instance.progressionGetNumberOfShapes ().ToString ();
	}

	/// <summary>
	/// The start value is read from the label text, so a count-up already running starts again from
	/// the value on screen. Only increases are animated; a decrease or no change is written at
	/// once.
	/// </summary>
	private void hardCurrencyBalanceUpdate () {
		initialHardCurrencyBalance = int.Parse (hardCurrencyBalance.text);
		finalHardCurrencyBalance = GameManager.instance.playerGetHardCurrencyBalance ();

		if (finalHardCurrencyBalance > initialHardCurrencyBalance) {
			initialTimeOfHardCurrencyBalanceUpdate = Time.time;
			hardCurrencyBalanceAnimation.Play("coins_balance-main_menu");
		} else {
			hardCurrencyBalance.text = finalHardCurrencyBalance.ToString();
		}
	}

	private void softCurrencyBalanceUpdate () {
		softCurrencyBalance.text = GameManager.instance.playerGetSoftCurrencyBalance ().ToString();
	}

	/// <summary>
	/// The ads tutorial is queued only after the quick-play tutorial is done. processQueueOfPopUps
	/// hides the ads button when any tutorial starts.
	/// </summary>
	public void enableButtonForAds () {
		if (!GameManager.instance.playerIsTutorialMainMenuAdsCompleted () && GameManager.instance.playerIsTutorialMainMenuQuickPlayCompleted()) {
			queueOfPopUpsToShow.Add ("tutorialAds");
			processQueueOfPopUps ();
		} else if (GameManager.instance.adsIsVideoForHardCurrencyReady ()) {
			adsButton.SetActive (true);
		}
	}

	/// <summary>
	/// Shows the ad button only while an ad video for hard currency is ready.
	/// </summary>
	public void checkButtonForAds () {
		if (GameManager.instance.adsIsVideoForHardCurrencyReady ()) {
			adsButton.SetActive (true);
		} else {
			adsButton.SetActive (false);
		}
	}

	public void disableButtonForAds () {
		adsButton.SetActive (false);
	}

	/// <summary>
	/// An expiry already in the past returns at once and leaves the countdown state as it was. This
	/// always writes the hours field, even when it is 0; Update drops the hours from the next
	/// frame.
	/// </summary>
	public void setOffersActive (DateTime expirityDate) {
		if (expirityDate < DateTime.UtcNow)
			return;

		offerPanel.SetActive (true);

		offersExpirityTime = (float)(expirityDate - DateTime.UtcNow).TotalSeconds;
		auxTimerForOffers = 0;
		int hours = (((int)offersExpirityTime) / 3600);
		int minutes = ((int)offersExpirityTime) % 3600 / 60;
		int seconds = ((int)offersExpirityTime) % 3600 % 60;
		offerCountdown.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
		offers = true;
	}

	/// <summary>
	/// Shows the offer panel with its countdown label hidden.
	/// </summary>
	public void setOffersActiveFromNotification () {
		offerPanel.SetActive (true);
		offerCountdown.gameObject.SetActive (false);
	}

	/// <summary>
	/// The offer payload is shown and cleared only while the tutorial object is inactive; otherwise
	/// it stays stored.
	/// </summary>
	public void onNotificationReceived () {

		if (GameManager.instance.notificationsIsOfferPayloadWithInfo () && !tutorial.transform.gameObject.activeSelf) {
			setNotification (GameManager.instance.notificationsGetOfferPayload ());
			GameManager.instance.notificationsClearOfferPayload ();
		}
	}

	/// <summary>
	/// A payload with more than one entry is skipped, which leaves messagePanel null. With exactly
	/// one entry, that value is passed to the panel; an empty payload creates the panel without
	/// calling setUp.
	/// </summary>
	public void setMessagePanel () {
		Dictionary<string, string> payload = GameManager.instance.messageGetMessagePayload ();

		if (payload.Count > 1)
			return;

		messagePanel = Instantiate (messagePanelPrefab);
		messagePanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);

		foreach (string key in payload.Keys) {
			messagePanel.GetComponent<MainMenuMessagePanel>().setUp(payload[key]);
		}
	}

	/// <summary>
	/// Every known key builds a panel under the Canvas right away. The panel is added to
	/// notificationPanelsToShow, and a matching token is added to the queue. Keys not listed in the
	/// switch are ignored.
	/// </summary>
	public void setNotification (Dictionary<string, string> payload) {
		GameObject notificationPanelOnScreen = notificationPanel;

		foreach (string key in payload.Keys) {

			switch (key) {
			case "softCurrency":
				notificationPanel = Instantiate (notificationPanelPrefab);
				notificationPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload [key]);
				queueOfPopUpsToShow.Add ("notificationPanel");
				notificationPanelsToShow.Add (notificationPanel);
				break;
			case "hardCurrency":
				notificationPanel = Instantiate (notificationPanelPrefab);
				notificationPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload [key]);
				queueOfPopUpsToShow.Add ("notificationPanel");
				notificationPanelsToShow.Add (notificationPanel);
				break;
			case "offer":
				notificationPanel = Instantiate (notificationPanelPrefab);
				notificationPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload [key]);
				queueOfPopUpsToShow.Add ("notificationPanel");
				notificationPanelsToShow.Add (notificationPanel);

				// The sale icon stays on only while a single-item offer runs. Otherwise the
				// general offer's countdown starts.
				singleItemSaleIcon.SetActive (true);

				if (!GameManager.instance.storeIsSingleItemOfferRunning ()) {
					singleItemSaleIcon.SetActive (false);
					setOffersActive (GameManager.instance.storeGetOfferExridityDate ());
				}

				break;
			case "offerPowerUp":
				notificationPanel = Instantiate (notificationPanelPrefab);
				notificationPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				notificationPanel.GetComponent<MainMenuNotificationPanel>().setUp(key, payload [key]);
				queueOfPopUpsToShow.Add ("notificationPanel");
				notificationPanelsToShow.Add (notificationPanel);
				break;
			}
		}

		// the new panels wait in the queue; the one on screen stays the current one
		notificationPanel = notificationPanelOnScreen;
		processQueueOfPopUps ();
	}

	/// <summary>
	/// Destroys the current notification, clears the offer payload and moves the queue on.
	/// </summary>
	public void notificationPanelClose () {
		Destroy (notificationPanel);
		notificationPanel = null;
		GameManager.instance.notificationsClearOfferPayload ();
		processQueueOfPopUps ();
	}

	/// <summary>
	/// Also used when setMessagePanel skipped the payload. Clearing the payload here stops the same
	/// message from being queued again.
	/// </summary>
	public void messagePanelClose () {
		Destroy (messagePanel);
		messagePanel = null;
		GameManager.instance.messageClearMessagePayload ();
		processQueueOfPopUps ();
	}

	/// <summary>
	/// Runs at Start and on each remote-config update. It recomputes the sale icon and the
	/// countdown the same way Start does.
	/// </summary>
	public void remoteConfigUpdated () {

		singleItemSaleIcon.SetActive (false);
		if (GameManager.instance.storeIsSingleItemOfferRunning ()) {
			singleItemSaleIcon.SetActive (true);
			setOffersActive (GameManager.instance.storeGetSingleItemOfferExridityDate ());
		} else if (GameManager.instance.storeIsOffersRunning ()) {
			setOffersActive (GameManager.instance.storeGetOfferExridityDate ());
		}

		// The message is queued for players who are not new, and only while the tutorial object is
		// inactive.
		if (GameManager.instance.messageIsMessagePayloadWithInfo () && !GameManager.instance.playerIsNewPlayer()) {
			if (tutorial.gameObject == null || !tutorial.transform.gameObject.activeSelf) {
				queueOfPopUpsToShow.Add ("messagePanel");
				processQueueOfPopUps ();
			}
		}
	}

	public void onDailyRewardClosed () {
		Destroy (dailyRewardPanel);
		dailyRewardPanel = null;

		processQueueOfPopUps ();
	}

	public void onSingleItemSaleLaunch () {
		GameManager.instance.submitGoogleAnalytics (false, "SingleItemSale", "Open", "MainMenu", 1);

		queueOfPopUpsToShow.Add ("singleItemSale");
		processQueueOfPopUps ();
	}

	/// <summary>
	/// Destroys the sale panel. That panel does not hold the queue, so the next item can appear
	/// right away.
	/// </summary>
	public void onSingleItemSaleClose () {
		Destroy (singleItemSalePanel);

		processQueueOfPopUps ();
	}

	/// <summary>
	/// Order of priority: nothing while a tutorial plays, then the oldest completed quest, then the
	/// oldest queued token. When both are empty, the visible tab is rebuilt.
	/// </summary>
	public void processQueueOfPopUps () {
		if (tutorial.isTutorialPlaying ())
			return;

		// Any quest pop-up already on screen is hidden on every call, including calls that go on
		// to show something else.
		if (questCompletedPanel != null) {
			questCompletedPanel.GetComponent<UIElement> ().Hide (false);
		}

		if (questCompletedList.Count > 0) {
			questToShare = questCompletedList [0];
			questCompletedList.RemoveAt (0);

			if (questCompletedPanel != null) {
				Destroy (questCompletedPanel);
			}
			questCompletedPanel = Instantiate (questCompletedPanelPrefab);
			questCompletedPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
			questCompletedPanel.GetComponent<QuestCompletedPopUp>().setUp (questToShare);

			// Hide(true) then Show(false) sets the panel's hidden state before the show call runs.
			// The other pop-ups below use the same pair.
			questCompletedPanel.GetComponent<UIElement>().Hide(true);
			if(GameManager.instance.settingGetSound())
				SoundManager.SM.playAchievementSound();
			questCompletedPanel.GetComponent<UIElement> ().Show (false);
		} else if (queueOfPopUpsToShow.Count > 0) {
			// A token waits while a notification, message or daily-reward panel is open. Their
			// close handlers call this method again.
			if (notificationPanel != null || messagePanel != null || dailyRewardPanel != null)
				return;
			string auxPopUp = queueOfPopUpsToShow [0];
			queueOfPopUpsToShow.RemoveAt (0);
			switch (auxPopUp) {
			case "notificationPanel":
				notificationPanel = notificationPanelsToShow [0];
				notificationPanelsToShow.RemoveAt (0);
				notificationPanel.GetComponent<UIElement>().Hide (true);
				notificationPanel.GetComponent<UIElement>().Show(false);
				break;
			case "messagePanel":
				setMessagePanel ();
				// A null panel means setMessagePanel skipped the payload. messagePanelClose clears
				// it and moves straight on to the next item.
				if (messagePanel == null) {
					messagePanelClose ();
					break;
				}
				messagePanel.GetComponent<UIElement>().Hide (true);
				messagePanel.GetComponent<UIElement>().Show(false);
				break;
			case "dailyRewardPanel":
				dailyRewardPanel = Instantiate (dailyRewardPrefab);
				dailyRewardPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				dailyRewardPanel.GetComponent<SharedDailyRoulette>().setUp();

				dailyRewardPanel.GetComponent<UIElement>().Hide(true);
				dailyRewardPanel.GetComponent<UIElement>().Show(false);
			break;
			case "tutorialQuests":
				if (tutorial != null) {
					// Each tutorial hides the ads button and turns on the tutorial object before
					// it starts.
					adsButton.SetActive (false);
					tutorial.transform.gameObject.SetActive (true);
					tutorial.playMainMenuQuestsTutorial ();
				}
				break;
			case "tutorialQuickPlay":
				if (tutorial != null) {
					adsButton.SetActive (false);
					tutorial.transform.gameObject.SetActive (true);
					tutorial.playMainMenuQuickPlayTutorial ();
				}
				break;
			case "tutorialAds":
				if (tutorial != null) {
					adsButton.SetActive (false);
					tutorial.transform.gameObject.SetActive (true);
					tutorial.playMainMenuAdsTutorial ();
				}
				break;
			case "singleItemSale":
				singleItemSalePanel = Instantiate (singleItemSalePrefab);
				singleItemSalePanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
				singleItemSalePanel.GetComponent<SharedSpecialSalePanel>().setUp ();

				singleItemSalePanel.GetComponent<UIElement>().Hide(true);
				singleItemSalePanel.GetComponent<UIElement>().Show(false);

				GameManager.instance.playerSetSingleItemShown (true);
				break;
			}
		} else {
			PopulateScrollList ();
		}
	}

	/// <summary>
	/// Called when a tutorial ends. With nothing queued, it shows the ads button if a video is
	/// ready and rebuilds the tab recorded in contentPanelToShow.
	/// </summary>
	public void onMainMenuFromTutorial () {
		//check to see if there are things in the queueOfPopUps to show. In case there aren't things to show, show the ads button
		if (queueOfPopUpsToShow.Count > 0 || questCompletedList.Count > 0) {
			processQueueOfPopUps ();
		} else {
			if (GameManager.instance.adsIsVideoForHardCurrencyReady () && queueOfPopUpsToShow.Count == 0) {
				enableButtonForAds ();
			}

			//check if it's needed to recreate the buttons lists

			if (contentPanelToShow == "quest") {
				contentPanelPack.Hide (false);
				contentPanelLevel.Hide (false);
				contentPanelShop.Hide (false);
				PopulateQuestList ();
			} else if (contentPanelToShow == "pack" || contentPanelToShow == "shop") {
				EmptyContentPanelPack ();
				contentPanelLevel.Hide (false);
				contentPanelQuest.Hide (false);
				contentPanelShop.Hide (false);
				PopulatePackList ();
			} else {
				contentPanelPack.Hide (false);
				EmptyContentPanelLevel ();
				contentPanelQuest.Hide (false);
				contentPanelShop.Hide (false);
				clickOnPackButton (GameManager.instance.levelGetCurrentLevelID () / 1000);
			}
		}
	}

	/// <summary>
	/// The quest pop-up is shown at once if no tutorial is playing. Otherwise it waits in the list.
	/// </summary>
	public void addQuestCompleted (Quest questParam) {
		questCompletedList.Add (questParam);

		processQueueOfPopUps ();
	}

	/// <summary>
	/// Recounts unlocked quests for the badge, and hides the badge at zero.
	/// </summary>
	public void questOnRewardClaimed () {
		int auxNumberOfNewQuests = GameManager.instance.questGetListUnlockedQuests ().Count;
		if (auxNumberOfNewQuests > 0){
			questNotificationIcon.SetActive (true);
			questNotificationAmount.text = auxNumberOfNewQuests.ToString ();
		} else {
			questNotificationIcon.SetActive (false);
		}
	}

	public Quest getQuestShared () {
		return questToShare;
	}

	/// <summary>
	/// Only one exit panel exists at a time; asking again while it is open does nothing.
	/// </summary>
	public void exitPopUpLaunch () {
		if (exitPanel != null) {
			return;
		}

		exitPanel = Instantiate (exitPanelPrefab);
		exitPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		exitPanel.GetComponent<UIElement>().Hide(true);
		exitPanel.GetComponent<UIElement>().Show(false);
	}

	public void exitPopUpClose () {
		Destroy (exitPanel);
		exitPanel = null;
	}

	/// <summary>
	/// Updates the letter count, then rebuilds whichever grid is visible so its buttons pick up the
	/// new language. An open level list goes back to the pack list.
	/// </summary>
	public void changeLanguage () {
		lettersBalance.text = GameManager.instance.progressionGetNumberOfShapes ().ToString ();
		if (contentPanelPack.isVisible) {
			EmptyContentPanelPack ();
			PopulatePackList ();
		} else if (contentPanelLevel.isVisible) {
			EmptyContentPanelLevel ();
			clickOnStory ();
		} else if (contentPanelQuest.isVisible) {
			EmptyContentPanelQuest ();
			PopulateQuestList ();
		} else if (contentPanelShop.isVisible) {
			EmptyContentPanelShop ();
			PopulateShopList ();
		}
	}

	/// <summary>
	/// Opens the help pop-up on the "quest" topic and passes this controller to it. The two methods
	/// below do the same for "shape" and "softCurrency".
	/// </summary>
	public void onHelpOpenQuest () {
		helpPanel = Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		helpPanel.GetComponent<HelpViewPopUp>().setUp ("quest", this);

		helpPanel.GetComponent<UIElement>().Hide(true);
		helpPanel.GetComponent<UIElement>().Show(false);
	}

	public void onHelpOpenShape () {
		helpPanel = Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		helpPanel.GetComponent<HelpViewPopUp>().setUp ("shape", this);

		helpPanel.GetComponent<UIElement>().Hide(true);
		helpPanel.GetComponent<UIElement>().Show(false);
	}

	public void onHelpOpenSoftCurrency () {
		helpPanel = Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		helpPanel.GetComponent<HelpViewPopUp>().setUp ("softCurrency", this);

		helpPanel.GetComponent<UIElement>().Hide(true);
		helpPanel.GetComponent<UIElement>().Show(false);
	}

	/// <summary>
	/// Destroys the help panel, then finds the object tagged "UIManager" and calls
	/// setScreenFromHelp. The other three close handlers do the same.
	/// </summary>
	public void onHelpClosedQuest () {
		Destroy (helpPanel);
		helpPanel = null;

		GameObject go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManager = (UIManager)go.GetComponent (typeof(UIManager));
		uiManager.setScreenFromHelp ();
	}

	public void onHelpClosedShape () {
		Destroy (helpPanel);
		helpPanel = null;

		GameObject go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManager = (UIManager)go.GetComponent (typeof(UIManager));
		uiManager.setScreenFromHelp ();
	}

	public void onHelpClosedSoftCurrency () {
		Destroy (helpPanel);
		helpPanel = null;

		GameObject go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManager = (UIManager)go.GetComponent (typeof(UIManager));
		uiManager.setScreenFromHelp ();
	}

	public void onHelpClosedFromBack() {
		Destroy (helpPanel);
		helpPanel = null;

		GameObject go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiManager = (UIManager)go.GetComponent (typeof(UIManager));
		uiManager.setScreenFromHelp ();
	}
}
