/*
 * Slides worchyPanel from its starting x to 210 while raising the blur material's _Size from 0 to
 * 3, both over animTime seconds, and repeats this until onFinalAnimation is called. Start only
 * records the start x, so onStartAnimation has to be called once to begin the first slide.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialRush : MonoBehaviour
{
    public GameObject worchyPanel;
	public Image blurEffect;

    private float startX;
    private static float finalX = 210f;
	public float animTime = 4f;
	private bool isAnimating = true;

    void Update()
    {	
        if (worchyPanel.transform.localPosition.x >= finalX && isAnimating)
        {
			// Once the panel reaches 210, a zero-length tween sets x to 0 and a new slide starts,
			// so the loop keeps going while isAnimating is true.
			DOTween.To(applyX, finalX, 0f, 0f);
			onStartAnimation();
        }
    }

    // Use this for initialization
    void Start()
    {
		isAnimating = true;
        startX = worchyPanel.transform.localPosition.x;
    }
	
    public void onStartAnimation()
    {
        DOTween.To(applyX, startX, finalX, animTime);
		DOTween.To(applyBlur, 0f, 3f, animTime);
    }

    public void onFinalAnimation()
    {
        isAnimating = false;
		
		blurEffect.material.SetFloat("_Size", 0.0f);
    }
	
	void applyBlur(float value)
    {
		// The isAnimating check stops a blur tween that is still running from overwriting the
		// reset to 0 made in onFinalAnimation.
		if(isAnimating)
			blurEffect.material.SetFloat("_Size", value);
    }

    void applyX(float xParam)
    {
        worchyPanel.transform.localPosition = new Vector3(xParam, worchyPanel.transform.localPosition.y);
    }
}
