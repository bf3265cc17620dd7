/*
 * Displays the word being selected in a bar whose width follows its letter count, and keeps a
 * separate stored word value. It also moves the bar up, or back down, when the word-hint power-up
 * is switched on or off.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BoardSelectedWordBar : MonoBehaviour
{
    public static int scaleFactor = 30;

    public RectTransform wordBar;
    public TextMeshProUGUI wordText;

    private string value;

    private Vector3 initialPosition;

    private void Start()
    {
        initialPosition = wordBar.localPosition;
        wordText.text = System.String.Empty;
        value = System.String.Empty;
    }

    public void setWordToDisplay(string valueParam)
    {
        wordText.text = valueParam;

        // One- and two-letter words get a fixed width of 1.32 × 30 = 39.6. Otherwise the width is
        // length × 0.65 × 30, so 5 letters give 97.5 and an empty string gives 0.
        if(valueParam.Length <= 2 && valueParam.Length > 0)
        {
            wordBar.sizeDelta = new Vector2(1.32f * scaleFactor, wordBar.sizeDelta.y);
        }
        else
        {
            wordBar.sizeDelta = new Vector2(valueParam.Length * 1f * 0.65f * scaleFactor, wordBar.sizeDelta.y);
        }
    }

    public void setWordValue(string val)
    {
        value = val;
    }

    public void setPosition(bool isWordHintPowerUpActive)
    {
        // Stops any slide that is still running, so it cannot undo the new position.
        wordBar.DOKill();
        if(isWordHintPowerUpActive)
        {
            // With the hint active, the bar jumps at once to 75 units above where it started, and
            // x goes back to its starting value.
            wordBar.localPosition = new Vector3(initialPosition.x, initialPosition.y + 75, initialPosition.z);
        }
        else
        {
            // With the hint off, the bar waits 0.75 s and then slides back to its starting height
            // over 0.5 s, keeping its current x and z.
            wordBar.DOLocalMove(new Vector3(wordBar.localPosition.x, initialPosition.y, wordBar.localPosition.z), 0.5f).SetDelay(0.75f);
        }
    }

    public string getWordToDisplay()
    {
        return wordText.text;
    }

    public string getWordValue()
    {
        return value;
    }
}
