/*
 * Fills one help card with an icon and a text, then hides it at once and shows it again after the
 * given delay in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using TMPro;

public class HelpViewComponent : MonoBehaviour
{    

	public UIElement helpComponent;
	public Image helpIcon;
	public TextMeshProUGUI helpText;

	public void setUp(Sprite helpIconParam, string helpTextParam, float delay){
		helpIcon.sprite = helpIconParam;
		helpText.text = helpTextParam;
		StartCoroutine(runStartAnimation(delay));
	}

	/// <summary>
	/// Hiding first keeps the card out of view while the delay runs.
	/// </summary>
	private IEnumerator runStartAnimation(float delay){
		helpComponent.Hide(true);
		yield return new WaitForSeconds(delay);
		helpComponent.Show(false);
	}
}
