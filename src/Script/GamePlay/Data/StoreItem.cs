/*
 * Holds one store product that is read from and written to a semicolon-separated record of seven
 * fields: SKU, type, price, title, description, hard currency and discount. setItem splits such a
 * record by position, and storeItemToString writes the fields back in the same order, so a saved
 * string can be read back with setItem. saveStoreItemToPlayerPrefs stores that record under
 * "store_" plus the SKU and adds the SKU to a shared "storeList" index. isDefault treats a SKU
 * ending in '0' as the base variant of a product.
 */
using UnityEngine;
using System.Globalization;

[System.Serializable]
public class StoreItem
{
    [SerializeField]
    private string storeSKU;
    [SerializeField]
    private string type;
    [SerializeField]
    private string price;
    [SerializeField]
    private string title;
    [SerializeField]
    private string description;
    private bool active;
    [SerializeField]
    private int hardCurrency;
    [SerializeField]
    private int discount;

    private float localizedPrice;

    void Start()
    {
        storeSKU = string.Empty;
        type = string.Empty;
        price = string.Empty;
        title = string.Empty;
        description = string.Empty;
        hardCurrency = 0;
        active = false;
    }

    /// <summary>
    /// Expects at least seven fields in setItem's fixed order; fields past the seventh are ignored.
    /// </summary>
    public void setItem(string storeData)
    {
        string[] data = storeData.Split(';');
        try
        {
            setStoreSku(data[0]);
            setType(data[1]);
            setPrice(data[2]);
            setTitle(data[3]);
            setDescription(data[4]);
            setHardCurrency(int.Parse(data[5]));
            setDiscount(int.Parse(data[6]));

            // Invariant culture makes "1.99" parse as 1.99 on every device locale; the raw price
            // string is kept unchanged for display.
            localizedPrice = float.Parse(this.price, CultureInfo.InvariantCulture.NumberFormat);
        }
        catch (System.IndexOutOfRangeException)
        {
            GameManager.instance.debugEvents("Exception when writting new store values from player prefs: Out of Index");
        }
    }

    public void setStoreSku(string a)
    {
        this.storeSKU = a;
    }

    public void setType(string a)
    {
        this.type = a;
    }

    public void setPrice(string a)
    {
        this.price = a;
    }

    public void setTitle(string a)
    {
        this.title = a;
    }

    public void setHardCurrency(int a)
    {
        this.hardCurrency = a;
    }

    public void setDiscount(int a)
    {
        this.discount = a;
    }

    public void setDescription(string a)
    {
        this.description = a;
    }

    public void setActive(bool a)
    {
        this.active = a;
    }

    public void setLocalizedPrice(float a)
    {
        this.localizedPrice = a;
    }

    public string getStoreSku()
    {
        return this.storeSKU;
    }

    public string getType()
    {
        return this.type;
    }

    public string getPrice()
    {
        return this.price;
    }

    public string getTitle()
    {
        return this.title;
    }

    public string getDescription()
    {
        return this.description;
    }

    public int getHardCurrency()
    {
        return this.hardCurrency;
    }

    public int getDiscount()
    {
        return this.discount;
    }

    public float getLocalizedPrice()
    {
        return this.localizedPrice;
    }

    public bool isAds()
    {
        return this.type == "nonconsumable";
    }

    public bool isActive()
    {
        return this.active;
    }

    public bool isDefault()
    {
        // Looks only at the last character: for example, "pack_10" gives true and "pack_11" gives
        // false.
        return this.storeSKU[this.storeSKU.Length - 1] == '0';
    }

    public void saveStoreItemToPlayerPrefs()
    {
        ZPlayerPrefs.SetString("store_" + this.storeSKU, storeItemToString());
        if (ZPlayerPrefs.HasKey("storeList"))
        {
            // This is a substring test on the whole list, so the SKU is appended only when its
            // text appears nowhere in the list.
            if (!ZPlayerPrefs.GetString("storeList").Contains(this.storeSKU))
            {
                ZPlayerPrefs.SetString("storeList", ZPlayerPrefs.GetString("storeList") + this.storeSKU + ";");
            }
        }
        else
        {
            ZPlayerPrefs.SetString("storeList", this.storeSKU + ";");
        }
    }

    public string storeItemToString()
    {
        // The field order must match the indices read in setItem, or a saved record will not
        // round-trip.
        return this.storeSKU + ";" + this.type + ";" +  this.price + ";" + this.title + ";" + this.description + ";" + this.hardCurrency.ToString() + ";" + this.discount.ToString();
    }
}
