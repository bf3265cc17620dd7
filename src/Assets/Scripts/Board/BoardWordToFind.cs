/*
 * Tracks one word the player must find on the board: its real letters, the text shown for it,
 * whether it is found, and the ordered board cells it covers, plus flags for hidden-word, arcade
 * and rush play. One of the two setup methods must run first; each instantiates the panel prefab
 * and keeps its BoardWordToFindElement, which every later display change is pushed to. The shown
 * text can differ from the real value: hidden words and hidden letters put '-' in place of
 * characters, and uncovering copies the letter at the same index back from the real value. The
 * found, arcade and rush calls update these flags and forward the change to the panel.
 */
using System.Collections.Generic;
using System.Linq;

public class BoardWordToFind
{
	private string value;
	private string valueToShow;
	private bool found;
	private bool inverted;
	/// <summary>
	/// Cells in the word's reading order; the start and end getters read the first and last
	/// entries, so they throw on an empty or unassigned list.
	/// </summary>
	private List<BoardCreator.WordPosition.coordinates> position;
	private bool hiddenWord;
	private BoardWordToFindElement wordPanel;
	private bool initialized;
	private bool isArcadeActiveWord;
	private bool isArcadeDummy;
	private bool isRushActiveWord;

	public BoardWordToFind() {

	}

	/// <summary>
	/// For an arcade dummy the word is marked found with the dummy text and setup stops early, so
	/// configValues is not read and inverted and position are not assigned here.
	/// </summary>
	public void initialSetup(BoardCreator.WordPosition configValues, UnityEngine.GameObject boardWordToFindPanelPrefab, string dummyValue = "", bool isArcadeDummyParam = false) {
		initialized = true;
		UnityEngine.GameObject wordPanelGameObject = UnityEngine.Object.Instantiate(boardWordToFindPanelPrefab);
		wordPanel = wordPanelGameObject.GetComponent<BoardWordToFindElement>();
		
		hiddenWord = false;
		isArcadeActiveWord = false;
		isArcadeDummy = isArcadeDummyParam;
		isRushActiveWord = false;
		if (isArcadeDummy) {
			found = true;
			value = valueToShow = dummyValue;
			return;
		}
		found = false;
		value = valueToShow = configValues.getValue();
		inverted = configValues.getInverted();

		this.position = new List<BoardCreator.WordPosition.coordinates>();
		// Inserting each cell at index 0 reverses the list: configured cells A, B, C become C, B,
		// A, so index 0 is where the word starts, while value keeps the configured letters.
		if (inverted) {
			foreach (BoardCreator.WordPosition.coordinates singlePosition in configValues.getPosition()) {
				this.position.Insert(0, singlePosition);
			}
		}
		else {
			this.position.AddRange(configValues.getPosition());
		}
	}

	/// <summary>
	/// Inverted data is handled the other way round here: the letters are reversed ("ABC" becomes
	/// "CBA") and the cells keep their configured order; the dummy, arcade and rush flags are left
	/// as they are.
	/// </summary>
	public void initialSetupFromFile(BoardCreator.WordPosition configValues, UnityEngine.GameObject boardWordToFindPanelPrefab) {
		UnityEngine.GameObject wordPanelGameObject = UnityEngine.Object.Instantiate(boardWordToFindPanelPrefab);
		wordPanel = wordPanelGameObject.GetComponent<BoardWordToFindElement>();

		found = false;

		initialized = true;
		inverted = configValues.getInverted();
		if (inverted) {
			char[] charArray = configValues.getValue().ToCharArray();
			System.Array.Reverse(charArray);
			value = new string(charArray);
		}
		else {
			value = configValues.getValue();
		}
		position = new List<BoardCreator.WordPosition.coordinates>();
		position.AddRange(configValues.getPosition());
		hiddenWord = false;
		valueToShow = value;
	}

	/// <summary>
	/// Rebuilds the cells with the same reversal as initialSetup, reusing the existing list, so a
	/// setup that created position must have run; value, shown text and found state are kept.
	/// </summary>
	public void setupAfterReset(BoardCreator.WordPosition configValues) {
		inverted = configValues.getInverted();
		position.Clear();
		if (inverted) {
			foreach (BoardCreator.WordPosition.coordinates singlePosition in configValues.getPosition()) {
				this.position.Insert(0, singlePosition);
			}
		}
		else {
			this.position.AddRange(configValues.getPosition());
		}
	}

	public bool isInitialized() {
		if (initialized) {
			return true;
		}
		return false;
	}

	public void setValue(string valueParam) {
		value = valueToShow = valueParam;
		setWordPanelValueToShow();
	}

	public string getValue() {
		return value;
	}

	public void setValueToShow(string valueParam) {
		valueToShow = valueParam;
		setWordPanelValueToShow();
	}

	public string getValueToShow() {
		return valueToShow;
	}

	public int getInitialPositionRow() {
		return this.position[0].px;
	}

	public int getInitialPositionCol() {
		return this.position[0].py;
	}

	public int getFinalPositionRow() {
		return this.position[this.position.Count - 1].px;
	}

	public int getFinalPositionCol() {
		return this.position[this.position.Count - 1].py;
	}

	public bool isFound() {
		return found;
	}

