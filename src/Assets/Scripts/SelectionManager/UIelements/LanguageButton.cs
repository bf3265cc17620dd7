/*
 * Keeps a language string set through setLanguage and, on click, hands it to the UIManager that
 * Start finds by tag.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class LanguageButton : MonoBehaviour {

	private UIManager uiMan;

	private string language;

	// Use this for initialization
	void Start () {
		// An object tagged UIManager must exist in the scene, or this lookup yields null and the
		// next line throws.
		GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
		uiMan = (UIManager)uiManagerObject.GetComponent(typeof(UIManager));
	}

	public void setLanguage(string languageParam){
		language = languageParam;
	}

	public string getLanguage(){
		return language;
	}

	public void onClickOnLanguageButton(){
		uiMan.onTapOnLanguage(language);
	}
}
