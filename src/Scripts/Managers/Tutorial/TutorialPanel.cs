/*
 * Shows a tutorial panel's grey backdrop once its show animation ends and hides the backdrop when
 * its hide animation starts. The continue button starts that hide, and when the hide finishes the
 * panel reports its tutorialStep to the UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class TutorialPanel : MonoBehaviour
{
    public GameObject greyBackground;
    public TutorialController.TutorialStep tutorialStep;

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }
    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }
    
    public void onOutAnimationFinished()
    {
        // The UIManager is looked up by tag on every close, so an object tagged "UIManager" that
        // carries that component must exist in the scene.
        GameObject uiManagerRef = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = uiManagerRef.GetComponent(typeof(UIManager)) as UIManager;
        uiManager.onTapOnContinueTutorial(tutorialStep);
    }
    
    public void onContinueButtonClicked()
    {
        UIElement uiElement = GetComponent(typeof(UIElement)) as UIElement;
        uiElement.Hide(false);
    }
}