	/// <summary>
	/// The panel is given the real value, so any dashes in the shown text are replaced; a rush word
	/// also has its rush state closed through setRushWordFound.
	/// </summary>
	public void setFound(bool runAnimation) {
		found = true;
		wordPanel.setWordValue(value);
		wordPanel.onWordFound(runAnimation);
		if (isArcadeActiveWord) {
			isArcadeActiveWord = false;
		}
		if (isRushActiveWord) {
			setRushWordFound();
		}
	}

	public void setUpWordPanel() {
		wordPanel.setUp(GameManager.instance.levelGetCurrentLevelInformation(), this, valueToShow, hiddenWord);
	}

	public BoardWordToFindElement getWordPanel() {
		return wordPanel;
	}

	public void activateWordPanel(bool active) {
		if (wordPanel != null) {
			wordPanel.gameObject.SetActive(active);
		}
	}

	public void setWordPanelRealValue() {
		if (wordPanel != null) {
			wordPanel.setWordValue(value);
		}
	}

	public void setWordPanelValueToShow() {
		if (wordPanel != null) {
			wordPanel.setWordValue(valueToShow);
		}
	}

	public void setWordPanelHiddenWordFreeHintEnabled() {
		if (wordPanel != null) {
			wordPanel.hiddenWordFreeHintIconEnabled();
		}
	}

	public void setWordPanelHiddenWordFreeHintDisabled() {
		if (wordPanel != null) {
			wordPanel.hiddenWordFreeHintIconDisabled();
		}
	}

	public bool isHiddenWord() {
		return hiddenWord;
	}

	/// <summary>
	/// Masks only words not yet found, using one dash per shown character; passing false does not
	/// restore the letters, but the panel is refreshed either way.
	/// </summary>
	public void setHiddenWord(bool hiddenWordParam) {
		hiddenWord = hiddenWordParam;
		if (hiddenWord && !found) {
			string newWordValue = string.Empty;
			for (int i = 0; i < valueToShow.Length; i++) {
				newWordValue += "-";
			}
			valueToShow = newWordValue;
		}
		setWordPanelValueToShow();
	}

	public int getNumberOfCoveredLettersInHiddenWord() {
		int numberCovered = 0;
		for (int i = 0; i < valueToShow.Length; i++) {
			if (valueToShow[i] == '-') {
				numberCovered ++;
			}
		}
		return numberCovered;
	}

	/// <summary>
	/// At least one '-' must remain, or the random retry loop never finds an index to uncover;
	/// getNumberOfCoveredLettersInHiddenWord tells callers whether one does.
	/// </summary>
	public void hiddenWordUncoverLetter() {
		int letterIndex = UnityEngine.Random.Range(0, valueToShow.Length);
		while (valueToShow[letterIndex] != '-') {
			letterIndex = UnityEngine.Random.Range(0, valueToShow.Length);
		}
		string newWordValue = string.Empty;
		for (int i = 0; i < valueToShow.Length; i++) {
			if (i == letterIndex) {
				newWordValue += value[i].ToString();
			}
			else {
				newWordValue += valueToShow[i].ToString();
			}
		}
		valueToShow = newWordValue;
		setWordPanelValueToShow();
	}

	public void setUpHiddenLetters() {
		if (GameManager.instance.levelGetRatioHiddenLetters(GameManager.instance.levelGetCurrentLevelID()) > 0) {
			// The ratio is a percentage and the count is truncated: 7 letters at 30% gives
			// (int)2.1 = 2 hidden letters.
			int numLettersToHide = (int)(value.Length * (GameManager.instance.levelGetRatioHiddenLetters(GameManager.instance.levelGetCurrentLevelID()) / 100.0));
			valueToShow = value;
			for (int i = 0; i < numLettersToHide; i++) {
				int index = UnityEngine.Random.Range(0, value.Length);
				// Retrying on an existing dash makes each pass hide a different index, so exactly
				// numLettersToHide letters end up hidden.
				while (valueToShow[index] == '-') {
					index = UnityEngine.Random.Range(0, value.Length);
				}
				char[] array = valueToShow.ToCharArray();
				array[index] = '-';
				valueToShow = new string(array);
			}
		}
		else {
			valueToShow = value;
		}
		setWordPanelValueToShow();
	}

	/// <summary>
	/// Hides the arcade graphic; the panel's own isArcadeWordActive treats a hidden graphic as
	/// active.
	/// </summary>
	public void setArcadeReady() {
		wordPanel.setArcadeGraphic(false);
		isArcadeActiveWord = true;
	}

	public bool isArcadeWordActive() {
		return isArcadeActiveWord;
	}

	public bool isArcadeDummyWord() {
		return isArcadeDummy;
	}

	public bool isRushWordActive() {
		return isRushActiveWord;
	}

	/// <summary>
	/// Rush uses either a countdown (this call) or a blur (setRushBlurLevel); both flag the word so
	/// that setFound closes its rush state.
	/// </summary>
	public void setRushTime(int time) {
		isRushActiveWord = true;
		wordPanel.setRushModeTimerActive(time);
	}

	public void setRushBlurLevel(float blurLevel) {
		isRushActiveWord = true;
		wordPanel.setBlurLevel(blurLevel);
	}

	public void setRushWordFound() {
		isRushActiveWord = false;
		wordPanel.setRushModeInactive();
	}
}
