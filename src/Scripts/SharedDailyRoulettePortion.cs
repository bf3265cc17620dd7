/*
 * Shows a wheel slice's coin count as "x" plus the number, and loads that tier's coin icon, e.g.
 * tier 2 loads img_coin_2_55.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using TMPro;

public class SharedDailyRoulettePortion : MonoBehaviour {

	public TextMeshProUGUI coinsReward = null;
	public Image coins = null;

	public void setUp(int numberOfCoins, int rewardTier) {
		coinsReward.text = "x" + numberOfCoins.ToString ();
		coins.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_" + rewardTier.ToString() + "_55");
	}

}
