/*
 * Keeps a TextMeshPro label showing the localized text whose key is its GameObject's name, and
 * refreshes it on each language change while enabled.
 */
using UnityEngine;
using TMPro;

public class LocalizationManager : MonoBehaviour
{
    TextMeshProUGUI text;

    void OnEnable()
    {
        GameManager.languageChanged += changeText;
        // text is still null on the first enable because Start has not run yet. Later re-enables
        // refresh at once to catch a language change missed while disabled.
        if (text != null)
            changeText();
    }

    void OnDisable()
    {
        GameManager.languageChanged -= changeText;
    }

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();

        text.text = GameManager.instance.localeGetTextByKey(gameObject.name);
    }

    public void changeText ()
    {
        text.text = GameManager.instance.localeGetTextByKey(gameObject.name);
    }
}
