using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

/// <summary>
/// Class <c> BoardPausePopUp </c> is used to handle the pause menu.
/// This menu allows the player to close the menu (continue the game), quit and return to the main menu, replay the current level from the beginning and activate/deactivate audio source.
/// </summary>
public class BoardPausePopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Image topBackground;
    public Image bottomBackground;

    public GameObject buttonsArea;
    
    public Image soundCheck;

    private Level level;

    #region Set Up Methods
    public void setUp()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();
        // The buttons stay inactive until the in animation finishes, so they can't be tapped while
        // the popup is still moving in.
        buttonsArea.SetActive(false);
        setColor();
        checkStatusSound();
    }

    /// <summary>
    /// Method <c> setColor </c> used to handle background color according to the game play mode.
    /// </summary>
    private void setColor()
    {
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + this.level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + this.level.getTypeBoard());
    }

    /// <summary>
    /// Method <c> checkStatusSound </c> is used to handle the visibility of the icon representing the game state sound, depending if the player has sound enabled in the menu.
    /// </summary>
    public void checkStatusSound()
    {
        // soundCheck is the muted marker, so it is shown when sound is off and hidden when sound
        // is on.
        if (GameManager.instance.settingGetSound() == true)
        {
            soundCheck.enabled = false;
        }
        else
        {
            soundCheck.enabled = true;
        }
    }
    #endregion

    #region  Animation Event Methods

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
        buttonsArea.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }
    #endregion
    
    #region Button Callback Methods

    public void onCloseButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnContinuePause();
    }

    public void onQuitButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnQuitPause();
    }

    public void onReplayButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnReplayPause();
    }

    public void onSoundButtonPressed()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnSoundPause();
    }
    #endregion
}
