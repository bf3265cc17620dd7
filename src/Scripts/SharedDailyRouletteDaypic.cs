/*
 * Draws one day tile of the daily roulette row in one of five states. "completed" is orange with a
 * tick, "current" is highlighted, "empty" and "rollback" are greyed out, and "rollback" also plays
 * a short scale pulse. "popup" recolors only the background and the circle for the reward panels.
 * Every call, whatever the state, rewrites the multiplier text and the localized day label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using TMPro;

public class SharedDailyRouletteDaypic : MonoBehaviour {

	public Image background = null;
	public Image backgroundTop = null;
	public Image backgroundLine = null;
	public Image circle = null;
	public Image tick = null;
	public Image triangle = null;
	public TextMeshProUGUI multiplier = null;
	public TextMeshProUGUI dayMultiplier = null;

	public void setUp(string statusState, int dayNumber, int multiplierNumber, bool isLastOne) {
		// The level is looked up only to branch on its time limit. In every state both branches
		// set the same colors.
		Level currentLevel = GameManager.instance.levelGetLevelInformationByLevelID(GameManager.instance.playerGetLevelIdForTutorial ());
		switch (statusState) {
		case "completed":
			if (currentLevel.getTimeLimit () > 0) {
				background.color = new Color32 (251, 236, 206, 255);
				backgroundTop.color = new Color32 (245, 210, 141, 255);
				backgroundLine.color = new Color32 (66, 54, 136, 255);
			} else {
				background.color = new Color32 (251, 236, 206, 255);
				backgroundTop.color = new Color32 (245, 210, 141, 255);
				backgroundLine.color = new Color32 (66, 54, 136, 255);
			}
			dayMultiplier.color = new Color32 (255, 255, 255, 255);
			multiplier.color = new Color32 (255, 255, 255, 255);
			circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_orange");
			// The last day keeps whatever triangle sprite it already has.
			if (isLastOne == false) {
				triangle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_triangle_orange");
			}
			tick.enabled = true;
			break;
		case "current":
			if (currentLevel.getTimeLimit () > 0) {
				background.color = new Color32 (245, 210, 141, 255);
				backgroundTop.color = new Color32 (234, 160, 12, 255);
				backgroundLine.color = new Color32 (66, 54, 136, 255);
			} else {
				background.color = new Color32 (245, 210, 141, 255);
				backgroundTop.color = new Color32 (234, 160, 12, 255);
				backgroundLine.color = new Color32 (66, 54, 136, 255);
			}
			dayMultiplier.color = new Color32 (66, 54, 136, 255);
			multiplier.color = new Color32 (66, 54, 136, 255);
			circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_blue");
			if (isLastOne == false) {
				triangle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_triangle_grey");
			}
			tick.enabled = false;
			break;
		case "empty":
			if (currentLevel.getTimeLimit () > 0) {
				background.color = new Color32 (235, 232, 247, 255);
				backgroundTop.color = new Color32 (192, 185, 234, 255);
				backgroundLine.color = new Color32 (217, 215, 231, 255);
			} else {
				background.color = new Color32 (235, 232, 247, 255);
				backgroundTop.color = new Color32 (192, 185, 234, 255);
				backgroundLine.color = new Color32 (217, 215, 231, 255);
			}
			dayMultiplier.color = new Color32 (217, 215, 231, 255);
			multiplier.color = new Color32 (217, 215, 231, 255);
			circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_grey");
			if (isLastOne == false) {
				triangle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_triangle_grey");
			}
			tick.enabled = false;
			break;
		// Pulses up to 1.2 scale and back in 0.25 s each, 0.5 s in total, which matches the
		// roulette's 0.5 s step between rollbacks. The colors are the same as "empty".
		case "rollback":
			Sequence mySequence = DOTween.Sequence ();
			mySequence.Append (transform.DOScale (new Vector3 (1.2f, 1.2f, 1.0f), 0.25f)).Append(transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.25f));
			if (currentLevel.getTimeLimit () > 0) {
				background.color = new Color32 (235, 232, 247, 255);
				backgroundTop.color = new Color32 (192, 185, 234, 255);
				backgroundLine.color = new Color32 (217, 215, 231, 255);
			} else {
				background.color = new Color32 (235, 232, 247, 255);
				backgroundTop.color = new Color32 (192, 185, 234, 255);
				backgroundLine.color = new Color32 (217, 215, 231, 255);
			}
			dayMultiplier.color = new Color32 (217, 215, 231, 255);
			multiplier.color = new Color32 (217, 215, 231, 255);
			circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_grey");
			tick.enabled = false;
			if (isLastOne == false) {
				triangle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_triangle_grey");
			}
			break;
		// Leaves the text colors, tick and triangle as they are and changes only the background
		// and the circle.
		case "popup":
				if (currentLevel.getTimeLimit () > 0) {
					background.color = new Color32 (245, 210, 141, 255);
					backgroundTop.color = new Color32 (234, 160, 12, 255);
					backgroundLine.color = new Color32 (66, 54, 136, 255);
				} else {
					background.color = new Color32 (245, 210, 141, 255);
					backgroundTop.color = new Color32 (234, 160, 12, 255);
					backgroundLine.color = new Color32 (66, 54, 136, 255);
				}
				circle.sprite = Resources.Load<Sprite>("Sprites/Icons/img_circle_55_blue");
			break;
		// An unknown state changes nothing but the two texts below.
		default:
			break;
		}
		multiplier.text = "x" + multiplierNumber.ToString ();
		// Day numbers are zero-based, so day 0 is labeled with the localized title followed by
		// "1".
		dayMultiplier.text = GameManager.instance.localeGetTextByKey ("txt_day_title") + " " + (dayNumber + 1).ToString ();
	}
}
