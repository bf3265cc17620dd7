/*
 * Drives the on-screen entry for one BoardWordToFind: its text, the hidden-word hint icon and
 * button, and the rush and arcade graphics. setUp must run before the other calls; it decides
 * which of these objects the level keeps and destroys the others, so later calls check them for
 * null. During a timed rush, Update counts down each frame unless the time power-up is active,
 * raises the static OnRushTimerTick with the floored seconds and tells BoardControllerPuzzle once
 * time reaches zero. DOTween sequences run the hint pulse, the rush colour loop and the found
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using DG.Tweening;

public class BoardWordToFindElement : MonoBehaviour
{
	public GameObject hiddenWordLeftPanel;
	public GameObject hiddenWordHintIcon;
	public GameObject hiddenWordFreeHintIcon;
	public GameObject hiddenWordHintButton;
	public GameObject rushModeGraphic;
	public TextMeshProUGUI rushModeTimer;
	public GameObject arcadeModeGraphic;
	public TextMeshProUGUI word;

	/// <summary>
	/// Listeners receive the remaining whole seconds of the running rush countdown.
	/// </summary>
	public delegate void RushTimerTick(int timer);
	public static event RushTimerTick OnRushTimerTick;

	private Level level;
	private bool rushActive;
	private float rushTimer;
	private float maxBlurLevel = 2f;
	private Sequence rushSequence;
	private Sequence hiddenWordHintSequence;
	private BoardWordToFind wordToFind;
	private bool found;
	private BoardControllerPuzzle boardControllerPuzzle;

	/// <summary>
	/// boardControllerPuzzle is only fetched when the level has a time limit, which is also the
	/// only rush layout that keeps the timer text that setRushModeTimerActive needs.
	/// </summary>
	private void Update() {
		if (rushActive && !boardControllerPuzzle.isTimePowerUpActive()) {
			rushTimer -= Time.deltaTime;
			onRushTimerTick();
			// The label rounds up and the tick event rounds down: 2.3 s left shows "3" and raises
			// 2.
			if (rushTimer <= 0) {
				boardControllerPuzzle.onTimeUpForRush();
			}
			else {
				rushModeTimer.text = ((int)Math.Ceiling(rushTimer)).ToString();
			}
		}
	}

	public void setUp(Level levelParam, BoardWordToFind wordToFindParam, string wordParam, bool hiddenWord) {
		level = levelParam;
		wordToFind = wordToFindParam;
		if (level.getTimeLimit() > 0) {
			GameObject boardController = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)boardController.GetComponent(typeof(BoardControllerPuzzle));
		}
		rushActive = false;
		rushSequence = null;
		// found persists across repeated setUp calls, so a found word keeps its struck-through
		// text and gets no hint pulse.
		if (!found) {
			word.text = wordParam;
		}

		if (hiddenWord) {
			hiddenWordLeftPanel.SetActive(true);

			if (!found) {
				hiddenWordHintIcon.SetActive(true);
				hiddenWordFreeHintIcon.SetActive(false);
				hiddenWordHintButton.SetActive(true);

				if (hiddenWordHintSequence != null) {
					hiddenWordHintSequence.Kill(false);
				}
				// Any earlier pulse is killed first so pulses do not stack; this one waits 1–3 s,
				// grows the icon to 1.4 and tints it over 2–4 s, then plays back and forth
				// forever.
				Sequence newSequence = DOTween.Sequence();
				hiddenWordHintSequence = newSequence;

				newSequence.AppendInterval(UnityEngine.Random.Range(1.0f, 3.0f));
				float timeToGrow = UnityEngine.Random.Range(2.0f, 4.0f);
				newSequence.Append(hiddenWordHintIcon.transform.DOScale(1.4f, timeToGrow)).SetEase(Ease.Linear);
				newSequence.Join(hiddenWordHintIcon.GetComponent<Image>().DOColor(new Color32(251, 236, 206, 255), timeToGrow));

				newSequence.SetLoops(-1, LoopType.Yoyo);
				newSequence.Play();
			}
		}
		else {
			hiddenWordLeftPanel.SetActive(false);
			hiddenWordHintIcon.SetActive(false);
			hiddenWordFreeHintIcon.SetActive(false);
			hiddenWordHintButton.SetActive(false);
		}

		// A timed rush keeps the countdown text and drops the blur graphic; an untimed rush keeps
		// the blur graphic, sets its maximum to the rush time and starts it unblurred. All other
		// words lose both objects.
		if (level.getTypeBoard() == Level.LevelType.rush && !hiddenWord && !found) {
			if (level.getTimeLimit() > 0) {
				Destroy(rushModeGraphic);
				rushModeGraphic = null;
				rushModeTimer.gameObject.SetActive(false);
			}
			else {
				rushModeGraphic.SetActive(true);
				maxBlurLevel = level.getTimeForRush() * 1.0f;
				rushModeGraphic.GetComponent<Image>().material.SetFloat("_Size", 0);
				Destroy(rushModeTimer.gameObject);
			}
		}
		else {
			if (rushModeGraphic) {
				Destroy(rushModeGraphic);
			}
			if (rushModeTimer) {
				Destroy(rushModeTimer.gameObject);
			}
			rushModeTimer = null;
			rushModeGraphic = null;
		}

		// The arcade graphic survives only for unfound, non-hidden words on timed arcade levels.
		if (level.getTypeBoard() == Level.LevelType.arcade && !hiddenWord && !found && level.getTimeLimit() > 0) {
			arcadeModeGraphic.SetActive(true);
		}
		else {
			if (arcadeModeGraphic) {
				Destroy(arcadeModeGraphic);
			}
			arcadeModeGraphic = null;
		}
	}

	/// <summary>
	/// Once the text has no '-', the hint pulse stops and the hint icon and button are hidden.
	/// </summary>
	public void setWordValue(string wordValue) {
		word.text = wordValue;
		if (hiddenWordHintIcon.activeSelf) {
			if (!word.text.Contains("-")) {
				if (hiddenWordHintSequence != null) {
					hiddenWordHintSequence.Kill(false);
				}
				hiddenWordHintIcon.SetActive(false);
				hiddenWordHintButton.SetActive(false);
			}
		}
	}

	public string getWordValue() {
		return word.text;
	}

	/// <summary>
	/// The strikethrough is applied at once without animation, or in onFoundAnimationEnded after
	/// the 1 s grow-and-shrink.
	/// </summary>
	public void onWordFound(bool runAnimation) {
		if (level != null && level.getTypeBoard() == Level.LevelType.rush && !wordToFind.isHiddenWord()) {
			setRushModeInactive();
		}
		if (runAnimation) {
			word.DOColor(new Color32(31, 40, 119, 95), 1.0f);

			Sequence newSequence = DOTween.Sequence();
			newSequence.Append(word.transform.DOScale(new Vector3(1.2f, 1.2f, 1.0f), 0.5f)).Append(word.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f)).OnComplete(onFoundAnimationEnded);
			newSequence.Play();
		}
		else {
			word.color = new Color32(31, 40, 119, 95);
			word.fontStyle = TMPro.FontStyles.Strikethrough;
		}
		found = true;
	}

	private void onFoundAnimationEnded() {
		word.fontStyle = TMPro.FontStyles.Strikethrough;
	}

	public void hiddenWordFreeHintIconEnabled() {
		hiddenWordFreeHintIcon.SetActive(true);
	}

	public void hiddenWordFreeHintIconDisabled() {
		hiddenWordFreeHintIcon.SetActive(false);
	}

	/// <summary>
	/// blurLevel is scaled by maxBlurLevel: 0.5 with a rush time of 10 sets _Size to 5.
	/// </summary>
	public void setBlurLevel(float blurLevel) {
		if (rushModeGraphic != null) {
			rushModeGraphic.GetComponent<Image>().material.SetFloat("_Size", (blurLevel * maxBlurLevel));
		}
	}

	public void setRushModeTimerActive(int timer) {
		rushTimer = timer * 1.0f;
		rushActive = true;

		rushModeTimer.gameObject.SetActive(true);
		rushModeTimer.text = ((int)Math.Ceiling(rushTimer)).ToString();
		rushSequence = DOTween.Sequence();
		rushSequence.Append(word.DOColor(GameManager.COLOR_ORANGE, 2.0f)).Join(rushModeTimer.DOColor(GameManager.COLOR_ORANGE, 2.0f)).SetLoops(-1, LoopType.Yoyo);
		rushSequence.Play();
	}

	/// <summary>
	/// Follows the layout setUp chose: timed levels own the timer text and colour loop, untimed
	/// levels own the blur graphic.
	/// </summary>
	public void setRushModeInactive() {
		rushActive = false;
		if (level.getTimeLimit() > 0) {
			rushSequence.Kill(false);
			Destroy(rushModeTimer.gameObject);
		}
		else {
			Destroy(rushModeGraphic.gameObject);
		}
	}

	public void onRushTimerTick() {
		if (OnRushTimerTick != null) {
			OnRushTimerTick((int)Math.Floor(rushTimer));
		}
	}

	public void setArcadeGraphic(bool show) {
		if (arcadeModeGraphic != null) {
			arcadeModeGraphic.SetActive(show);
		}
	}

	/// <summary>
	/// The word counts as active while unfound and its arcade graphic is hidden or absent.
	/// </summary>
	public bool isArcadeWordActive() {
		if (found) {
			return false;
		}
		if (arcadeModeGraphic != null) {
			return !arcadeModeGraphic.activeSelf;
		}
		return true;
	}

	/// <summary>
	/// Ignored once every letter is revealed; otherwise the UIManager found by tag opens the
	/// hidden-word popup for this word.
	/// </summary>
	public void onHiddenWordHintPressed() {
		if (!word.text.Contains("-")) {
			return;
		}
		GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManager = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
		uiManager.onTapOnLaunchHiddenWordPopUp(wordToFind);
	}
}
