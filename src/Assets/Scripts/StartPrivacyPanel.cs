/*
 * Shows the privacy consent popup at start and records the player's acceptance. setUp shows the
 * panel and logs it; the terms and privacy buttons log and open the matching web pages. Accept
 * hides the panel, and once its hide animation ends the acceptance is saved and player setup
 * continues.
 */
using UnityEngine;

public class StartPrivacyPanel : MonoBehaviour {

	public StartPrivacyPanel () {

	}
		
	public void setUp() {

		this.gameObject.GetComponent<DoozyUI.UIElement> ().Hide (true);
		this.gameObject.GetComponent<DoozyUI.UIElement> ().Show (false);
		// The player's session count goes in as the analytics label.
		GameManager.instance.submitGoogleAnalytics (false, "Privacy", "Presented", GameManager.instance.playerGetNumberOfSession ().ToString(), 1);
	}

	public void onOutAnimationFinished() {
		// Stored through ZPlayerPrefs before GameManager continues player setup.
		ZPlayerPrefs.SetInt ("settings_privacy_accepted", 1);
		GameManager.instance.startPlayerSetupReady (false, false, true);
		// Removes only this component; the GameObject stays.
		Destroy (this);
	}


	public void onTermsButtonClicked() {
		GameManager.instance.submitGoogleAnalytics (false, "Privacy", "Terms", GameManager.instance.playerGetNumberOfSession ().ToString(), 1);
		Application.OpenURL ("https://www.game-studio.example/terms-of-service.html");
	}

	public void onprivacyButtonClicked() {
		GameManager.instance.submitGoogleAnalytics (false, "Privacy", "Privacy", GameManager.instance.playerGetNumberOfSession ().ToString(), 1);
		Application.OpenURL ("https://www.game-studio.example/about-your-privacy.html");
	}

	public void onAcceptButtonClicked() {
		// Acceptance is recorded in onOutAnimationFinished, when this hide animation ends.
		this.gameObject.GetComponent<DoozyUI.UIElement> ().Hide (false);
		GameManager.instance.submitGoogleAnalytics (false, "Privacy", "Accepted", GameManager.instance.playerGetNumberOfSession ().ToString(), 1);
	}
}
