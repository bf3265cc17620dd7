/*
 * Shows a message popup: setUp fills the text and hides the backdrop, the animation callbacks
 * toggle the backdrop, and the button reports to the UIManager found by tag.
 */
using System;
using UnityEngine;
using TMPro;

public class MainMenuMessagePanel : MonoBehaviour {

	public GameObject greyBackground;
	public TextMeshProUGUI txtMessage;

	public void setUp(String messageParam)
	{
		greyBackground.SetActive (false);
		txtMessage.text = messageParam;
	}

	public void onInAnimationFinished()
	{
		greyBackground.SetActive (true);
	}

	public void onOutAnimationStarted()
	{
		greyBackground.SetActive (false);
	}

	public void onButtonClicked()
	{
		GameObject go = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiMan = (UIManager)go.GetComponent(typeof(UIManager));

		uiMan.onTapOnContinueFromMessagePanel ();
	}

}
