/*
 * Runs the settings menu. On Start it moves the settings panel down by its own height and the
 * language panel left by its own width. It then builds the language flag buttons and sets the
 * sound and notification "disabled" icons from GameManager's stored settings. Each panel is shown
 * or hidden by flipping an "isHidden" bool on its Animator, and hiding the settings panel also
 * hides the language panel. For each toggle, the disable icon's enabled state is the source of
 * truth, and its inverse is saved back to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
	public Animator contentPanel = null;
	public Animator contentPanelLanguage = null;
	public GameObject langButtonSprite = null;
	public GameObject langButtonPrefab = null;
	public GameObject contentLanguageButtons = null;
	public Image audioButtonDisableIcon = null;
	public Image notificationsButtonDisableIcon = null;
	// Use this for initialization
	void Start ()
	{
		var rectTransform = contentPanel.gameObject.transform as RectTransform;
		var panelPosition = rectTransform.anchoredPosition;
		// Shift down by the panel's own height. For example, a 400-tall panel at y 0 ends at y
		// -400.
		panelPosition.y -= rectTransform.rect.height;
		rectTransform.anchoredPosition = panelPosition;

		var rectTransformLanguage = contentPanelLanguage.gameObject.transform as RectTransform;
		var languagePanelPosition = rectTransformLanguage.anchoredPosition;
		languagePanelPosition.x -= rectTransformLanguage.rect.width;
		rectTransformLanguage.anchoredPosition = languagePanelPosition;

		assignLanguageFlags (GameManager.instance.settingGetLanguage ());

		if (GameManager.instance.settingGetSound () == true) {
			audioButtonDisableIcon.enabled = false;
		} else {
			audioButtonDisableIcon.enabled = true;
		}

		if (GameManager.instance.settingGetNotifications () == true) {
			notificationsButtonDisableIcon.enabled = false;
		} else {
			notificationsButtonDisableIcon.enabled = true;
		}
	}

	/// <summary>
	/// Destroys the old buttons, shows the flag for lang on the main button, then adds one button
	/// for each other entry in the semicolon-separated LANGUAGE_LIST. For example, the list
	/// "en;es;fr" with lang "es" gives buttons for en and fr. A language listed twice gets two
	/// buttons.
	/// </summary>
	public void assignLanguageFlags(string lang) {
		EmptyContentLanguageButtons ();
		langButtonSprite.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprites/Icons/img_flag_" + lang);
		string[] listLanguages = GameManager.LANGUAGE_LIST.Split (';');
		foreach (var item in listLanguages) {
			if (item != lang) {
				GameObject newLangButton = Instantiate (langButtonPrefab);
				LanguageButton newLangButtonScript = newLangButton.GetComponent<LanguageButton> ();
				newLangButtonScript.setLanguage (item);
				newLangButton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprites/Icons/img_flag_" + item);
				// Passing false for worldPositionStays keeps the prefab's local layout under the
				// new parent instead of keeping its world position.
				newLangButton.transform.SetParent (contentLanguageButtons.GetComponent<Transform>(), false);
			}
		}
	}

	private void EmptyContentLanguageButtons() {
		foreach (Transform child in contentLanguageButtons.transform) {
			// Unity defers Destroy to the end of the frame, so the old children still exist while
			// the new buttons are being added.
			GameObject.Destroy(child.gameObject);
		}
	}

	public void ToggleSettingsMenu()
	{
		// Enabling the Animator here is what lets closeSettingsMenu tell whether the menu was ever
		// opened.
		contentPanel.enabled = true;
		bool isHidden = contentPanel.GetBool("isHidden");
		// isHidden false means the panel is showing and this call closes it, so the language panel
		// is closed along with it.
		if (isHidden == false) {
			contentPanelLanguage.SetBool ("isHidden", true);
		}
		contentPanel.SetBool("isHidden", !isHidden);
	}

	public void closeSettingsMenu() {
		// Only ToggleSettingsMenu enables this Animator, so a disabled Animator means the menu was
		// never opened and there is nothing to close.
		if (!contentPanel.enabled) {
			return;
		}
		bool isHidden = contentPanel.GetBool ("isHidden");
		if (isHidden == false) {
			contentPanelLanguage.SetBool ("isHidden", true);
			contentPanel.SetBool("isHidden", !isHidden);
		}
	}

	public void ToggleLanguageMenu()
	{
		contentPanelLanguage.enabled = true;
		bool isHidden = contentPanelLanguage.GetBool("isHidden");
		contentPanelLanguage.SetBool("isHidden", !isHidden);
		GameManager.instance.debugEvents ("Show content language");
	}


	// ************************* Sound stuff

	public void checkStatusSound() {
		// A visible disable icon means the feature is off, so after the flip the setting saved is
		// the inverse of the icon.
		audioButtonDisableIcon.enabled = !audioButtonDisableIcon.enabled;
		GameManager.instance.settingChangeSound (!audioButtonDisableIcon.enabled);
		// SoundManager re-reads the stored setting, so this call must come after the setting is
		// saved.
		SoundManager.SM.checkIfSoundEnabled ();
	}

	// ************************ Notifications stuff
	public void checkStatusNotifications() {
		notificationsButtonDisableIcon.enabled = !notificationsButtonDisableIcon.enabled;
		GameManager.instance.settingChangeNotifications (!notificationsButtonDisableIcon.enabled);
	}
}
