/*
 * Drives one quest row in a list: setUp fills its labels, progress bar, sprites, reward panel and
 * button state from a Quest. The row has three looks: claimed (the completed flag), ready to claim
 * (progress has reached the step count) and in progress. setUpQuestTextTitle turns the quest type
 * into a localised title. setUpRewards reads the quest's reward string. A tap goes to
 * onQuestClaimed, which reports the claim to GameManager and then calls setUp again with completed
 * true to redraw the row. A null quest makes the row act as an info button instead of a quest.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using UnityEngine.UI;
using TMPro;

public class QuestButton : MonoBehaviour {

	//VARIABLES
	//UI-ELEMENTS
	public UIElement questButtonUIElement;

	//UI-COMPONENTS
	public Image buttonBackground;

	public UIButton questButton;
	public TextMeshProUGUI questTitle;
	public TextMeshProUGUI questProgress;
	public TextMeshProUGUI questCompleteTitle;

	public Image questNumberImage;
	public TextMeshProUGUI questNumber;
	public Image emptyBar;
	public Image completedBar;

	public GameObject buttonNotYet;
	public GameObject buttonClaim;

	public GameObject panelReward;
	public Image panelRewardIconType;
	public TextMeshProUGUI panelRewardAmount;


	//QUEST
	private Quest quest;
	/// <summary>
	/// Set by setUp from its caller. onQuestClaimed checks it, so a row already drawn as claimed
	/// never sends a second claim to GameManager.
	/// </summary>
	private bool completed;

	//FUNCTIONS
	public void setUp(Quest questParam, float startAnimationDelay, bool completedParam) {

		// A null quest fills no widgets, so the row keeps what the scene gave it and only plays
		// the entrance animation. onQuestClaimed later treats a tap on this row as a request for
		// quest info.
		if (questParam == null) {
			quest = questParam;
			StartCoroutine(runStartAnimation(startAnimationDelay));
			return;
		}

		if (questParam != null) {
			quest = questParam;
			completed = completedParam;

			// The level is looked up by the player's tutorial level id, and its time limit feeds
			// the sprite choices below. Of those choices, only the ready-to-claim background
			// differs (orange with a time limit, green without); every other pair loads the same
			// sprite.
			Level level = GameManager.instance.levelGetLevelInformationByLevelID (GameManager.instance.playerGetLevelIdForTutorial());

			// Claimed look: the regular title is swapped for the completion title, and both bars
			// and both buttons are hidden. The reward panel is shown and filled, and the button is
			// disabled.
			if (completed) {

				if (level.getTimeLimit () > 0) {
					buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_white");
				} else {
					buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_white");
				}

				questTitle.gameObject.SetActive (false);

				questCompleteTitle.gameObject.SetActive (true);
				questCompleteTitle.text = setUpQuestTextTitle ();

				if (level.getTimeLimit () > 0) {
					questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_orange");
				} else {
					questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_orange");
				}

				questNumber.text = quest.getPosition ().ToString ();

				emptyBar.gameObject.SetActive (false);
				completedBar.gameObject.SetActive (false);

				buttonNotYet.SetActive (false);
				buttonClaim.SetActive (false);

				panelReward.SetActive (true);
				setUpRewards ();

				questButton.allowMultipleClicks = true;
				questButton.DisableButton ();
			} else {

				questCompleteTitle.gameObject.SetActive (false);

				questTitle.text = setUpQuestTextTitle ();

				questNumber.text = questParam.getPosition ().ToString ();
				// Dividing each operand by 1.0f forces float division, so 3 of 5 steps gives 0.6
				// rather than a truncated 0. With zero steps, float rules give Infinity (which
				// counts as ready) or NaN for 0/0 (which fails the >= test and falls to
				// in-progress).
				float progress = (questParam.getProgress() / 1.0f) / (questParam.getSteps() / 1.0f);

				// Ready to claim: the empty bar is hidden and the claim button is left in whatever
				// state the prefab gives it. Only the not-yet button is hidden. The UIButton is
				// enabled so the tap can reach onQuestClaimed.
				if (progress >= 1) {

					if (level.getTimeLimit () > 0) {
						buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_orange");
					} else {
						buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_green");
					}

					if (level.getTimeLimit () > 0) {
						questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_blue");
					} else {
						questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_blue");
					}

					emptyBar.gameObject.SetActive (false);

					// The label shows steps over steps, so a quest whose progress has run past its
					// target, e.g. 7 of 5, still reads "5/5".
					questProgress.text = quest.getSteps().ToString() + "/" + quest.getSteps().ToString();

					buttonNotYet.SetActive (false);

					questButton.allowMultipleClicks = false;
					questButton.EnableButton ();
				} else {

					if (level.getTimeLimit () > 0) {
						buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_blue");
					} else {
						buttonBackground.sprite = Resources.Load<Sprite> ("Sprites/Icons/bg_b_blue");
					}

					if (level.getTimeLimit () > 0) {
						questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_blue");
					} else {
						questNumberImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_quest_number_blue");
					}

					completedBar.gameObject.SetActive (false);

					// The Scrollbar size is the fill fraction in the 0..1 range, so progress 0.6
					// fills the empty bar to 60 percent.
					emptyBar.GetComponent<Scrollbar> ().size = progress;
					questProgress.text = quest.getProgress().ToString() + "/" + quest.getSteps().ToString();

					buttonClaim.SetActive (false);


					questButton.allowMultipleClicks = true;
					questButton.DisableButton ();
				}

				// The reward panel is visible only in the claimed look; both unclaimed looks hide
				// it.
				panelReward.SetActive (false);
			}
		}

		// onQuestClaimed passes -1 here, so the redraw after a claim does not hide the row and
		// bring it back in.
		if (startAnimationDelay >= 0) {
			StartCoroutine(runStartAnimation(startAnimationDelay));
		}
	}

	/// <summary>
	/// Builds the title from a localised template. %s becomes the step count and, where used, %t
	/// becomes a mode word or a power-up name. It requires a non-null quest and is only called from
	/// the non-null branch of setUp. For example, a template "Use %s %t" for a shuffle power-up
	/// quest with 3 steps becomes "Use 3 " followed by the localised shuffle name.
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
		    // This grouped list resolves exactly as the default branch does, using the per-type
		    // key "txt_quest_<type>_title" with only %s filled.
		    return GameManager.instance.localeGetTextByKey ("txt_quest_" + this.quest.getType().ToString() + "_title").Replace ("%s", this.quest.getSteps ().ToString ());

		case QuestConst.QUEST_TYPE_SOLVE_ANY_GAMES_NORMAL_GREAT:
		    // The GREAT, AMAZING and FANTASTIC variants share the 2x, 3x and 4x templates. They
		    // differ only in the mode word put into %t, which is a fixed lowercase literal and not
		    // a localised string.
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
			// Unlike the mode cases, each power-up case fills %t with a second localised lookup,
			// so the power-up name follows the current language.
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_letterHint"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_SHUFFLE:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_shuffle"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_TIME:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_time"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_GHOSTBUSTER:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_ghostbuster"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_FREEZE:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_freeze"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_CATCHEM:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_catchem"));
		case QuestConst.QUEST_TYPE_USE_X_POWER_UP_SHOWUP:
			return GameManager.instance.localeGetTextByKey ("txt_quest_5x_title").Replace ("%s", this.quest.getSteps ().ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_powerup_showup"));
		default:
			// Any type not listed, including new ones, falls back to the per-type key with only %s
			// replaced.
			return GameManager.instance.localeGetTextByKey ("txt_quest_" + this.quest.getType().ToString() + "_title").Replace ("%s", this.quest.getSteps ().ToString ());
		}
	}

	/// <summary>
	/// The reward string is split on ';' into entries. An entry containing softCurrency or
	/// hardCurrency is split on '_', and its second piece is shown as the amount along with the
	/// matching icon. Because there is a single amount label and icon, the last matching entry
	/// wins. "softCurrency_50;hardCurrency_5" ends up showing 5 with the hard-currency icon.
	/// </summary>
	private void setUpRewards(){

		string[] rewardsSplit = quest.getRewards ().Split (new char[]{ ';' });

		foreach (string rewardsElement in rewardsSplit) {

			if (rewardsElement.Contains ("softCurrency")) {
				string[] rewards_soft = rewardsElement.Split (new char[]{ '_' });
				panelRewardAmount.text = rewards_soft [1];
				panelRewardIconType.sprite = Resources.Load<Sprite> ("Sprites/img_worchy_65_right_filled");
			}
			if (rewardsElement.Contains ("hardCurrency")) {
				string[] rewards_hard = rewardsElement.Split (new char[]{ '_' });
				panelRewardAmount.text = rewards_hard [1];
				panelRewardIconType.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_coins_70");
			}
		}


	}

	/// <summary>
	/// The row is hidden before the wait, so it stays out of view for the whole delay and then
	/// shows.
	/// </summary>
	private IEnumerator runStartAnimation(float delay){
		questButtonUIElement.Hide (true);
		yield return new WaitForSeconds(delay);
		questButtonUIElement.Show (false);
	}
		

	/// <summary>
	/// Tap handler for the row. With no quest it finds the UIManager by tag and opens quest info.
	/// Otherwise it claims only when the row is not yet claimed and progress is at or above the
	/// step count, which is the same condition under which setUp enabled the button.
	/// </summary>
	public void onQuestClaimed(){

		if (quest == null) {

			var go = GameObject.FindGameObjectWithTag ("UIManager");
			UIManager uiManager = (UIManager)go.GetComponent (typeof(UIManager));

			uiManager.onTapOnQuestInfo();
			return;
		}

		if (!completed) {

			if (quest.getProgress () >= quest.getSteps ()) {

				// The claim is reported to GameManager before the redraw, so the row switches to
				// the claimed look only after the claim has been handed off.
				GameManager.instance.questsOnQuestClaimed (quest.getQuestID());
				setUp (quest, -1, true);
			}


		}
	}
}
