using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class LanguageButton : MonoBehaviour {

	private UIManager uiMan;

	private string language;

	// Use this for initialization
	void Start () {
		GameObject tmp = GameObject.FindGameObjectWithTag("UIManager");
		uiMan = (UIManager)tmp.GetComponent(typeof(UIManager));
	}

	public void setLanguage(string l){
		language = l;
	}

	public string getLanguage(){
		return language;
	}

	public void onClickOnLanguageButton(){
		uiMan.onTapOnLanguage(language);
	}
}
