/*
 * Fills the shop pop-up with one button per visible store item and can rebuild that list when the
 * store changes. A running single-item offer is placed first and flagged, and the active store
 * items follow in list order. Ad items are left out while static ads are disabled for the player.
 * The grey backdrop follows the panel's animations, and closing is handed to the UIManager found
 * by tag.
 */
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoardShopPopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public GameObject shopButtonPrefab;
    public GameObject contentPanelShop;

    public void setUp()
    {
        PopulateShopList();
    }

    private void PopulateShopList()
    {
        List<StoreItem> storeItemList = GameManager.instance.storeGetActiveStoreItemsList();
        // Counts only the buttons actually created, so each one gets an entry delay of 0.2 s times
        // its position; the third button shown waits 0.4 s. Skipped items do not advance the
        // count.
        int shownItems = 0;

        if(GameManager.instance.storeIsSingleItemOfferRunning())
        {
            StoreItem storeItem = GameManager.instance.storeGetSingleItemStoreItem();
            if(storeItem != null)
            {
                GameObject shopButton = Instantiate(shopButtonPrefab);
                StoreItemButton storeItemButton = shopButton.GetComponentInChildren<StoreItemButton>();
                storeItemButton.setUp(storeItem, shownItems * 0.2f, true);
                // Passing false keeps the prefab's local layout values rather than preserving its
                // world position under the new parent.
                shopButton.transform.SetParent(contentPanelShop.GetComponent<Transform>(), false);

                shownItems++;
            }
        }

        foreach (StoreItem storeItem in storeItemList)
        {
            // An ad item is skipped only while static ads are disabled for the player.
            if (storeItem.isAds() && !GameManager.instance.playerIsStaticAdsEnabled())
            {
                continue;
            }

            GameObject shopButton = Instantiate(shopButtonPrefab);
            StoreItemButton storeItemButton = shopButton.GetComponentInChildren<StoreItemButton>();
            storeItemButton.setUp(storeItem, shownItems * 0.2f, false);
            shopButton.transform.SetParent(contentPanelShop.GetComponent<Transform>(), false);

            shownItems++;
        }
    }
    private void EmptyContentPanelShop()
    {
        foreach (Transform child in contentPanelShop.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void updateShopList()
    {
        // Destroy takes effect at the end of the frame, so the old buttons are still children
        // while the new ones are appended in the same call.
        EmptyContentPanelShop();
        PopulateShopList();
    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    public void onCloseButtonPressed()
    {
        GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        var controller = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
        controller.onTapOnContinueShopPopUp();
    }
}
