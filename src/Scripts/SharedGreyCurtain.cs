/*
 * Controls a DoozyUI grey overlay. onShowUp shows it, and the animation callbacks turn the grey
 * background on and off. When the hide animation finishes, GameManager is told to dispose of the
 * curtain. The continue button reports to GameManager's ad safeguard.
 */
using UnityEngine;

public class SharedGreyCurtain : MonoBehaviour {

	public GameObject greyBackground = null;
	public GameObject continueButton = null;

	public void onShowUp(bool continueButtonActive = false) {
		this.GetComponent<DoozyUI.UIElement>().Show(true);
		if (!continueButtonActive) {
			// Destroying the button is permanent, so a later onShowUp(true) on the same curtain
			// has no continue button to show.
			Destroy (continueButton);
		}
	}

	public void onCloseDown() {
		this.GetComponent<DoozyUI.UIElement>().Hide(false);
	}

	public void onInAnimationFinished() {
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted() {
		greyBackground.SetActive (false);
	}

	public void onOutAnimationFinished() {
		GameManager.instance.onDestroyGreyCurtain();
	}

	public void onContinueButtonClicked() {
		GameManager.instance.adsSafeGuardActivated();
	}

}
