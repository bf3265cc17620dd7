using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

/// <summary>
/// Class <c> BoardLevelFailPopUp </c> is used when the level fails, and the player decides to not use continue.
/// It plays the failing animation for both worchy and the entire popup.
/// Both close and replay button are only displayed after the failing animation was finished.
/// </summary>
public class BoardLevelFailPopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Image topBackground;
    public Image bottomBackground;

    public GameObject completedWorchy;
    public GameObject destroyedWorchy;
    
    public Animator worchyAnimation;

    public UIElement closeButton;
    public UIElement replayButton;

    private Level level;

    public void setUp()
    {
        // The buttons and the destroyed worchy stay hidden until onWorchyAnimationFinished runs.
        // This stops the player from leaving before the fail animation ends.
        level = GameManager.instance.levelGetCurrentLevelInformation();
        closeButton.Hide(true);
        replayButton.Hide(true);
        destroyedWorchy.SetActive(false);
        setLevelType();
    }

    #region  Level Type Methods

    private void setLevelType()
    {
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + this.level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + this.level.getTypeBoard());
    }
    #endregion

    #region  Animation Event Methods

    /// <summary>
    /// Method <c> onInAnimationFinished </c> is called after the in animation is finished to enable the grey screen behind the popup.
    /// It also launches the worchy animation.
    /// </summary>
    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
        runWorchyAnimation();
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    /// <summary>
    /// Method <c> runWorchyAnimation </c> makes the worchy play the falling apart animation
    /// </summary>
    public void runWorchyAnimation()
    {
        // The string must match an Animator state name, otherwise nothing plays and the buttons
        // never appear.
        worchyAnimation.Play("WorchyFailedAnimation");
    }

    /// <summary>
    /// Method <c> onWorchyAnimationFinished </c> is called after the worchy has finished the falling apart animation.
    /// It enables the detroyed worchy, disables the normal worchy and shows both buttons.
    /// </summary>
    public void onWorchyAnimationFinished()
    {
        // Swaps the intact worchy for the destroyed one, then shows both buttons.
        destroyedWorchy.SetActive(true);
        completedWorchy.SetActive(false);
        closeButton.Show(false);
        replayButton.Show(false);
    }
    #endregion

    #region  Button Callback Methods

    public void onReplayButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnReplayLevelFailed();
    }

    public void onCloseButtonClicked()
    {
        var uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager levelUIManager = (UIManager) uiManager.GetComponent(typeof(UIManager));
        levelUIManager.onTapOnQuitLevelFailed();
    }
    #endregion
}
