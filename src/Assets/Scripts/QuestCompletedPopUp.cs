/*
 * Runs the popup that announces a finished quest and lets the player claim its reward. setUp must
 * come first: it stores the quest, fills the description, number and amount, and puts the popup
 * back to its before-claim panels with the effect hidden. Pressing claim reports the quest to
 * GameManager at once and plays the effect. A coroutine then swaps to the after-claim panels two
 * seconds later. The OK and share buttons hand control to the UIManager found by tag, and the two
 * animation callbacks show the grey backdrop while the popup is fully in.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DoozyUI;

public class QuestCompletedPopUp : MonoBehaviour {

	public GameObject greyBackground;

	public TextMeshProUGUI questDescription;

	public GameObject middlePanelBeforeClaim;
	public GameObject middlePanelAfterClaim;

	public TextMeshProUGUI questNumber;
	public TextMeshProUGUI questRewardAmount;

	public GameObject bottomPanelBeforeClaim;
	public GameObject bottomPanelAfterClaim;

	/// <summary>
	/// Set by setUp. onClaimButtonPressed reads its id, so setUp must have been given a quest
	/// before the claim button can work.
	/// </summary>
	private Quest quest;

	/// <summary>
	/// Hidden on every setUp and turned on by the claim press, so a reused popup does not still
	/// show the last claim's effect.
	/// </summary>
	public UIEffect claimEffect;

	public void setUp(Quest questParam){

		this.quest = questParam;

		// A null quest returns before any panel is touched, leaving the popup as it was last set.
		if (this.quest == null) {
			return;
		}

		// These resets let one popup instance be shown again for another quest, always starting at
		// the claim stage.
		claimEffect.gameObject.SetActive (false);

		middlePanelBeforeClaim.SetActive (true);
		bottomPanelBeforeClaim.SetActive (true);

		questDescription.text = setUpQuestTextTitle ();

		questNumber.text = quest.getPosition ().ToString ();
		setUpRewards ();

		middlePanelAfterClaim.SetActive (false);
		bottomPanelAfterClaim.SetActive (false);
	}

	/// <summary>
	/// Mirrors the row's title builder, but only three power-up types get the 5x template here. The
	/// letter-hint name comes from "txt_powerup_hint" rather than "txt_powerup_letterHint". The
	/// other power-up types reach the default branch and its per-type key with only %s filled.
	/// </summary>
	private string setUpQuestTextTitle(){

		switch (this.quest.getType ()) {

		case QuestConst.QUEST_TYPE_FIND_X_WORDS_IN_GAME_NORMAL:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_IN_GAME_GHOST_BUSTER:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_IN_GAME_ARCADE:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_IN_GAME_RUSH_HOUR:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_IN_GAME_SHUFFLE_MADNESS:
		case QuestConst.QUEST_TYPE_SOLVE_GAMES_NORMAL:
		case QuestConst.QUEST_TYPE_SOLVE_GAMES_GHOST_BUSTER:
		case QuestConst.QUEST_TYPE_SOLVE_GAMES_ARCADE:
		case QuestConst.QUEST_TYPE_SOLVE_GAMES_RUSH_HOUR:
		case QuestConst.QUEST_TYPE_SOLVE_GAMES_MIXED:
		case QuestConst.QUEST_TYPE_USE_X_HINT_MODES_IN_A_GAME:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_BACKWARDS:
		case QuestConst.QUEST_TYPE_FIND_X_WORDS_DIAGONALLY:
		case QuestConst.QUEST_TYPE_FIND_X_PROGRAMMING_LANGUAGES:
		case QuestConst.QUEST_TYPE_FIND_X_ANIMAL_NAMES:
		case QuestConst.QUEST_TYPE_FIND_X_PERSONAL_NAMES:
			return GameManager.instance.localeGetTextByKey ("txt_quest_" + this.quest.getType().ToString() + "_title").Replace ("%s", this.quest.getSteps ().ToString ());

		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_NORMAL_GREAT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_2x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "normal");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_GHOST_BUSTER_GREAT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_2x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "ghost");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_ARCADE_GREAT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_2x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "arcade");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_RUSH_HOUR_GREAT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_2x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "rush");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_SHUFFLE_MADNESS_GREAT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_2x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "shuffle");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_NORMAL_AMAZING:
			return GameManager.instance.localeGetTextByKey ("txt_quest_3x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "normal");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_GHOST_BUSTER_AMAZING:
			return GameManager.instance.localeGetTextByKey ("txt_quest_3x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "ghost");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_ARCADE_AMAZING:
			return GameManager.instance.localeGetTextByKey ("txt_quest_3x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "arcade");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_RUSH_HOUR_AMAZING:
			return GameManager.instance.localeGetTextByKey ("txt_quest_3x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "rush");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_SHUFFLE_MADNESS_AMAZING:
			return GameManager.instance.localeGetTextByKey ("txt_quest_3x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "shuffle");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_NORMAL_FANTASTIC:
			return GameManager.instance.localeGetTextByKey ("txt_quest_4x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "normal");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_GHOST_BUSTER_FANTASTIC:
			return GameManager.instance.localeGetTextByKey ("txt_quest_4x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "ghost");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_ARCADE_FANTASTIC:
			return GameManager.instance.localeGetTextByKey ("txt_quest_4x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "arcade");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_RUSH_HOUR_FANTASTIC:
			return GameManager.instance.localeGetTextByKey ("txt_quest_4x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "rush");
		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_SHUFFLE_MADNESS_FANTASTIC:
			return GameManager.instance.localeGetTextByKey ("txt_quest_4x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", "shuffle");
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_LETTER_HINT:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_hint"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_SHUFFLE:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_shuffle"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_TIME:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_time"));
		default:
			return GameManager.instance.localeGetTextByKey ("txt_quest_" + this.quest.getType().ToString() + "_title").Replace ("%s", this.quest.getSteps ().ToString ());
		}
	}

	/// <summary>
	/// Uses the same ';' then '_' parsing as the row, but it sets only the amount text, prefixed
	/// with " x ", and no icon. "hardCurrency_5" shows " x 5", and when both currencies appear the
	/// last entry wins.
	/// </summary>
	private void setUpRewards(){

		string[] rewardsSplit = quest.getRewards ().Split (new char[]{ ';' });

		foreach (string rewardsElement in rewardsSplit) {

			if (rewardsElement.Contains ("softCurrency")) {
				string[] rewards_soft = rewardsElement.Split (new char[]{ '_' });
				questRewardAmount.text = " x " + rewards_soft [1];
			}
			if (rewardsElement.Contains ("hardCurrency")) {
				string[] rewards_hard = rewardsElement.Split (new char[]{ '_' });
				questRewardAmount.text =" x " + rewards_hard [1];
			}
		}
	}

	/// <summary>
	/// The grey backdrop goes on only once the in-animation has finished. It comes off as soon as
	/// the out-animation starts, so it is never up while the popup is sliding.
	/// </summary>
	public void onInAnimationFinished(){
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted(){
		greyBackground.SetActive (false);
	}

	/// <summary>
	/// GameManager is told about the claim immediately. Only the visual switch to the after-claim
	/// panels waits on the coroutine.
	/// </summary>
	public void onClaimButtonPressed(){

		claimEffect.gameObject.SetActive (true);

		GameManager.instance.questsOnQuestClaimed (quest.getQuestID());
		// The two-second delay gives the claim effect time to play before the panels change.
		StartCoroutine (afterClaimAnimation (2.0f));

	}

	/// <summary>
	/// Swaps both panel pairs together so the before-claim and after-claim content are never shown
	/// at the same time.
	/// </summary>
	private IEnumerator afterClaimAnimation(float delay){

		yield return new WaitForSeconds (delay);

		middlePanelBeforeClaim.SetActive (false);
		bottomPanelBeforeClaim.SetActive (false);

		middlePanelAfterClaim.SetActive (true);
		bottomPanelAfterClaim.SetActive (true);
	}

	/// <summary>
	/// The popup closes through the UIManager, found by its "UIManager" tag, rather than by hiding
	/// itself.
	/// </summary>
	public void onOKButtonPressed(){
		
		var go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uimanager = (UIManager)go.GetComponent (typeof(UIManager));
		uimanager.onTapOnCloseQuestPopUp ();
	}

	/// <summary>
	/// The share action is handed to the UIManager, found by tag in the same way as the OK button.
	/// </summary>
	public void onFacebookButtonClicked(){

		var go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uimanager = (UIManager)go.GetComponent (typeof(UIManager));
		uimanager.onTapOnFacebookShareOnQuestCompleted ();

	}

	/// <summary>
	/// Works the same way as the other share button, calling the UIManager's Twitter share handler.
	/// </summary>
	public void onTwitterButtonClicked(){

		var go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uimanager = (UIManager)go.GetComponent (typeof(UIManager));
		uimanager.onTapOnTwitterShareOnQuestCompleted ();

	}
}
