/*
 * Runs the shape-unlocked celebration as a chain of animation callbacks. Once the panel is in, the
 * backdrop and worchyUIElement appear; when that element finishes, the pop-up shows and confetti
 * starts half a second later; when the pop-up finishes, the shape icon fills up to the pack's
 * progress. setUp must be called first, because it caches the current level that every later step
 * reads and resets both child elements and the claim panels. Claiming credits the pack's
 * hard-currency reward once and swaps the bottom panels two seconds later. The Next and share
 * buttons are forwarded to the UIManager found by tag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardShapeUnlockedPopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Image topBackground;
    public Image bottomBackground;
    public UIElement worchyUIElement;
    public UIElement popupUIElement;

    public Image shapeIcon;
    public Image shapeFilledIcon;

    public GameObject bottomPanelBeforeClaim;
    public GameObject bottomPanelAfterClaim;
    public UIEffect claimEffect;
    
    public GameObject confettiEffect;

    private Level level;

    public void setUp()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();

        // Both child elements start hidden, so the Show calls in the later callbacks can reveal
        // them in order.
        worchyUIElement.Hide(true);
        popupUIElement.Hide(true);

        // An inactive claim effect means the reward has not been claimed yet, and
        // onClaimButtonPressed uses this as its guard.
        claimEffect.gameObject.SetActive(false);
        bottomPanelBeforeClaim.SetActive(true);

        setUpLevelType();
        setUpShape();

        bottomPanelAfterClaim.SetActive(false);
    }

    private void setUpLevelType()
    {
        topBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_t_" + level.getTypeBoard());
        bottomBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_p_b_" + level.getTypeBoard());
    }
    private void setUpShape()
    {
        // The level ID divided by 1000 is the value passed to every pack lookup, so level 2014
        // gives 2.
        shapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000) + "_filled");
        // The fill starts empty so that onPopUpAnimationFinished can tween it up from 0.
        shapeIcon.GetComponent<Scrollbar>().size = 0;
    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
        worchyUIElement.Show();
    }
    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    public void onWorchyAnimationFinished()
    {
        popupUIElement.Show();
        StartCoroutine(runConfettiAnimation(0.5f));
    }

    public void onPopUpAnimationFinished()
    {
        float shapeToDisplayPercent = GameManager.instance.progressionGetFillAmountPerPack(level.getLevelID() / 1000);

        // Fractions just under full are capped at 0.85 and small nonzero ones are raised to 0.2,
        // so partial progress never looks complete or empty. Exactly 0 and exactly 1 pass through
        // unchanged.
        if(shapeToDisplayPercent < 1f && shapeToDisplayPercent > 0.85f)
        {
            shapeToDisplayPercent = 0.85f;
        }
        else if (shapeToDisplayPercent > 0f && shapeToDisplayPercent < 0.2f)
        {
            shapeToDisplayPercent = 0.2f;
        }

        // Maps the fraction into the shape's own min–max fill range. For example, 0.9 is first
        // capped to 0.85, and with limits 0.1 and 0.9 it becomes 0.85 × 0.8 + 0.1 = 0.78.
        float filled = shapeToDisplayPercent * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        
        // An unlocked shape is drawn completely full, whatever fill was computed.
        if(GameManager.instance.packIsShapeUnlocked(level.getLevelID() / 1000))
        {
            filled = 1f;
        }

        // Animates the scrollbar size from 0 to the target fill over one second.
        DOTween.To(x => { shapeIcon.GetComponent<Scrollbar>().size = x; }, 0, filled, 1.00f);
    }

    private IEnumerator runConfettiAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        confettiEffect.SetActive(true);
    }

    public void onClaimButtonPressed()
    {
        // claimed already: the reward is on its way
        if (claimEffect.gameObject.activeSelf)
            return;

        claimEffect.gameObject.SetActive(true);

        // The reward is credited immediately, because a coroutine runs up to its first yield
        // inside StartCoroutine; only the panel swap waits the 2 seconds.
        StartCoroutine(afterClaimAnimation(2f));
    }

    private IEnumerator afterClaimAnimation(float delay)
    {
        int reward = GameManager.instance.packGetHardCurrencyRewards(level.getLevelID() / 1000);
        GameManager.instance.playerAddHardCurrencyBalance(reward);
        GameManager.instance.submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "shapeUnlocked", reward);
        GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "shapeUnlocked", reward);

        yield return new WaitForSeconds(delay);
        bottomPanelBeforeClaim.SetActive(false);
        bottomPanelAfterClaim.SetActive(true);
    }

    public void onNextButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnNextShapeUnlockedPopUp();
    }

    public void onFacebookButtonClicked()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnFacebookShareOnShapeUnlocked();
    }

    public void onTwitterButtonClicked()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnTwitterShareOnShapeUnlocked();
    }
}
