/*
 * Fills the unlock-pack pop-up with the title, price and letter sprite for a level's pack and
 * plays its opening animation. onBoardUnlockPackPlaySound plays the achievement sound only while
 * the sound setting is on.
 */
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardUnlockPackPopUp : MonoBehaviour
{
    public Animator packAnimation;
    public TextMeshProUGUI packTitle;
    public TextMeshProUGUI packPrice;
    public Image packLetter;

    public void setUp(int levelID)
    {
        // The title key uses the level ID divided by 1000, padded to three digits, so 3005 gives
        // txt_pack_title_003.
        packTitle.text = GameManager.instance.localeGetTextByKey("txt_pack_title_" + (levelID / 1000).ToString("000"));
        packPrice.text = GameManager.instance.packGetPackPrice(levelID / 1000).ToString();
        packLetter.sprite = Resources.Load<Sprite>("Sprites/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(levelID / 1000));

        if(GameManager.instance.settingGetSound())
        {
            SoundManager.SM.stopAllAudio();
        }
        packAnimation.Play("Open");
    }

    public void onBoardUnlockPackPlaySound()
    {
        if(GameManager.instance.settingGetSound())
        {
            SoundManager.SM.playAchievementSound();
        }
    }
}
