/*
 * Builds a help pop-up for an action name by keeping one of three pre-laid-out panels (two, three
 * or four slots), destroying the other two and putting a prefab card into each slot of the kept
 * panel. Each card's HelpViewComponent gets an icon from Resources, a localized text whose
 * placeholders are filled from the current level or from settings, and a delay, so the cards
 * appear one after another. The setUp overload that is called stores its caller and the action.
 * onOutAnimationFinished later reads both to tell that caller which help was closed, while the
 * animation callbacks switch the grey background.
 */
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HelpViewPopUp : MonoBehaviour
{    

	/// <summary>
	/// Step between card appearances: a card with slot number n waits 0.3 × (n − 1) seconds, so
	/// slot 1 shows at once and slot 3 after 0.6 s.
	/// </summary>
	private float delayForComponents= 0.3f;
	
	/// <summary>
	/// Kept off while the pop-up is built and while it animates out; only onInAnimationFinished
	/// switches it on.
	/// </summary>
	public GameObject greyBackground;
	public GameObject helpComponentPrefab;
	/// <summary>
	/// Each matched action destroys two of these three panels, so only the kept panel's children
	/// are filled as slots.
	/// </summary>
	public GameObject twoComponentsPanel;
	public GameObject threeComponentsPanel;
	public GameObject fourComponentsPanel;
	/// <summary>
	/// Action name saved by setUp; onOutAnimationFinished switches on it to pick the callback.
	/// </summary>
	private string actionForward;
	/// <summary>
	/// Set only by the board overload of setUp, and mainMenu only by the main-menu overload, so
	/// whichever overload was not called leaves its field null.
	/// </summary>
	private BoardController boardController;
	private MainMenuController mainMenu;

	/// <summary>
	/// Board-side set-up: logs the visit and runs the quest hook, then fills cards for
	/// softCurrency, shape, levelType, variants, powerUps or hiddenObject. Any other action creates
	/// no cards and destroys no panel.
	/// </summary>
	public void setUp(string action, BoardController boardParam){
		greyBackground.SetActive(false);
		// The level ID is padded to five digits for the analytics label, e.g. 42 becomes "00042".
		GameManager.instance.submitGoogleAnalytics(false,"Help",action,GameManager.instance.levelGetCurrentLevelID().ToString("00000"),1);
		GameManager.instance.questOnVisitHelp();
		actionForward = action;
		boardController= boardParam;
		switch (action) {
		case "softCurrency":
			Destroy(fourComponentsPanel);
			Destroy(twoComponentsPanel);
			// k counts down while the children are visited in sibling order. The first child gets
			// text 3 and a 0.6 s delay; the last child gets text 1 and appears first.
			int k =3;
			foreach (Transform child in threeComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				// Passing false keeps the prefab's local position, rotation and scale relative to
				// the slot instead of its world placement.
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				// Ratio of slot size to card size, e.g. a 300×200 slot and a 600×400 card give 0.5
				// on both axes. The ratio is applied to the slot, which scales the card inside it
				// so that it fills the slot.
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				// The prefab must carry a HelpViewComponent, otherwise the cast yields null and
				// the setUp call below throws.
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				switch(k){
				case 3:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_3"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				case 2:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_2"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				// Covers k = 1 and any lower value.
				default:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_1"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				}
				k--;
			}
			break;
		case "shape":
			Destroy(fourComponentsPanel);
			Destroy(threeComponentsPanel);
			// Same build as softCurrency, but with two slots: the first child gets picture text 2
			// with a 0.3 s delay, and the second gets text 1 at once.
			int j = 2;
			foreach (Transform child in twoComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_picures_"+j), GameManager.instance.localeGetTextByKey("txt_help_pictures_"+j),delayForComponents*(j-1));
				j--;
			}
			break;
		case "levelType":
			Destroy(twoComponentsPanel);
			Destroy(threeComponentsPanel);
			// Read once, so all four cards describe the same level.
			Level lvlT = GameManager.instance.levelGetCurrentLevelInformation();
			// m runs from 4 down to 1. The first child shows the word count, then come board size
			// and board type, and the last child shows the level position and pack and appears
			// first.
			int m = 4;
			foreach (Transform child in fourComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				switch(m){
				case 1:
					// %s1 becomes the one-based position. %s2 becomes the pack title, whose key
					// uses the level ID divided by 1000, e.g. ID 12034 gives "txt_pack_title_012".
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_1_level"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_1_level").Replace("%s1",(lvlT.getPosition()+1).ToString()).Replace("%s2",GameManager.instance.localeGetTextByKey("txt_pack_title_"+ (lvlT.getLevelID()/1000).ToString("000"))),delayForComponents*(m-1));
					break;
				case 2:
					// Icon and text keys end with the board type value, so each board type needs
					// its own sprite and text entry.
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_type_70_"+lvlT.getTypeBoard()), GameManager.instance.localeGetTextByKey("txt_level_start_info_"+lvlT.getTypeBoard()),delayForComponents*(m-1));
					break;
				case 3:
					// %s1 takes PY and %s2 takes PX, in that order.
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_1_boardSize"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_1_boardSize").Replace("%s1",lvlT.getPY().ToString()).Replace("%s2",lvlT.getPX().ToString()),delayForComponents*(m-1));
					break;
				case 4:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_1_words"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_1_words").Replace("%s",lvlT.getTotalNumberOfWordsToFind().ToString()),delayForComponents*(m-1));
					break;
				}
				m--;
			}
			break;
		case "variants":
			Level lvl = GameManager.instance.levelGetCurrentLevelInformation();
			// Counts how many of the four variants the level uses: shapes and hidden letters count
			// when their ratio is above 0, double letters and staplers when their config string is
			// anything other than "0".
			int numberOfItems = 0;
			if (lvl.getRatioOfShapes() > 0){
				numberOfItems++;
			}
			if (lvl.getConfigOfDoubleLetters() != "0"){
				numberOfItems++;
			}
			if (lvl.getConfigOfJumpingStaplers() != "0"){
				numberOfItems++;
			}
			if (lvl.getRatioOfHiddenLetters() > 0){
				numberOfItems++;
			}
			// newCounter starts at the slot count and counts down, so the first child has the
			// highest number and the longest delay.
			int newCounter = 0;
			Transform variantsPanel;
			// Zero, one or two variants use the two-slot panel, three use the three-slot panel,
			// and four use the four-slot panel.
			if (numberOfItems <= 2){
				Destroy(fourComponentsPanel);
				Destroy(threeComponentsPanel);
				newCounter = 2;
				variantsPanel = twoComponentsPanel.transform;
			}
			else if (numberOfItems == 3){
				Destroy(fourComponentsPanel);
				Destroy(twoComponentsPanel);
				newCounter = 3;
				variantsPanel = threeComponentsPanel.transform;
			}
			else{
				Destroy(twoComponentsPanel);
				Destroy(threeComponentsPanel);
				newCounter = 4;
				variantsPanel = fourComponentsPanel.transform;
			}
			foreach (Transform child in variantsPanel) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				if(numberOfItems <= 2){
					switch(newCounter){
					// Second child, shown at once; with zero or one variant it shows the general
					// info card instead of a variant.
					case 1:
						// two variants: the second one, in the order of case 2
						if (numberOfItems == 2 && lvl.getRatioOfHiddenLetters() > 0){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_hiddenLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_movingShapes"),delayForComponents*(newCounter-1));
						}
						else if (numberOfItems == 2 && lvl.getConfigOfJumpingStaplers() != "0"){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
						}
						else if (numberOfItems == 2){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
						}
						else{
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_info"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_info"),delayForComponents*(newCounter-1));
						}
						break;

					// First child, shown after 0.3 s. It shows the no-variants card when none is
					// used, otherwise the first present of double letters, shapes (holes),
					// staplers and hidden letters. For example, shapes plus hidden letters gives
					// holes here and hidden letters in case 1.
					case 2:
						if (numberOfItems == 0){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_noVariants"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_noVariants"),delayForComponents*(newCounter-1));
						}
						else if (lvl.getConfigOfDoubleLetters() != "0"){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_doubleLetters"),delayForComponents*(newCounter-1));
						}
						else if (lvl.getRatioOfShapes() > 0){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
						}
						else if (lvl.getConfigOfJumpingStaplers() != "0"){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
						}
						else if (lvl.getRatioOfHiddenLetters() > 0){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_hiddenLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_movingShapes"),delayForComponents*(newCounter-1));
						}
						break;
					}
				}
				else if (numberOfItems == 3){
					// Exactly one variant is absent, and the nested tests work out which. For
					// example, without staplers the first child shows hidden letters, the second
					// double letters and the third holes.
					switch(newCounter){
					case 1:
						// Holes, unless shapes is the missing variant, in which case staplers take
						// this slot.
						if (lvl.getRatioOfHiddenLetters() > 0){
							if (lvl.getConfigOfDoubleLetters() != "0"){
								if (lvl.getConfigOfJumpingStaplers() != "0"){
									hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
								}
								else{
									hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
								}
							}
							else{
								hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
							}
						}
						else{
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
						}
						break;

					case 2:
						// Double letters when both hidden letters and double letters are used,
						// otherwise staplers.
						if (lvl.getRatioOfHiddenLetters() > 0){
							if (lvl.getConfigOfDoubleLetters() != "0"){
								hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_doubleLetters"),delayForComponents*(newCounter-1));
							}
							else{
								hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
							}
						}
						else{
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
						}
						break;

					case 3:
						// Hidden letters when used; otherwise hidden letters is the missing
						// variant and double letters leads.
						if (lvl.getRatioOfHiddenLetters() > 0){
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_hiddenLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_movingShapes"),delayForComponents*(newCounter-1));
						}
						else{
							hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_doubleLetters"),delayForComponents*(newCounter-1));
						}
						break;
					}
				}
				else{
					// All four variants: the first child shows hidden letters after 0.9 s, then
					// come double letters and staplers, and holes is shown at once.
					switch(newCounter){
					case 1:
						hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_holes"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_holes"),delayForComponents*(newCounter-1));
						break;

					case 2:
						hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"),GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_staplers"),delayForComponents*(newCounter-1));
						break;

					case 3:
						hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_doubleLetters"),delayForComponents*(newCounter-1));
						break;

					case 4:
						hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_boardInfo_2_hiddenLetters"), GameManager.instance.localeGetTextByKey("txt_help_boardInfo_2_movingShapes"),delayForComponents*(newCounter-1));
						break;
					}
				}
				newCounter--;
			}
			break;
		case "powerUps":
			// Power-up types come from the board. Two or three types pick the matching panel, and
			// any other count falls to the four-slot panel.
			System.Collections.Generic.List<PowerUp.PowerUpType> listOfType = boardController.powerUpGetListOfPowerUpTypes();
			Transform powerUpsPanel;
			if (listOfType.Count == 2){
				Destroy(threeComponentsPanel);
				Destroy(fourComponentsPanel);
				powerUpsPanel = twoComponentsPanel.transform;
			}
			else if (listOfType.Count == 3){
				Destroy(fourComponentsPanel);
				Destroy(twoComponentsPanel);
				powerUpsPanel = threeComponentsPanel.transform;
			}
			else{
				Destroy(twoComponentsPanel);
				Destroy(threeComponentsPanel);
				powerUpsPanel = fourComponentsPanel.transform;
			}
			// o indexes the list from its end, so with three types the first child gets
			// listOfType[2] and a 0.6 s delay. Unlike the other actions, the delay uses o, not o −
			// 1.
			int o = listOfType.Count-1;

			foreach (Transform child in powerUpsPanel) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				// Icon path and text key end with the type's enum name, and %s in the text becomes
				// that power-up's action value from settings.
				hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_powerUp_"+listOfType[o]), GameManager.instance.localeGetTextByKey("txt_help_powerup_"+listOfType[o]).Replace("%s",GameManager.instance.settingGetPowerUpAction(listOfType[o]).ToString()),delayForComponents*o);
				o--;
			}
			break;
		case "hiddenObject":
			Destroy(fourComponentsPanel);
			Destroy(twoComponentsPanel);
			// Three hidden-word cards counted down from 3, like softCurrency; %s in each text
			// becomes the current letter price.
			int h = 3;
			foreach (Transform child in threeComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_hiddenWord_"+h), GameManager.instance.localeGetTextByKey("txt_help_hiddenWord_"+h).Replace("%s",GameManager.instance.settingGetHiddenWordLetterPrice().ToString()),delayForComponents*(h-1));
				h--;
			}
			break;
		}
	}

	/// <summary>
	/// Main-menu set-up: the same logging and card building for quest, softCurrency and shape, but
	/// it stores mainMenu instead of the board controller. Any other action builds nothing.
	/// </summary>
	public void setUp(string action, MainMenuController mainMenuParam){
		greyBackground.SetActive(false);
		GameManager.instance.submitGoogleAnalytics(false,"Help",action,GameManager.instance.levelGetCurrentLevelID().ToString("00000"),1);
		GameManager.instance.questOnVisitHelp();
		actionForward = action;
		mainMenu = mainMenuParam;
		switch (action) {
		case "quest":
			Destroy(fourComponentsPanel);
			Destroy(twoComponentsPanel);
			// l counts down from 3, so the first child gets quest text 3 with a 0.6 s delay and
			// the last child gets text 1 at once.
			int l =3;
			foreach (Transform child in threeComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_quests_"+l), GameManager.instance.localeGetTextByKey("txt_help_quest_"+l),delayForComponents*(l-1));
				l--;
			}
			break;
		case "softCurrency":
			Destroy(fourComponentsPanel);
			Destroy(twoComponentsPanel);
			// Same three cards and delays as the softCurrency case of the board overload.
			int k =3;
			foreach (Transform child in threeComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				switch(k){
				case 3:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_3"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				case 2:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_2"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				default:
					hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_softCurrency_1"), GameManager.instance.localeGetTextByKey("txt_help_softCurrency_"+k),delayForComponents*(k-1));
					break;
				}
				k--;
			}
			break;
		case "shape":
			Destroy(fourComponentsPanel);
			Destroy(threeComponentsPanel);
			// Same two picture cards as the shape case of the board overload.
			int j = 2;
			foreach (Transform child in twoComponentsPanel.transform) {
				GameObject helpComponentObject = Instantiate(helpComponentPrefab);
				helpComponentObject.transform.SetParent(child,false);
				RectTransform rt = child.GetComponent<RectTransform>();
				RectTransform rtc = helpComponentObject.GetComponent<RectTransform>();
				float scaleX = rt.sizeDelta.x/rtc.sizeDelta.x;
				float scaleY = rt.sizeDelta.y/rtc.sizeDelta.y;
				child.GetComponent<RectTransform>().localScale = new Vector3(scaleX,scaleY,1);
				HelpViewComponent hvc = (HelpViewComponent) helpComponentObject.GetComponent(typeof(HelpViewComponent));
				hvc.setUp(Resources.Load<Sprite>("Sprites/Icons/img_helpIcon_picures_"+j), GameManager.instance.localeGetTextByKey("txt_help_pictures_"+j),delayForComponents*(j-1));
				j--;
			}
			break;
		}
	}

	/// <summary>
	/// Shows the grey background only after the pop-up has finished appearing.
	/// </summary>
	public void onInAnimationFinished(){
		greyBackground.SetActive(true);
	}

	/// <summary>
	/// Hides the background again as soon as closing begins.
	/// </summary>
	public void onOutAnimationStarted(){
		greyBackground.SetActive(false);
	}

	/// <summary>
	/// Tells the stored caller which help was closed. softCurrency and shape are shared by both
	/// overloads, so they test whether the active scene is named "Board" to choose the controller.
	/// The remaining actions each belong to one overload and call its controller directly. An
	/// action with no case does nothing.
	/// </summary>
	public void onOutAnimationFinished(){
		switch (actionForward) {
		case "softCurrency":
			// The scene test has to agree with the overload that was called, since only that
			// overload's controller field is set.
			if (SceneManager.GetActiveScene().name == "Board"){
				boardController.onHelpClosedSoftCurrency();
			}
			else{
				mainMenu.onHelpClosedSoftCurrency();
			}
			break;
		
		case "shape":
			if (SceneManager.GetActiveScene().name == "Board"){
				boardController.onHelpClosedLetter();
			}
			else{
				mainMenu.onHelpClosedShape();
			}
			break;

		case "variants":
			boardController.onHelpClosedVariants();
			break;

		case "levelType":
			boardController.onHelpClosedLevelTypeAndShape();
			break;

		case "powerUps":
			boardController.onHelpClosedPowerUps();
			break;

		case "hiddenObject":
			boardController.onHelpClosedHiddenWord();
			break;

		case "quest":
			mainMenu.onHelpClosedQuest();
			break;
		}
	}

	/// <summary>
	/// Only starts hiding this pop-up's own UIElement; the caller is notified only from
	/// onOutAnimationFinished.
	/// </summary>
	public void onCloseButtonClicked(){
		GetComponent<UIElement>().Hide(false);
	}
}
