/*
 * Runs the game's in-app purchases and its timed discount offers for coin packs, power-ups and one
 * single-item sale, with Unity Purchasing as the purchase backend. Items are loaded through
 * addItem or addItemFromServer. setStore then registers their SKUs, evaluates every offer and
 * starts Unity Purchasing; OnInitialized copies localized store data back into the items. A
 * purchase runs from buyStoreItem to ProcessPurchase or OnPurchaseFailed while GameManager's grey
 * curtain covers the screen. Offer state lives in ZPlayerPrefs keys, with dates as UTC
 * yyyyMMddHHmmss strings, mirrored in fields; the check methods promote, expire and apply those
 * keys, and resetStore reruns them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// This instance is passed to UnityPurchasing.Initialize, so Unity Purchasing calls OnInitialized,
/// OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on it.
/// </summary>
public class Store : IStoreListener
{
	private IStoreController m_StoreController;          // The Unity Purchasing system.
	private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// The catalogue, in insertion order. Every lookup below is a linear scan comparing
    /// getStoreSku() by exact string equality, and the first match wins when a SKU appears twice.
    /// </summary>
    List<StoreItem> storeItems;

	/// <summary>
	/// Start of the scheduled regular coin sale, parsed from store_saleStartDate by checkForOffers.
	/// It begins at MaxValue so a "start &lt; now" test fails until a real date is read.
	/// </summary>
	DateTime storeStartDate;
    /// <summary>
    /// Expiry of the coin sale in force, written by both the special and the regular check;
    /// MinValue marks that no sale is running.
    /// </summary>
    DateTime storeExpirityDate;   

    /// <summary>
    /// Power-up counterparts of the two coin-sale dates above, with the same MaxValue and MinValue
    /// sentinels.
    /// </summary>
    DateTime storePowerUpStartDate;
    DateTime storePowerUpExpirityDate;   
    /// <summary>
    /// Current power-up offer as a semicolon-separated string, or "default" when none.
    /// getPowerUpStore returns it and isPowerUpOfferRunning compares it against "default".
    /// </summary>
    string 	storePowerUpActive;

    /// <summary>
    /// Single-item sale as "pack;discount", for example "2;15", or "default". It is persisted with
    /// its expiry under store_singleItemActive and store_singleItemExpirityDate, so it survives a
    /// restart.
    /// </summary>
    string 	singleItemActive;
    DateTime singleItemExpirityDate;   

    /// <summary>
    /// True while a special, notification-driven coin sale is in force; checkForOffers skips its
    /// own expiry handling while this is set, so the special sale's items and expiry stay in place.
    /// </summary>
    bool 	timedOffer;
    /// <summary>
    /// Power-up twin of timedOffer, read by checkForPowerUpOffers and isPowerUpOfferRunning.
    /// </summary>
    bool 	timedPowerUpOffer;
    
    ///////// @BRIEF IAP methods and variables /////////	
	public Store()
	{
		// Coin and power-up dates start at their "nothing scheduled" sentinels; the real values
		// are read from ZPlayerPrefs later by the check methods that setStore runs.
		storeItems = new List<StoreItem>();
		storeExpirityDate 		= DateTime.MinValue;
		storeStartDate 			= DateTime.MaxValue;

		storePowerUpExpirityDate 		= DateTime.MinValue;
		storePowerUpStartDate 			= DateTime.MaxValue;
		storePowerUpActive 				= "default";

        // The single-item sale is restored only when an expiry was saved; checkForSingleItemOffers
        // later clears it once that time has passed.
        if (ZPlayerPrefs.HasKey("store_singleItemExpirityDate"))
        {
            singleItemActive        = ZPlayerPrefs.GetString("store_singleItemActive");
            // The stored text is in the exact 14-digit format that checkForSingleItemOffers
            // writes.
            singleItemExpirityDate  = DateTime.ParseExact(
                ZPlayerPrefs.GetString("store_singleItemExpirityDate"), 
                "yyyyMMddHHmmss", 
                null);
        }
        else
        {
		    singleItemActive 				= "default";
		    singleItemExpirityDate 			= DateTime.MinValue;
        }

		timedOffer 				= false;
		timedPowerUpOffer 		= false;
	}
    /// <summary>
    /// Parses one local catalogue line of seven ';' fields:
    /// sku;type;price;title;description;hardCurrency;discount. For example
    /// "x;consumable;0.99;T;D;100;20" gives 100 hard currency and a 20 percent discount.
    /// </summary>
    public void addItem(string itemData)
    {
        StoreItem item = new StoreItem();
        // Only an IndexOutOfRangeException is caught below. A non-numeric value in field 5 or 6
        // makes int.Parse throw FormatException, which leaves this method.
        string[] dataAux = itemData.Split(new [] { ';' });
        try
        {
            item.setStoreSku(dataAux[0]);
            item.setType(dataAux[1]);   //CONSUMABLE or NON_CONSUMABLE
            item.setPrice(dataAux[2]);	//DEFAULT PRICE
            item.setTitle(dataAux[3]);
            item.setDescription(dataAux[4]);
            item.setHardCurrency(int.Parse(dataAux[5]));	//HARD CURRENCY TO GRAB
            item.setDiscount(int.Parse(dataAux[6]));		//DISCOUNT IN PERCENTAGE*       
        }
        catch (IndexOutOfRangeException)
        {
            // With fewer than seven fields, the setters before the missing index have already run.
            // A five-field line keeps its SKU, type, price, title and description.
            GameManager.instance.debugEvents("Exception when writting new store values from file: Out of Index");
            Fabric.Crashlytics.Crashlytics.RecordCustomException(
                "storeItem", 
                "readErrorWhenAddingItem", 
                itemData);
        }
        // The item is added even after the catch, so a short line still yields a partly filled
        // item.
        storeItems.Add(item);
    }

	/// <summary>
	/// Upserts by SKU, taken from field 0. An existing item with that SKU is re-parsed in place and
	/// saved; otherwise the newly parsed item is saved and appended.
	/// </summary>
	public void addItemFromServer(string itemData)
	{
		string[] dataAux = itemData.Split(new [] { ';' });
        StoreItem item = new StoreItem();
		// setItem parses the whole line itself; dataAux is used only for the SKU comparison below.
		item.setItem(itemData);         
        if (item == null)
            return;          
        foreach (StoreItem existing in storeItems)
        {
            if (existing.getStoreSku() == dataAux[0])
            {
                // The first item with a matching SKU is updated and the method returns, so a later
                // duplicate is not touched and no second entry is made.
                existing.setItem(itemData);
                existing.saveStoreItemToPlayerPrefs();
                return;
            }
        }        
        item.saveStoreItemToPlayerPrefs();
        storeItems.Add(item);
	}

    /// <summary>
    /// Appends without checking for an existing SKU, unlike addItemFromServer.
    /// </summary>
    public void addItem(StoreItem item)
    {
        storeItems.Add(item);
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that change it change this store's
    /// catalogue.
    /// </summary>
    public List<StoreItem> getStoreItemsList()
    {
        return storeItems;
    }

	/*	@BRIEF Nos subscribimos al servidor con nuestros artículos, además llamamos a checkear si hay ofertas activas o no.
	 * 
	*/

	public IEnumerator setStore()
	{
        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
		// All work, including the Initialize call, runs before the single yield at the end, so the
		// coroutine finishes within one frame step.
		var builder = ConfigurationBuilder.Instance(module);
		foreach (StoreItem item in storeItems) 
		{
			// Only the exact type string "consumable" maps to Consumable; any other value,
			// including "CONSUMABLE" written in capitals, registers as NonConsumable.
			if (item.getType () == "consumable") 
			{
				builder.AddProduct (item.getStoreSku (), ProductType.Consumable);
			} else {
				builder.AddProduct (item.getStoreSku (), ProductType.NonConsumable);
			}
		}

		// Offers are evaluated before Initialize, so item active flags are set before
		// OnInitialized fills in prices. Each special check runs before its regular one, so
		// timedOffer and timedPowerUpOffer are current when checkForOffers and
		// checkForPowerUpOffers read them.
		checkForSpecialOffers();
		checkForOffers();

        checkForSpecialPowerUpOffers();
        checkForPowerUpOffers();

        checkForSingleItemOffers();
      
		GameManager.instance.debugEvents ("Store: Enter in init");
        // Initialize works asynchronously: success arrives in OnInitialized and failure in
        // OnInitializeFailed. The catch only logs exceptions thrown synchronously by the call
        // itself.
        try
		{
			// Set up the Unity Purchasing reference
			UnityPurchasing.Initialize (this, builder);
		} 
		catch 
		{
			GameManager.instance.debugEvents ("Store: Exception thrown");
		}
		yield return null;
	}

    ///////////////// @BRIEF Unity Purchasing Methods and Classes ////////////
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            GameManager.instance.debugEvents("Store: RestorePurchases FAIL. Not initialized.");
            // Every exit of this method closes the grey curtain: here, inside the Apple callback,
            // and in the branch for other platforms.
            GameManager.instance.onCloseGreyCurtain();
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            GameManager.instance.debugEvents("Store: RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                GameManager.instance.onCloseGreyCurtain();
                GameManager.instance.debugEvents("Store: RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            GameManager.instance.onCloseGreyCurtain();
            GameManager.instance.debugEvents("Store: RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// True only after OnInitialized has finished, because the extension provider is assigned as
    /// its last step.
    /// </summary>
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Walks every product against every store item, so each item that shares a product's SKU
    /// receives that product's metadata.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        GameManager.instance.debugEvents("Store: OnInitialized: PASS");

        // Store specific subsystem, for accessing device-specific store features.
        string ExampleCustomUserId;
        // The Amazon user ID is only logged and is not kept.
        ExampleCustomUserId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;
        GameManager.instance.debugEvents("Store: User ID " + ExampleCustomUserId);

        // Obtenemos nuestro StoreControler donde ya tenemos nuetro Storepack dentro.
        m_StoreController = controller;

        // Iterate over all products found in this build of the app, and copy the
        // product metadata of each one into the matching store item.
        foreach (var product in controller.products.all)
        {
            foreach (StoreItem store in storeItems)
            {
                if (product.definition.id == store.getStoreSku())
                {
                    // A non-consumable product with a receipt is treated as already owned. While
                    // static ads are still enabled, owning any such product turns off both static
                    // and video ads.
                    if(product.definition.type == ProductType.NonConsumable)
                    {
                        if(product.hasReceipt && GameManager.instance.playerIsStaticAdsEnabled())
                        {
                            GameManager.instance.playerPurchaseDisableStaticAds();
                            GameManager.instance.playerPurchaseDisableVideoAds();
                        }
                    }

                    // Localized store values replace the defaults parsed in addItem;
                    // localizedPrice is a decimal cast to float for setLocalizedPrice.
                    store.setTitle(product.metadata.localizedTitle);
                    store.setDescription(product.metadata.localizedDescription);
                    store.setPrice(product.metadata.localizedPriceString);
                    store.setLocalizedPrice((float) product.metadata.localizedPrice);
                    GameManager.instance.debugEvents("Store: " + product.metadata.localizedTitle + " ------ " + product.metadata.localizedDescription + " ------ " + product.metadata.localizedPrice + " ------- " + product.metadata.localizedPriceString);
                }

            }
        }
        // Assigned only after the loop, so IsInitialized stays false while the metadata is being
        // copied.
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Only logs. Items keep their default texts and prices, and IsInitialized stays false, so
    /// buyStoreItem and RestorePurchases do nothing beyond logging.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        GameManager.instance.debugEvents("Store: OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// itemId must be a product ID registered in setStore, meaning one of the SKUs in storeItems.
    /// </summary>
    public void buyStoreItem(string itemId)
    {
        // Buy the consumable product using its general identifier. 
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                GameManager.instance.onLaunchGreyCurtain(false);
                // The curtain launched just above stays up while the purchase runs.
                // ProcessPurchase or OnPurchaseFailed closes it after InitiatePurchase, and the
                // else branch below closes it when no purchasable product is found.
                Product product = m_StoreController.products.WithID(itemId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    GameManager.instance.debugEvents(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    GameManager.instance.onCloseGreyCurtain();
                    GameManager.instance.debugEvents("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                // The curtain is launched only inside the initialized branch, so nothing needs
                // closing here.
                GameManager.instance.debugEvents("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            GameManager.instance.debugEvents("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Becomes false only when the validator rejects the receipt. On the "amazon" platform no
        // validation runs at all.
        bool validate = true;

        // Validates Google Play and Apple receipts on the device against the GooglePlayTangle and
        // AppleTangle key data and the app's Application.identifier.
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        IPurchaseReceipt[] result = null;

        if (GameManager.PLATFORM != "amazon")
        {
            try
            {
                // On Google Play, result will have a single product Id.
                // On Apple AppStore, result will have product Ids in payload.
                result = validator.Validate(args.purchasedProduct.receipt);

                // For informational purposes, we list the receipt(s)
                GameManager.instance.debugEvents("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    GameManager.instance.debugEvents(productReceipt.productID);
                    GameManager.instance.debugEvents(productReceipt.purchaseDate);
                    GameManager.instance.debugEvents(productReceipt.transactionID);
                }
            }
            catch (IAPSecurityException)
            {
                // A rejected receipt is reported as a failed transaction with an empty product ID.
                // The curtain is closed further down, in the else branch of the validate test.
                GameManager.instance.submitGoogleAnalytics(
                    false, "InApp", "Failed", "Receipt verification", 1);
                GameManager.instance.transactionShopPackPurchaseProcessed(
                    false, string.Empty);
                GameManager.instance.debugEvents("Invalid receipt, not unlocking content");
                validate = false;
            }

            // result is set here, because Validate returned without throwing.
            if (validate)
            {
                GameManager.instance.debugEvents("Receipt is valid. Contents:");

                // One pass per receipt entry. Each sends analytics, Facebook and Answers purchase
                // events and calls transactionShopPackPurchaseProcessed with its own product ID,
                // so every product listed in an Apple receipt is processed. The price and currency
                // come from args.purchasedProduct for every entry.
                foreach (IPurchaseReceipt p in result)
                {
                    GameManager.instance.submitGoogleAnalytics(
                        false, "InApp", "Succed", p.productID, 1);
                    GameManager.instance.submitGoogleAnalyticsTransaction(
                        p.transactionID,
                        p.productID,
                        (float)args.purchasedProduct.metadata.localizedPrice,
                        args.purchasedProduct.metadata.isoCurrencyCode);

					Dictionary<string, object> fbParams = new Dictionary<string, object>();
					fbParams["fb_content_id"] = p.productID;
					Facebook.Unity.FB.LogPurchase((float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, fbParams);
					Fabric.Answers.Answers.LogPurchase(
						(decimal?)args.purchasedProduct.metadata.localizedPrice,
						args.purchasedProduct.metadata.isoCurrencyCode,
						true,
						p.productID,
						"Hard Currency",
						p.productID,
						null);
					    
                    GameManager.instance.onCloseGreyCurtain();
                    GameManager.instance.transactionShopPackPurchaseProcessed(
                        true, p.productID);

                    GameManager.instance.debugEvents(p.productID);
                    GameManager.instance.debugEvents(p.purchaseDate);
                    GameManager.instance.debugEvents(p.transactionID);
                }

                GameManager.instance.debugEvents(
                    string.Format("OnPurchaseSuccess and validated: " +
                        args.purchasedProduct.metadata.localizedTitle));

            }
            else
            {
                GameManager.instance.onCloseGreyCurtain();
            }
        }
        else
        {
            // No validation in Amazon version of app, so just send proper values.
            GameManager.instance.submitGoogleAnalytics(
                false, "InApp", "Succed", args.purchasedProduct.definition.id, 1);
            GameManager.instance.submitGoogleAnalyticsTransaction(
                args.purchasedProduct.transactionID,
                args.purchasedProduct.definition.id,
                (float)args.purchasedProduct.metadata.localizedPrice,
                args.purchasedProduct.metadata.isoCurrencyCode);

			Dictionary<string, object> fbParams = new Dictionary<string, object>();
			fbParams["fb_content_id"] = args.purchasedProduct.definition.id;
			Facebook.Unity.FB.LogPurchase((float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, fbParams);
			Fabric.Answers.Answers.LogPurchase(
				(decimal?)args.purchasedProduct.metadata.localizedPrice,
				args.purchasedProduct.metadata.isoCurrencyCode,
				true,
				args.purchasedProduct.definition.id,
				"Hard Currency",
				args.purchasedProduct.definition.id,
				null);
            GameManager.instance.onCloseGreyCurtain();
            GameManager.instance.transactionShopPackPurchaseProcessed(
                true, args.purchasedProduct.definition.id);

            GameManager.instance.debugEvents(args.purchasedProduct.definition.id);
            GameManager.instance.debugEvents(args.purchasedProduct.receipt);
            GameManager.instance.debugEvents(args.purchasedProduct.transactionID);

            GameManager.instance.debugEvents(
                string.Format("OnPurchaseSuccess and validated: " +
                    args.purchasedProduct.metadata.localizedTitle));
        }

        // Complete is returned on every path, including a rejected receipt, so Unity Purchasing
        // treats the transaction as finished and does not deliver it again.
        return PurchaseProcessingResult.Complete;

    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The failure reason's enum name becomes the analytics label. The log shows the
        // store-specific ID rather than the general product ID.
        GameManager.instance.submitGoogleAnalytics(
            false, "InApp", "Failed", failureReason.ToString(), 1);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        GameManager.instance.debugEvents(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Closes the curtain that buyStoreItem opened before InitiatePurchase.
        GameManager.instance.onCloseGreyCurtain();
    }

    /////////////////// @BRIEF Store methods /////////////////

    public void checkForSpecialOffers()
	{
		// Seeds store_storeActive with "default" so that the GetString comparisons here and in
		// checkForOffers have a value.
		if(!ZPlayerPrefs.HasKey("store_storeActive"))
		{
			ZPlayerPrefs.SetString("store_storeActive","default");
		}

		// A special coin sale exists only once setStoreTimedOffer or earlier data has written a
		// start date.
		if(!ZPlayerPrefs.HasKey("store_specialSaleStartDate"))
			return ;

		DateTime specialStartDate;
		try
		{	
			specialStartDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_specialSaleStartDate"),"yyyyMMddHHmmss",null);
		}
		catch (FormatException)
		{
			// A malformed start date is deleted so it is not re-parsed on every call.
			ZPlayerPrefs.DeleteKey("store_specialSaleStartDate");
			Fabric.Crashlytics.Crashlytics.RecordCustomException("store","specialSaleStartDateFormatException","saleStartDateFormatException");
			return ;
		}
		if(!ZPlayerPrefs.HasKey("store_specialStoreScheduled"))
			return ;

		//If start date is earlier than now, set actual store offer values
		if(specialStartDate < DateTime.UtcNow)
		{
			// The scheduled definition overwrites store_storeActive, replacing any regular sale
			// held there.
			ZPlayerPrefs.SetString("store_storeActive",ZPlayerPrefs.GetString("store_specialStoreScheduled"));
		}
		else
			return ;

		if(ZPlayerPrefs.GetString("store_storeActive") != "default")
		{
			
			//Checking expirity date
			if(!ZPlayerPrefs.HasKey("store_specialSaleExpirityDate"))
			{
				// A missing expiry is written as MinValue, which the expiry test below treats as
				// already expired.
				ZPlayerPrefs.SetString("store_specialSaleExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
			}
			try
			{	
				storeExpirityDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_specialSaleExpirityDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.SetString("store_specialSaleExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","specialSaleExpirityDateFormatException","saleExpirityDateFormatException");
			}

			// store_storeActive holds six numbers, for example "3;1;0;2;0;1;" as written by
			// setStoreTimedOffer. The trailing ';' adds an empty seventh field, which is never
			// read.
			if(storeExpirityDate > DateTime.UtcNow)
			{
                var storeActiveItems = ZPlayerPrefs.GetString("store_storeActive").Split(new []{';'});
                // With fewer than six fields the special sale is cancelled, its expiry is reset,
                // and the default items are shown instead.
                if (storeActiveItems.Length < 6)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "store", 
                        "storeActiveFormatException",
                        "storeActiveFormatException");
					storeExpirityDate = DateTime.MinValue;
					ZPlayerPrefs.SetString("store_specialSaleExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
					ZPlayerPrefs.SetString("store_storeActive", "default");
                    setDefaultStore();
                    return;
                }

                // Slot it is matched with the number in field it. For "3;1;0;2;0;1", slot 0 looks
                // for a SKU containing "package_of_coins_0000_0003" and slot 1 for
                // "package_of_coins_0001_0001". Each field must parse as an int.
                for (int it = 0; it < 5; ++it)
                {
                    foreach(StoreItem item in storeItems)
                    {
                        // Contains allows extra text around the pattern, and break activates only
                        // the first matching item in each slot.
                        if(item.getStoreSku().Contains("package_of_coins_" + it.ToString("0000") + "_" + int.Parse(storeActiveItems[it]).ToString("0000")))
                        {
                            item.setActive(true);
                            GameManager.instance.debugEvents("Item active from special offers: " + item.getStoreSku());
                            break;
                        }
                    }
                }

				// Desactivamos los ads si compran
				if(GameManager.instance.playerIsStaticAdsEnabled())
				{
                    foreach(StoreItem item in storeItems)
                    {
						// Field 5 selects the remove-ads item, which is offered only while static
						// ads are still enabled. "1" looks for "remove_ads_0000_0001".
						if(item.getStoreSku().Contains("remove_ads_0000_" + int.Parse(storeActiveItems[5]).ToString("0000")))
                        {
                            item.setActive(true);
                            break;
                        }
                    }
				}

				timedOffer = true;
                // The next special sale is allowed only after this expiry plus
                // settingGetSpecialSaleMinGap minutes; setStoreTimedOffer checks that time before
                // accepting a new one.
                GameManager.instance.playerSetNextTimeForSpecialSale(
					storeExpirityDate.AddMinutes(
						GameManager.instance.settingGetSpecialSaleMinGap()));
				
			}
			else
			{
				// The sale has expired. All special keys are deleted and store_storeActive returns
				// to "default", so the following checkForOffers call can fall back to a scheduled
				// regular sale.
				storeExpirityDate = DateTime.MinValue; //Seguro de vida
				if(ZPlayerPrefs.HasKey("store_specialStoreScheduled"))
					ZPlayerPrefs.DeleteKey("store_specialStoreScheduled");
				if(ZPlayerPrefs.HasKey("store_specialSaleStartDate"))
					ZPlayerPrefs.DeleteKey("store_specialSaleStartDate");
				if(ZPlayerPrefs.HasKey("store_specialSaleExpirityDate"))
					ZPlayerPrefs.DeleteKey("store_specialSaleExpirityDate");

				ZPlayerPrefs.SetString("store_storeActive","default");
				timedOffer = false;
				return ;
			}
		}
	}

	public void checkForOffers()
	{
		// Unlike the special check, each exit here that leaves no sale running calls
		// setDefaultStore, so the default items become active.
		if(!ZPlayerPrefs.HasKey("store_storeActive"))
		{
			ZPlayerPrefs.SetString("store_storeActive","default");
		}

		// Only when no sale is active does it try to promote store_storeScheduled, and only once
		// store_saleStartDate has passed.
		if(ZPlayerPrefs.GetString("store_storeActive") == "default")
		{			
			if(!ZPlayerPrefs.HasKey("store_saleStartDate"))
			{
                setDefaultStore();
				return ;
			}

			try
			{
				// After a FormatException, storeStartDate keeps whatever value it already had,
				// MaxValue on the first call.
				storeStartDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_saleStartDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.DeleteKey("store_saleStartDate");
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","saleStartDateFormatException","saleStartDateFormatException");
			}

			if(!ZPlayerPrefs.HasKey("store_storeScheduled"))
            {
                setDefaultStore();
				return ;
            }

			//If start date is earlier than now, set actual store offer values
			if(storeStartDate < DateTime.UtcNow)
			{
				ZPlayerPrefs.SetString("store_storeActive",ZPlayerPrefs.GetString("store_storeScheduled"));
			}
			else
			{
                setDefaultStore();
				return ;
			}
		}

		// Skipped while a special sale runs (timedOffer), so the special sale's items and expiry
		// are left alone.
		if(ZPlayerPrefs.GetString("store_storeActive") != "default" && !timedOffer)
		{
			
			//Checking expirity date
			if(!ZPlayerPrefs.HasKey("store_saleExpirityDate"))
			{
				ZPlayerPrefs.SetString("store_saleExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
			}
			try
			{	
				storeExpirityDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_saleExpirityDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.SetString("store_saleExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","saleExpirityDateFormatException","saleExpirityDateFormatException");
			}

			if(storeExpirityDate > DateTime.UtcNow)
			{
                // Same six-field layout and slot matching as in checkForSpecialOffers.
                var storeActiveItems = ZPlayerPrefs.GetString("store_storeActive").Split(new []{';'});
                if (storeActiveItems.Length < 6)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "store", 
                        "storeActiveFormatException",
                        "storeActiveFormatException");
                    storeExpirityDate = DateTime.MinValue;
                    ZPlayerPrefs.SetString("store_saleExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
                    ZPlayerPrefs.SetString("store_storeActive", "default");
                    setDefaultStore();
                    return;
                }

                for (int it = 0; it < 5; ++it)
                {
                    foreach(StoreItem item in storeItems)
                    {
                        if(item.getStoreSku().Contains("package_of_coins_" + it.ToString("0000") + "_" + int.Parse(storeActiveItems[it]).ToString("0000")))
                        {
                            item.setActive(true);
                            GameManager.instance.debugEvents("Item active from prefs: " + item.getStoreSku());
                            break;
                        }
                    }
                }

				// Desactivamos los ads si compran
				if(GameManager.instance.playerIsStaticAdsEnabled())
				{
                    foreach(StoreItem item in storeItems)
                    {
						if(item.getStoreSku().Contains("remove_ads_0000_" + int.Parse(storeActiveItems[5]).ToString("0000")))
                        {
                            item.setActive(true);
                            break;
                        }
                    }
				}
			}
			else
			{
				// Only the expiry and store_storeActive are reset; store_storeScheduled and
				// store_saleStartDate stay. The next call promotes the same schedule again and
				// finds it expired again, so it shows items only after store_saleExpirityDate is
				// moved into the future, for example by updateValuesFromServer.
				storeExpirityDate = DateTime.MinValue;
				//Seguro de vida
				ZPlayerPrefs.SetString("store_saleExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));

				ZPlayerPrefs.SetString("store_storeActive","default");
                setDefaultStore();
				return ;
			}
		}
	}

	/// <summary>
	/// Full recomputation: every active flag is cleared, then each offer check runs again and sets
	/// the flags from the current ZPlayerPrefs state.
	/// </summary>
	public void resetStore()
	{
		foreach(StoreItem item in storeItems)
		{
			item.setActive(false);
		}
		checkForSpecialOffers();
		checkForOffers();

		checkForPowerUpOffers();
		checkForSpecialPowerUpOffers();

		checkForSingleItemOffers();
	}

    /// <summary>
    /// Activates exactly the items whose SKU ends in the character '0' and deactivates the rest.
    /// "package_of_coins_0002_0000" and "..._0010" become active, while "..._0003" becomes
    /// inactive.
    /// </summary>
    public void setDefaultStore()
    {
        ZPlayerPrefs.SetString("store_storeActive", "default");
        foreach (StoreItem item in storeItems)
        {
            // An empty SKU would index position -1 here, so every item is expected to have a
            // non-empty SKU.
            if (item.getStoreSku()[item.getStoreSku().Length - 1] == '0')
            {
                item.setActive(true);
                GameManager.instance.debugEvents("Item active from server: " + item.getStoreSku());
            }
            else
            {
                item.setActive(false);
            }
        }        
    }

	/// <summary>
	/// The config is "minutes;v0;v1;v2;v3;v4;v5". For example, "30;3;1;0;2;0;1" schedules the six
	/// slot values "3;1;0;2;0;1;" to start now and end 30 minutes from now.
	/// </summary>
	public void setStoreTimedOffer(string notificationStoreConfig)
	{
		// No enviamos una oferta si no ha pasado el tiempo minimo entre ofertas
		if(GameManager.instance.playerGetNextTimeForSpecialSale() > DateTime.UtcNow)
			return ;
		
		var notificationStoreValues = notificationStoreConfig.Split(new []{';'});
		var storeDefinition = String.Empty;

		// Shorter configs are ignored, and so is any request made before
		// playerGetNextTimeForSpecialSale.
		if(notificationStoreValues.Length < 7)
			return ;

		timedOffer = true;
		for (int i = 1; i < 7; ++i)
		{
			// Fields after index 6 are dropped. Each copied field gets a trailing ';', the format
			// checkForSpecialOffers splits.
			storeDefinition += notificationStoreValues[i] + ";";
		}
		ZPlayerPrefs.SetString("store_specialStoreScheduled",storeDefinition);
		ZPlayerPrefs.SetString("store_specialSaleStartDate",DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
		// Field 0 is parsed as whole minutes; a non-numeric value throws here, after timedOffer
		// and the two keys above have already been written.
		ZPlayerPrefs.SetString("store_specialSaleExpirityDate",DateTime.UtcNow.AddMinutes(int.Parse(notificationStoreValues[0])).ToString("yyyyMMddHHmmss"));
		// resetStore runs checkForSpecialOffers at once, so the new sale takes effect without
		// waiting for another setStore.
		resetStore();
	}

	/// <summary>
	/// Reads ZPlayerPrefs directly, so it reflects a special or regular sale as well as raw values
	/// written by updateValuesFromServer before resetStore runs.
	/// </summary>
	public string storeOffersActive()
	{
		if(ZPlayerPrefs.HasKey("store_storeActive"))
		{
			return ZPlayerPrefs.GetString("store_storeActive");
		}
		return "default";
	}

	/// <summary>
	/// Never returns an empty list while any SKU ends in '0'. When nothing is active, it switches
	/// to the default store and returns the items setDefaultStore just activated.
	/// </summary>
	public List<StoreItem> getActiveStoreItems()
	{
		List<StoreItem> activeItems = new List<StoreItem>();
		foreach(StoreItem item in storeItems)
		{
			if(item.isActive())
			{
				activeItems.Add(item);
			}
		}

        if (activeItems.Count == 0)
        {
            setDefaultStore();
            return storeItems.FindAll(item => item.isActive());
        }
        return activeItems;
	}

	public DateTime getOfferStartDate()
	{
		// Only checkForOffers sets this, so during a special sale it still shows the regular
		// schedule's start or MaxValue.
		return storeStartDate;
	}

	public DateTime getOfferExpirityDate()
	{
		return storeExpirityDate;
	}

	public bool isOfferRunning()
	{
		// True for any non-"default" value, from a special or a regular sale.
		return storeOffersActive() != "default";
	}

	public bool isTimedOfferRunning()
	{
		return timedOffer;
	}
	/// <summary>
	/// Exact SKU match. It returns the localized price string once OnInitialized has run, the
	/// addItem default before that, and an empty string for an unknown SKU.
	/// </summary>
	public string getPriceBySku(string itemSku)
	{
		foreach(StoreItem item in storeItems)
		{
			if(item.getStoreSku() == itemSku)
			{
				return item.getPrice();
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns 0 for an unknown SKU, the same value as an item that grants nothing.
	/// </summary>
	public int getHardCurrencyBySku(string itemSku)
	{
		foreach(StoreItem item in storeItems)
		{
			if(item.getStoreSku() == itemSku)
			{
				return item.getHardCurrency();
			}
		}

		return 0;
	}

	///////////////////// @BRIEF PowerUp Store methods /////////////
	public void checkForSpecialPowerUpOffers()
	{
		// Power-up twin of checkForSpecialOffers. It sets only storePowerUpActive and
		// timedPowerUpOffer and changes no item flags.
		if(!ZPlayerPrefs.HasKey("store_storePowerUpsActive"))
		{
			ZPlayerPrefs.SetString("store_storePowerUpsActive","default");
		}

		if(!ZPlayerPrefs.HasKey("store_specialSalePowerUpsStartDate"))
			return ;

		DateTime specialPowerUpStartDate;
		try
		{	
			specialPowerUpStartDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_specialSalePowerUpsStartDate"),"yyyyMMddHHmmss",null);
		}
		catch (FormatException)
		{
			// A malformed start date is deleted so it is not re-parsed on every call.
			ZPlayerPrefs.DeleteKey("store_specialSalePowerUpsStartDate");
			Fabric.Crashlytics.Crashlytics.RecordCustomException("store","specialSalePowerUpsStartDate","saleStartDateFormatException");
			return ;
		}

		if(!ZPlayerPrefs.HasKey("store_specialStorePowerUpScheduled"))
			return ;

		//If start date is earlier than now, set actual store offer values
		if(specialPowerUpStartDate < DateTime.UtcNow)
		{
			// The scheduled definition replaces any regular power-up sale stored in
			// store_storePowerUpsActive.
			ZPlayerPrefs.SetString("store_storePowerUpsActive",ZPlayerPrefs.GetString("store_specialStorePowerUpScheduled"));
		}
		else
			return ;

		if(ZPlayerPrefs.GetString("store_storePowerUpsActive") != "default")
		{
			
			//Checking expirity date
			if(!ZPlayerPrefs.HasKey("store_specialSalePowerUpsExpirityDate"))
			{
				// A missing expiry becomes MinValue, which the test below treats as expired.
				ZPlayerPrefs.SetString("store_specialSalePowerUpsExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
			}
			try
			{	
				storePowerUpExpirityDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_specialSalePowerUpsExpirityDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.SetString("store_specialSalePowerUpsExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","specialSalePowerUpsExpirityDate","saleExpirityDateFormatException");
			}

			if(storePowerUpExpirityDate > DateTime.UtcNow)
			{
				// The in-memory mirror is updated only while the expiry lies in the future; the
				// length check below can still reset it to "default".
				storePowerUpActive = ZPlayerPrefs.GetString("store_storePowerUpsActive");
                var storePowerUpValues = storePowerUpActive.Split(new[] { ';' });
                // At least one field per PowerUp.PowerUpType name is required. With N types,
                // setPowerUpStoreTimedOffer writes N values plus a trailing ';', which gives N+1
                // fields.
                if (storePowerUpValues.Length < Enum.GetNames(typeof(PowerUp.PowerUpType)).Length)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "store", 
                        "storePowerUpActiveFormatException",
                        "storePowerUpActiveDateFormatException");
                    storePowerUpExpirityDate = DateTime.MinValue;
                    ZPlayerPrefs.SetString("store_specialSalePowerUpsExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
                    ZPlayerPrefs.SetString("store_storePowerUpsActive", "default");
                    storePowerUpActive = "default";
                    return;
                }

                timedPowerUpOffer = true;
				// The next special power-up sale is allowed only after this expiry plus
				// settingGetSpecialSaleMinGap minutes, the same gap setting the coin sales use.
				GameManager.instance.playerSetNextTimeForSpecialPowerUpsSale(
					storePowerUpExpirityDate.AddMinutes(
						GameManager.instance.settingGetSpecialSaleMinGap()));
			}
			else
			{
				// The sale has expired: the special keys are deleted and the stored value returns
				// to "default". storePowerUpActive is not changed here; checkForPowerUpOffers sets
				// it to "default" when it next runs.
				storePowerUpExpirityDate = DateTime.MinValue; //Seguro de vida
				if(ZPlayerPrefs.HasKey("store_specialStorePowerUpScheduled"))
					ZPlayerPrefs.DeleteKey("store_specialStorePowerUpScheduled");
				if(ZPlayerPrefs.HasKey("store_specialSalePowerUpsStartDate"))
					ZPlayerPrefs.DeleteKey("store_specialSalePowerUpsStartDate");
				if(ZPlayerPrefs.HasKey("store_specialSalePowerUpsExpirityDate"))
					ZPlayerPrefs.DeleteKey("store_specialSalePowerUpsExpirityDate");

				ZPlayerPrefs.SetString("store_storePowerUpsActive","default");
				timedPowerUpOffer = false;
				return ;
			}
		}
	}

	public void checkForPowerUpOffers()
	{
		// Power-up twin of checkForOffers. It has no items to activate, so it only sets
		// storePowerUpActive and the two power-up dates.
		if(!ZPlayerPrefs.HasKey("store_storePowerUpsActive"))
		{
			ZPlayerPrefs.SetString("store_storePowerUpsActive","default");
		}

		// A scheduled sale is promoted only when none is active, and only once
		// store_salePowerUpsStartDate has passed.
		if(ZPlayerPrefs.GetString("store_storePowerUpsActive") == "default")
		{			
			if(!ZPlayerPrefs.HasKey("store_salePowerUpsStartDate"))
			{
				storePowerUpActive = "default";
				return ;
			}

			try
			{
				storePowerUpStartDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_salePowerUpsStartDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.DeleteKey("store_salePowerUpsStartDate");
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","salePowerUpsStartDateFormatException","salePowerUpsStartDateFormatException");
			}

			if(!ZPlayerPrefs.HasKey("store_storePowerUpScheduled"))
			{
				storePowerUpActive = "default";
				return ;
			}

			//If start date is earlier than now, set actual store offer values
			if(storePowerUpStartDate < DateTime.UtcNow)
			{
				ZPlayerPrefs.SetString("store_storePowerUpsActive",ZPlayerPrefs.GetString("store_storePowerUpScheduled"));
			}
			else
			{
				storePowerUpActive = "default";
				return ;
			}
		}

		// Skipped while a special power-up sale runs, which keeps its value and expiry.
		if(ZPlayerPrefs.GetString("store_storePowerUpsActive") != "default" && !timedPowerUpOffer)
		{
			
			//Checking expirity date
			if(!ZPlayerPrefs.HasKey("store_salePowerUpsExpirityDate"))
			{
				ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
			}
			try
			{	
				storePowerUpExpirityDate = DateTime.ParseExact(ZPlayerPrefs.GetString("store_salePowerUpsExpirityDate"),"yyyyMMddHHmmss",null);
			}
			catch (FormatException)
			{
				ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));
				Fabric.Crashlytics.Crashlytics.RecordCustomException("store","salePowerUpsExpirityDateFormatException","salePowerUpsExpirityDateDateFormatException");
			}

			if(storePowerUpExpirityDate > DateTime.UtcNow)
			{
				storePowerUpActive = ZPlayerPrefs.GetString("store_storePowerUpsActive");
                var storePowerUpValues = storePowerUpActive.Split(new[] { ';' });
                // Uses the same field-count rule as the special power-up check.
                if (storePowerUpValues.Length < Enum.GetNames(typeof(PowerUp.PowerUpType)).Length)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "store", 
                        "storePowerUpActiveFormatException",
                        "storePowerUpActiveDateFormatException");
                    storePowerUpExpirityDate = DateTime.MinValue;
                    ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
                    ZPlayerPrefs.SetString("store_storePowerUpsActive", "default");
                    storePowerUpActive = "default";
                    return;
                }
			}
			else
			{
				// As with coins, the schedule and start keys are kept, so the sale shows again
				// only if store_salePowerUpsExpirityDate is later set in the future.
				storePowerUpExpirityDate = DateTime.MinValue;

				//Seguro de vida
				ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate",DateTime.MinValue.ToString("yyyyMMddHHmmss"));

				ZPlayerPrefs.SetString("store_storePowerUpsActive","default");
				storePowerUpActive = "default";
				return ;
			}
		}
	}
	/// <summary>
	/// Side effect: when the power-up expiry is unset or past, it runs the full resetStore before
	/// returning. That also recomputes every coin item flag and the single-item sale.
	/// </summary>
	public string getPowerUpStore()
	{
        // Si devuelve un valor válido, los timers están activos
        if (storePowerUpExpirityDate == DateTime.MinValue || storePowerUpExpirityDate < DateTime.UtcNow)
        {
            resetStore();
        }
		return storePowerUpActive;
	}

	/// <summary>
	/// The config is "minutes" followed by one value per PowerUp.PowerUpType name. With three
	/// types, "60;a;b;c" stores "a;b;c;" for 60 minutes.
	/// </summary>
	public void setPowerUpStoreTimedOffer(string timedPowerUpStoreConfig)
	{
		// No enviamos una oferta si no ha pasado el tiempo minimo entre ofertas
		if(GameManager.instance.playerGetNextTimeForSpecialPowerUpsSale() > DateTime.UtcNow)
			return ;		

		var notificationPowerUpStoreValues = timedPowerUpStoreConfig.Split(new []{';'});
		var storeDefinition = String.Empty;
		// Shorter configs are ignored, and so is any request made before
		// playerGetNextTimeForSpecialPowerUpsSale.
		if(notificationPowerUpStoreValues.Length < Enum.GetNames(typeof(PowerUp.PowerUpType)).Length + 1)
			return ;
			
		timedOffer = true;
		for (int i = 1; i < Enum.GetNames(typeof(PowerUp.PowerUpType)).Length + 1; ++i)
		{
			storeDefinition += notificationPowerUpStoreValues[i] + ";";
		}

		ZPlayerPrefs.SetString("store_specialStorePowerUpScheduled",storeDefinition);
		ZPlayerPrefs.SetString("store_specialSalePowerUpsStartDate",DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
		// Field 0 is parsed as whole minutes; resetStore then applies the new keys at once through
		// checkForSpecialPowerUpOffers.
		ZPlayerPrefs.SetString("store_specialSalePowerUpsExpirityDate",DateTime.UtcNow.AddMinutes(int.Parse(notificationPowerUpStoreValues[0])).ToString("yyyyMMddHHmmss"));
		resetStore();
	}

	public bool isPowerUpOfferRunning()
	{
		// True when a power-up value is set or a special power-up sale is marked running.
		return (storePowerUpActive != "default") || (timedPowerUpOffer == true);
	}

	public bool isPowerUpTimedOfferRunning()
	{
		return timedPowerUpOffer;
	}

	public DateTime getPowerUpOfferStartDate()
	{
		// Only checkForPowerUpOffers sets this, so special power-up sales leave it unchanged.
		return storePowerUpStartDate;
	}

	public DateTime getPowerUpOfferExpirityDate()
	{
		return storePowerUpExpirityDate;
	}

	///////////////////// @BRIEF SingleItem Store methods /////////////

	private void checkForSingleItemOffers()
	{
		// There are three cases. A running sale is kept until it expires. An expired sale is
		// cleared, and no new sale is picked in the same call. With no sale, a new one may be
		// rolled once playerGetNextTimeForSingleItemSale has passed, or at any time when DEBUG is
		// set.
		if(singleItemExpirityDate != DateTime.MinValue)
		{
			if(singleItemExpirityDate <= DateTime.UtcNow)
			{
                // Both the fields and the persisted keys are cleared, so the constructor does not
                // restore the sale again.
                singleItemExpirityDate = DateTime.MinValue;
                if (ZPlayerPrefs.HasKey("store_singleItemExpirityDate"))
                    ZPlayerPrefs.DeleteKey("store_singleItemExpirityDate");

                singleItemActive = "default";
                if (ZPlayerPrefs.HasKey("store_singleItemActive"))
                    ZPlayerPrefs.DeleteKey("store_singleItemActive");
			}
			else
				return ;
		}
		else if(DateTime.UtcNow >= GameManager.instance.playerGetNextTimeForSingleItemSale() || GameManager.DEBUG == true)
        {
            // Venta para nuevos usuarios o los que no hayan llegado al burbujas minimo para recibirla
            if (GameManager.instance.playerGetNumberOfSession() <= GameManager.instance.settingGetSingleItemSaleMaxSessionsWelcomeSale() ||
                GameManager.DEBUG == true)
			{
                // Welcome config, five ';' fields:
                // packRange;discountRange;minBoardsToday;maxHardCurrency;minutes. Each range is
                // written "min_max".
                string[] config = GameManager.instance.settingGetSingleItemSaleWelcomeConfig().Split(new[] { ';' });

                if (config.Length < 5)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "Store",
                        "configErrorInWelcomeSingleItemSale",
                        "configErrorInWelcomeSingleItemSale");
					return;
                }

                // Requires at least config[2] boards played today. In the welcome branch, DEBUG
                // bypasses both this and the balance test.
                if (int.Parse(config[2]) <= GameManager.instance.playerGetNumberOfBoardsPlayedToday() ||
                    GameManager.DEBUG == true)
				{
                    // Offered only while the player's hard currency balance is at most config[3].
                    if (int.Parse(config[3]) >= GameManager.instance.playerGetHardCurrencyBalance() ||
                        GameManager.DEBUG == true)
					{
                        string[] auxValues = config[0].Split(new[] { '_' });
                        if (auxValues.Length < 2)
                        {
                            Fabric.Crashlytics.Crashlytics.RecordCustomException(
                                "Store",
                                "configErrorInWelcomeItemSalePackConfig",
                                "configErrorInSingleItemSaleWinnerPackConfig");                     
                            return;
                        }
						// UnityEngine.Random.Range with ints excludes its upper bound, so "2_4"
						// picks pack 2 or 3.
						singleItemActive = UnityEngine.Random.Range(int.Parse(auxValues[0]), int.Parse(auxValues[1])) + ";";
						
						auxValues = config[1].Split(new[] { '_' });
                        if (auxValues.Length < 2)
                        {
                            Fabric.Crashlytics.Crashlytics.RecordCustomException(
                                "Store",
                                "configErrorInWelcomeItemSaleDiscountConfig",
                                "configErrorInSingleItemSaleWinnerDiscountConfig");                     
                            return;
                        }
						// The discount comes from the second range. "10_30" gives 10 to 29, and
						// the finished value might read "2;15".
						singleItemActive += UnityEngine.Random.Range(int.Parse(auxValues[0]), int.Parse(auxValues[1])).ToString();

						// The sale lasts config[4] minutes; both values are persisted so the sale
						// survives a restart.
						singleItemExpirityDate = DateTime.UtcNow.AddMinutes(int.Parse(config[4]));
                        ZPlayerPrefs.SetString(
							"store_singleItemExpirityDate", 
							singleItemExpirityDate.ToString("yyyyMMddHHmmss"));
                        ZPlayerPrefs.SetString(
							"store_singleItemActive", 
							singleItemActive);

                        // The next welcome sale can start only after this expiry plus the welcome
                        // minimum gap.
                        GameManager.instance.playerSetNextTimeForSingleItemSale(
                            singleItemExpirityDate.AddMinutes(GameManager.instance.settingGetSingleItemSaleWelcomeMinGap()));
                    }
                }
            } else
            {
                // Players who have bought anything get the purchaser config, and everyone else
                // gets the non-purchaser one. Both use the same five-field layout as the welcome
                // config.
                string[] config;
                if(GameManager.instance.playerGetNumberOfPurchases() > 0)
                    config = GameManager.instance.settingGetSingleItemSaleWinnerPurchaserConfig().Split(new[] { ';' });
                else
                    config = GameManager.instance.settingGetSingleItemSaleWinnerNotPurchaserConfig().Split(new[] { ';' });

                if (config.Length < 5)
                {
                    Fabric.Crashlytics.Crashlytics.RecordCustomException(
                        "Store",
                        "configErrorInSingleItemSaleWinner",
                        "configErrorInSingleItemSaleWinner");
                    return;
                }

                // Unlike the welcome branch, there is no DEBUG bypass here: both the boards-played
                // and the balance conditions must hold.
                if (int.Parse(config[2]) <= GameManager.instance.playerGetNumberOfBoardsPlayedToday() &&
                    int.Parse(config[3]) >= GameManager.instance.playerGetHardCurrencyBalance())
				{
					string[] auxValues = config[0].Split(new[] { '_' });
                    if (auxValues.Length < 2)
                    {
                        Fabric.Crashlytics.Crashlytics.RecordCustomException(
                            "Store",
                            "configErrorInSingleItemSaleWinnerPackConfig",
                            "configErrorInSingleItemSaleWinnerPackConfig");                     
                        return;
                    }
					singleItemActive = UnityEngine.Random.Range(int.Parse(auxValues[0]), int.Parse(auxValues[1])).ToString() + ";";

					auxValues = config[1].Split(new[] { '_' });
                    if (auxValues.Length < 2)
                    {
                        Fabric.Crashlytics.Crashlytics.RecordCustomException(
                            "Store",
                            "configErrorInSingleItemSaleWinnerDiscountConfig",
                            "configErrorInSingleItemSaleWinnerDiscountConfig");                     
                        return;
                    }
					singleItemActive += UnityEngine.Random.Range(int.Parse(auxValues[0]), int.Parse(auxValues[1])).ToString();

					// Persisted in the same way as the welcome sale, but with the winner minimum
					// gap before the next sale.
					singleItemExpirityDate = DateTime.UtcNow.AddMinutes(int.Parse(config[4]));
					ZPlayerPrefs.SetString("store_singleItemExpirityDate", singleItemExpirityDate.ToString("yyyyMMddHHmmss"));
					ZPlayerPrefs.SetString("store_singleItemActive", singleItemActive);

					GameManager.instance.playerSetNextTimeForSingleItemSale(
                        singleItemExpirityDate.AddMinutes(GameManager.instance.settingGetSingleItemSaleWinnerMinGap()));
				}
            }
        }
	}

    public StoreItem getSingleItemStoreItem()
	{
        // "2;15" selects the item whose SKU ends in the numeric segments 2 and 15, such as
        // "package_of_coins_0002_0015". Leading zeros don't matter, because both sides go through
        // int.Parse.
        var storeData = singleItemActive.Split(new[] { ';' });
        // Returns null when no sale runs or when the value lacks a discount field.
        if (singleItemActive == "default" || storeData.Length < 2)
            return null;

        foreach (StoreItem item in storeItems)
        {
            var valuesBySku = item.getStoreSku().Split(new[] { '_' });
            // Each SKU in storeItems is expected to end in two '_'-separated numbers, because
            // every item is parsed here until one matches.
            if (int.Parse(valuesBySku[valuesBySku.Length - 2]) == int.Parse(storeData[0]) &&
                int.Parse(valuesBySku[valuesBySku.Length - 1]) == int.Parse(storeData[1]))
            {
                return item;
            }
        }

        return null;
	}
	public string getSingleItemStore()
	{
        return singleItemActive;
	}
	public bool isSingleItemOfferRunning()
	{
		return (singleItemActive != "default");
	}
	public DateTime getSingleItemOfferExpirityDate()
	{
		// MinValue when no single-item sale is running.
		return singleItemExpirityDate;
	}

	///////////////////// @BRIEF Server modify values methods ///////////
	public void updateValuesFromServer(Dictionary<string, string> newValues)
	{
        // Applies only known keys and ignores all others. Dictionary enumeration order is
        // unspecified, so a reset key and a value key sent in one batch may be applied in either
        // order.
        foreach (string key in newValues.Keys)
		{
			switch (key)
			{
				case "store_storeActive":
					// Raw values are stored without validation; the check methods run by
					// resetStore at the end parse and, where malformed, reset them.
					ZPlayerPrefs.SetString("store_storeActive", newValues[key]);
					break;

				case "store_storeScheduled":
					ZPlayerPrefs.SetString("store_storeScheduled", newValues[key]);
					break;

				case "store_saleStartDate":
					ZPlayerPrefs.SetString("store_saleStartDate", newValues[key]);
					break;

				case "store_saleExpirityDate":
					ZPlayerPrefs.SetString("store_saleExpirityDate", newValues[key]);
					break;

				case "store_timedOffers":
					// A timed offer is applied straight away; setStoreTimedOffer runs its own
					// resetStore before the final one below.
					setStoreTimedOffer(newValues[key]);
					break;

				case "store_resetOffers":
					// Resets only the regular coin sale. Special-sale keys and timedOffer are left
					// as they are.
					ZPlayerPrefs.SetString("store_storeActive", "default");
					ZPlayerPrefs.SetString("store_saleExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
					break;

				case "store_storePowerUpsActive":
					ZPlayerPrefs.SetString("store_storePowerUpsActive", newValues[key]);
					break;

				case "store_storePowerUpScheduled":
					ZPlayerPrefs.SetString("store_storePowerUpScheduled", newValues[key]);
					break;

				case "store_salePowerUpsStartDate":
					ZPlayerPrefs.SetString("store_salePowerUpsStartDate", newValues[key]);
					break;

				case "store_salePowerUpsExpirityDate":
					ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate", newValues[key]);
					break;

				case "store_timedPowerUpsOffers":
					setPowerUpStoreTimedOffer(newValues[key]);
					break;

				case "store_powerUpsResetOffers":
					// Resets only the regular power-up sale, in the same way as store_resetOffers
					// does for coins.
					ZPlayerPrefs.SetString("store_storePowerUpsActive", "default");
					ZPlayerPrefs.SetString("store_salePowerUpsExpirityDate", DateTime.MinValue.ToString("yyyyMMddHHmmss"));
					break;
			}
		}
		// One final full recomputation, so every written key is applied to item flags and offer
		// fields.
		resetStore();
	}

    /// <summary>
    /// Needs at least four ';' fields, but stores only field 0, under store_special_saleType.
    /// </summary>
    private void processSpecialSaleFromServer(string values)
    {
        var auxValues = values.Split(new[] { ';' });

        if (auxValues.Length < 4)
        {
            return;
        }

        ZPlayerPrefs.SetString("store_special_saleType", auxValues[0]);
    }
}
