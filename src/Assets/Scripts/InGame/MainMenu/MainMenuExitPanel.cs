/*
 * Runs the exit popup. The stay and quit buttons record the choice and start the hide animation.
 * When that animation ends, the choice goes to the UIManager found by tag. The grey backdrop is
 * shown only between the end of the in-animation and the start of the out-animation.
 */
using System;
using UnityEngine;

public class MainMenuExitPanel : MonoBehaviour {

	public GameObject greyBackground;

	private String action = String.Empty;

	public void onInAnimationFinished()
	{
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted()
	{
		greyBackground.SetActive (false);
	}

	public void onOutAnimationFinished()
	{
		GameObject go = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiMan = (UIManager)go.GetComponent(typeof(UIManager));

		// Any value other than "stay" counts as quit, including the initial empty string if no
		// button was pressed.
		if (action == "stay") {
			uiMan.onTapOnNoOnExitPopUp();
		} else {
			uiMan.onTapOnYesOnExitPopUp();
		}
	}

	public void onStayButtonClicked()
	{
		action = "stay";
		gameObject.GetComponent<DoozyUI.UIElement> ().Hide (false);
	}

	public void onQuitButtonClicked()
	{
		action = "quit";
		gameObject.GetComponent<DoozyUI.UIElement> ().Hide (false);
	}
		
}
