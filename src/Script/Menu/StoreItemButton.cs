/*
 * Fills in one shop button for one of three kinds of entry. A null item becomes the free
 * rewarded-video entry. An item with zero hard currency becomes an ad-removal pack. Any other item
 * becomes a coin pack. Each pack is shown either at its default price or as a sale, and the sale
 * is styled as a single featured offer when singleItemSale is set. Panels that do not apply are
 * destroyed and sprites are loaded from Resources by path. Sale texts are computed against the
 * base variant, which is found by replacing the SKU's last character with '0'. Every item branch
 * then runs a delayed show animation. clickOnShopPack dispatches on the stored shopPackID, using
 * the UIManager that Start finds by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class StoreItemButton : MonoBehaviour
{
    private UIManager uiMan;

    public UIElement shopButtonUIElement;

    public Button button;
    public Image buttonBackground;
    public Image buttonOverlayTopBorder;
    public Image buttonOverlayBottomBorder;

    public Image shopPackImage;
    public TextMeshProUGUI shopPackTitle;
    public TextMeshProUGUI restoreTitle;

    public TextMeshProUGUI priceLabel;


    public GameObject hardCurrencySalePanel;

    public TextMeshProUGUI saleShopPackTitle;
    public TextMeshProUGUI saleShopPackSubtitle;

    public TextMeshProUGUI saleRibbonDiscountHardCurrency;

    public GameObject removeAdsSalePanel;

    public TextMeshProUGUI saleShopPackOldPrice;

    public TextMeshProUGUI saleRibbonDiscountAds;

    public Image buttonPrice;

    /// <summary>
    /// Holds either "Ads" for the video entry or the item's full SKU. clickOnShopPack dispatches on
    /// this value.
    /// </summary>
    private string shopPackID;

    void Start()
    {
        GameObject UIManagerObject = GameObject.FindGameObjectWithTag("UIManager");
        // uiMan is only used when a non-video pack is clicked.
        this.uiMan = (UIManager)UIManagerObject.GetComponent(typeof(UIManager));
    }

    public void setUp(StoreItem item, float startAnimationDelay, bool singleItemSale)
    {
        if (item == null)
        {
            this.shopPackID = "Ads";
            Destroy(this.hardCurrencySalePanel);
            Destroy(this.removeAdsSalePanel);
            Destroy(this.restoreTitle.gameObject);

            this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_white");
            this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_yellow");
            this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_yellow");

            this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/icon_adsShop");
            this.shopPackTitle.text = GameManager.instance.settingGetHardCurrencyAmountPerVideo().ToString();
            this.priceLabel.text = GameManager.instance.localeGetTextByKey("txt_free_title");
            // Returning here skips the start animation at the end of setUp, so the video entry is
            // not hidden and re-shown.
            return;
        }
        else
        {
            this.shopPackID = item.getStoreSku();
            // valuePackID is the SKU with the prefix removed; it is only split for icon names or
            // replaced below.
            string valuePackID = this.shopPackID.Replace("worchy_", string.Empty);
            if (item.getHardCurrency() == 0)
            {
                this.restoreTitle.text = GameManager.instance.localeGetTextByKey("txt_restore_title");
                Destroy(this.hardCurrencySalePanel);
                if (item.isDefault())
                {
                    this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_white");
                    this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_red");
                    this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_red");

                    Destroy(this.removeAdsSalePanel);

                    this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_shopIcon_noAds");
                    this.shopPackTitle.text = GameManager.instance.localeGetTextByKey("txt_remove_ads_title");
                    this.priceLabel.text = item.getPrice();
                }                
                else
                {
                    
                    if (singleItemSale)
                    {
                        this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_blue");
                        this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_green");
                        this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_green");
                    }
                    else
                    {
                        this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_white");
                        this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_redSale");
                        this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_redSale");
                    }
                    this.saleRibbonDiscountAds.text = item.getDiscount() + "% off";
                    this.buttonPrice.gameObject.SetActive(false);
                    // Builds the base-variant SKU, for example "x_11" becomes "x_10", which
                    // isDefault accepts. Its price is shown as the struck-out old price.
                    valuePackID = this.shopPackID.Remove(this.shopPackID.Length - 1, 1) + "0";
                    this.saleShopPackOldPrice.text = GameManager.instance.storeGetPriceBySku(valuePackID).ToString();
                    this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_shopIcon_noAds");
                    this.shopPackTitle.text = GameManager.instance.localeGetTextByKey("txt_remove_ads_title");
                    this.priceLabel.text = item.getPrice();
                }
            }
            else
            {
                Destroy(this.removeAdsSalePanel);
                Destroy(this.restoreTitle.gameObject);
                // The second-to-last segment picks the icon. For example, "coins_3_1" splits into
                // ["coins","3","1"] and loads "img_shopIcon_3". int.Parse drops leading zeros, so
                // "03" also gives 3.
                string[] skuParts = valuePackID.Split('_');
                if (item.isDefault())
                {
                    Destroy(this.hardCurrencySalePanel);
                    this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_white");
                    this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_yellow");
                    this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_yellow");

                    this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_shopIcon_" + int.Parse(skuParts[skuParts.Length - 2]));
                    this.shopPackTitle.text = item.getHardCurrency().ToString() + " " + GameManager.instance.localeGetTextByKey("txt_coins_title");
                    this.priceLabel.text = item.getPrice();
                }
                else
                {
                    if (singleItemSale)
                    {
                        // A featured single sale uses one special icon in place of the per-pack
                        // one.
                        this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_shopIcon_specialSale");
                        this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_blue");
                        this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_green");
                        this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_green");
                       
                    }
                    else
                    {
                        this.shopPackImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_shopIcon_" + int.Parse(skuParts[skuParts.Length - 2]));
                        this.buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_white");
                        this.buttonOverlayTopBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_t_yellowSale");
                        this.buttonOverlayBottomBorder.sprite = Resources.Load<Sprite>("Sprites/Icons/bg_shop_b_yellowSale");
                    }
                    this.buttonPrice.gameObject.SetActive(false);
                    // On sale, the normal title and price image are hidden and the sale panel's
                    // title and subtitle are shown instead.
                    this.shopPackTitle.gameObject.SetActive(false);
                    this.saleShopPackTitle.text = item.getHardCurrency().ToString() + " " + GameManager.instance.localeGetTextByKey("txt_coins_title");
                    valuePackID = this.shopPackID.Remove(this.shopPackID.Length - 1, 1) + "0";
                    // Shows the extra coins compared with the base variant: for example, 120 on
                    // sale minus 100 in "…_0" gives "20".
                    this.saleShopPackSubtitle.text = (item.getHardCurrency() - GameManager.instance.storeGetHardCurrencyBySku(valuePackID)).ToString() + " " + GameManager.instance.localeGetTextByKey("txt_coins_title") + " " + GameManager.instance.localeGetTextByKey("txt_more_title");
                    this.saleRibbonDiscountHardCurrency.text = item.getDiscount() + "% " + GameManager.instance.localeGetTextByKey("txt_more_title");
                    this.priceLabel.text = item.getPrice();
                }
            }
        }

        StartCoroutine(runStartAnimation(startAnimationDelay));
    }

    /// <summary>
    /// Hides the element, waits delay seconds of scaled time, then shows it.
    /// </summary>
    IEnumerator runStartAnimation(float delay)
    {
        this.shopButtonUIElement.Hide(true);
        yield return new WaitForSeconds(delay);
        this.shopButtonUIElement.Show(false);
    }

    public void clickOnShopPack()
    {
        if (this.shopPackID == "Ads")
        {
            GameManager.instance.adsPresentRewardedVideoForHardCurrency();
        }
        else
        {
            uiMan.getClickFromShopPack(shopPackID);
        }
    }
}
