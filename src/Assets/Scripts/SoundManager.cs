/*
 * Plays the game's music and sound effects from a single object that survives scene loads. Awake
 * keeps the first instance and destroys later copies. Start binds the object's AudioSource
 * components, by their order, to named sounds and matches DoozyUI's sound and music flags and
 * master volume to the saved sound setting. Update watches the active scene name and switches the
 * looping background track for "Board" and "MainMenu". Every play method returns silently while
 * sound is disabled, and checkIfSoundEnabled re-applies the setting when it changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using TMPro;
using DoozyUI;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Shared instance, assigned in Awake by the first SoundManager created.
	/// </summary>
	public static SoundManager SM;

	private AudioSource sndMainMenuBackground;
	private AudioSource sndBoardBackground;
	private AudioSource sndClick;
	private AudioSource sndLevelCompleted;
	private AudioSource sndLevelFailed;
	private AudioSource sndWordFound,sndWordMissed,sndHint,sndTime,sndShuffle,sndSwype,sndAchievement;
	private AudioSource sndLetter,sndOpenBox,sndPurchaseCoins,sndLevelAddExtraThings;

	/// <summary>
	/// Starts null, so the first Update always sees a scene change and starts that scene's
	/// background track.
	/// </summary>
	private string sSceneName;
	private bool soundEnabled;

	Soundy soundControl;

	public SoundManager() { }

	void Start () {

		// Needs at least sixteen AudioSources in a fixed order: 0 is the main-menu loop, 1 the
		// board loop, 2 the click and so on. Fewer components throw on indexing.
		AudioSource[] audios = GetComponents<AudioSource>();
		this.sndMainMenuBackground = audios [0];
		this.sndMainMenuBackground.loop = true;
		this.sndBoardBackground = audios [1];
		this.sndBoardBackground.loop = true;		
		this.sndClick = audios [2];
		this.sndLevelCompleted = audios [3];
		this.sndLevelFailed = audios [4];
		this.sndWordFound = audios [5];
		this.sndWordMissed = audios [6];
		this.sndHint = audios [7];
		this.sndTime = audios [8];
		this.sndShuffle = audios [9];
		this.sndSwype = audios [10];
		this.sndAchievement = audios [11];
		this.sndLetter = audios [12];
		this.sndOpenBox = audios [13];
		this.sndPurchaseCoins = audios [14];
		this.sndLevelAddExtraThings = audios [15];
		this.soundEnabled = GameManager.instance.settingGetSound();

		// DoozyUI's flags are only touched when one disagrees with the setting, and each toggle
		// flips just the flag that is wrong.
		if (this.soundEnabled == true) {
			if (DoozyUI.UIManager.Instance.isSoundOn == false || DoozyUI.UIManager.Instance.isMusicOn == false) {
				DoozyUI.UIManager.Soundy.masterVolume = 1.0f;
				if (DoozyUI.UIManager.Instance.isMusicOn == false)
					DoozyUI.UIManager.ToggleMusic ();
				if (DoozyUI.UIManager.Instance.isSoundOn == false)
					DoozyUI.UIManager.ToggleSound ();
			}
		} else {
			if (DoozyUI.UIManager.Instance.isSoundOn == true || DoozyUI.UIManager.Instance.isMusicOn == true) {
				DoozyUI.UIManager.Soundy.masterVolume = 0.0f;
				if (DoozyUI.UIManager.Instance.isMusicOn == true)
					DoozyUI.UIManager.ToggleMusic ();
				if (DoozyUI.UIManager.Instance.isSoundOn == true)
					DoozyUI.UIManager.ToggleSound ();
			}
		}



	
	}

	void Awake () {
		// A second SoundManager destroys its GameObject, so only the first keeps playing across
		// scenes.
		if (SoundManager.SM != null) {
			Destroy (this.gameObject);
		}
		else {
			SoundManager.SM = this;
		}

		DontDestroyOnLoad (this);

	}


	void Update() {

		// Comparing the scene name each frame is how scene loads are detected.
		if (this.sSceneName != SceneManager.GetActiveScene ().name) {
			
			this.sSceneName = SceneManager.GetActiveScene ().name;
			this.onChangeOfScene ();
		}

	}

	private void onChangeOfScene() {

		if (this.soundEnabled == false)
			return;

		// Scenes other than these two leave whatever is playing untouched.
		if (this.sSceneName == "Board") {
			this.stopAllAudio ();
			sndBoardBackground.Play ();
		} else if (this.sSceneName == "MainMenu") {
			this.stopAllAudio ();
			sndMainMenuBackground.Play ();
		}
			
	}

	public void stopAllAudio() {
		AudioSource[] audios = GetComponents<AudioSource>();
		foreach (AudioSource audio in audios) {
			audio.Stop ();
		}
	}

	/// <summary>
	/// Call after the sound setting changes. When enabled it restarts the current scene's
	/// background track; when disabled it stops every source. Afterwards DoozyUI's music and sound
	/// flags are flipped wherever they differ from the setting.
	/// </summary>
	public void checkIfSoundEnabled() {

		this.soundEnabled = GameManager.instance.settingGetSound();

		if (this.soundEnabled == true) {

			if (SceneManager.GetActiveScene ().name == "MainMenu")
				this.sndMainMenuBackground.Play ();
			if (SceneManager.GetActiveScene ().name == "Board")
				this.playBoardBackgroundSound ();

			if (DoozyUI.UIManager.Instance.isSoundOn == false || DoozyUI.UIManager.Instance.isMusicOn == false) {
				DoozyUI.UIManager.Soundy.masterVolume = 1.0f;

			}
		} else {
			this.stopAllAudio ();
			if (DoozyUI.UIManager.Instance.isSoundOn == true || DoozyUI.UIManager.Instance.isMusicOn == true) {
				DoozyUI.UIManager.Soundy.masterVolume = 0.0f;
			}
		}

		// Toggle calls flip the flag, so each is made only when the flag differs from
		// soundEnabled.
		if (DoozyUI.UIManager.Instance.isMusicOn != this.soundEnabled)
			DoozyUI.UIManager.ToggleMusic ();
		if (DoozyUI.UIManager.Instance.isSoundOn != this.soundEnabled)
			DoozyUI.UIManager.ToggleSound ();

	}
		

	public void playClickSound() {
		if (this.soundEnabled == false)
			return;
		sndClick.Play ();
	}

	public void playBoardBackgroundSound() {
		// Stopping comes before the setting check, so the background stops even while sound is
		// disabled.
		this.stopAllAudio ();
		if (this.soundEnabled == false)
			return;
		sndBoardBackground.Play ();
	}

	public void playHintSound() {
		if (this.soundEnabled == false)
			return;
		sndHint.Play ();
	}

	public void playTimeSound() {
		if (this.soundEnabled == false)
			return;
		sndTime.Play ();
	}

	public void playShuffleSound() {
		if (this.soundEnabled == false)
			return;
		sndShuffle.Play ();
	}

	public void playWordFoundSound() {
		if (this.soundEnabled == false)
			return;
		sndWordFound.Play ();
	}

	public void playWordMissedSound() {
		if (this.soundEnabled == false)
			return;
		sndWordMissed.Play ();
	}

	public void playSwypeSound() {
		if (this.soundEnabled == false)
			return;
		sndSwype.Play ();
	}

	/// <summary>
	/// These effects stop every source, background loop included, before playing.
	/// </summary>
	public void playLevelCompletedSound() {
		this.stopAllAudio ();
		if (this.soundEnabled == false)
			return;

		sndLevelCompleted.Play ();

	}

	public void playLevelFailedSound() {
		this.stopAllAudio ();
		if (this.soundEnabled == false)
			return;

		sndLevelFailed.Play ();

	}

	public void playAchievementSound() {
		this.stopAllAudio ();
		if (this.soundEnabled == false)
			return;

		sndAchievement.Play ();

	}

	public void playLetterSound() {
		this.stopAllAudio ();
		if (this.soundEnabled == false)
			return;
		 
		sndLetter.Play ();

	}

	public void playOpenBox() {
		if (this.soundEnabled == false)
			return;
		sndOpenBox.Play ();
	}

	public void playPurchaseCoins() {
		if (this.soundEnabled == false)
			return;

		sndPurchaseCoins.Play ();
	}

	public void playGetExtraThings() {
		if (this.soundEnabled == false)
			return;
		
		sndLevelAddExtraThings.Play ();
	}

}
