/*
 * Drives Google Play in-app billing through Prime31's GoogleIAB. Awake subscribes to the
 * GoogleIABManager events and initialises billing; the billing-supported event enables purchases
 * and queries the inventory, and the inventory reply grants owned products and records prices.
 * buyProduct remembers an optional SendMessage callback and starts a purchase, and on success
 * purchaseSuccessfull hands the product and that callback to TransactionOperations, logs Flurry
 * analytics and a coroutine uploads the receipt. The instance, canMakePayments and buyCallback are
 * state shared across these handlers, and OnDestroy removes the subscriptions and unbinds the
 * billing service.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class PurchaseOperations : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. Later copies return early and never subscribe to billing events.
	/// </summary>
	public static PurchaseOperations instance;
	
	public Camera hudCam;
	
	/// <summary>
	/// Becomes true only when the billing-supported event fires. Until then buyProduct shows a
	/// no-permission popup instead of buying.
	/// </summary>
	private bool canMakePayments;
	
	private bool productListReceived;
	
	/// <summary>
	/// Callback method name and target object from the latest buyProduct call, or null. It is read
	/// whenever a purchase is granted, including owned items found by the inventory query.
	/// </summary>
	private Hashtable buyCallback;
	
	
	#region Unity lifecycle methods and related
	
	
	public void Awake()
	{
		if (instance)
		{
			print("Only one instance of the PurchaseOperations script in a scene is allowed");
			return;
		}
		
		instance = this;
		
		GoogleIABManager.billingSupportedEvent += onGoogleBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += onGoogleBillingNotSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent += onGooglePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += onGooglePurchaseFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent += onGoogleQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += onGoogleQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += this.onGoogleConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += this.onGoogleConsumePurchaseFailedEvent;
		
        // Initialisation follows the subscriptions so that the billing-supported or not-supported
        // event reaches the handlers above.
        GoogleIAB.init(Configuration.IAB_ANDROID_KEY);
	}
	
	
	public void OnApplicationPause (bool pause)
	{
		if (!pause && !productListReceived)
		{
		}
	}
	
	
	#endregion
	
	
	#region Inapps Flow
	
	/// <summary>
	/// pid is an internal key such as melons2 and is converted to the Google store id before the
	/// purchase starts. quantity is not passed to the store: grants from the store always use
	/// quantity 1.
	/// </summary>
	public void buyProduct (string pid, int quantity, string callback, GameObject callbackTarget)
	{
		print("buying " + pid + " can?: " + canMakePayments + " " + productListReceived);
		
		if (canMakePayments)
		{			
			// A callback is kept only when there is both a non-empty method name and a target
			// object; otherwise any callback left from an earlier call is cleared.
			if (!string.IsNullOrEmpty(callback) && callbackTarget != null)
			{
				buyCallback = new Hashtable{{"callback", callback}, {"callbackTarget", callbackTarget}};
			}
			else
			{
				buyCallback = null;
			}
			
			// Example: pid melons2 resolves to rws2gp_stars_2, while an unknown pid gives null.
			string googlePid = ProductIds.getStoreId(pid, ProductIds.GOOGLE_IDS);
			
					
			print("googlePid: " + googlePid);

			GoogleIAB.purchaseProduct(googlePid);
		}
		else
		{
			// The popup uses this script's HUD camera and is given destroyMessagePopupStoreKit on
			// this object as its callback.
			PopupManager.instance.hudCam = hudCam;
			
			string text = Localizer.getString("youHaveNoPermission");
			
			PopupManager.instance.showOkPopup(text, "destroyMessagePopupStoreKit", gameObject);
				
			return;
		}
	}
	
		
	/// <summary>
	/// On the first cancel the stored unique flag is unset, so the params get a BY_UNIQUE count and
	/// the flag is then set. Every later cancel takes the BY_SESSION branch.
	/// </summary>
	private void onIOSPurchaseCancelled (string error)
	{
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		
		if (!Configuration.flurryUnique(
			FlurryEvents.UNIQUE + FlurryEvents.PURCHASE_CANCEL))
		{
			flurryParams[FlurryEvents.BY_UNIQUE] = "Count";
			
			Configuration.flurryUnique(
					FlurryEvents.UNIQUE + FlurryEvents.PURCHASE_CANCEL
				, true);
		}
		else
		{
			flurryParams[FlurryEvents.BY_SESSION] = "Count";
		}
	}
	
	
	private void onIOSPurchaseFailed (string error)
	{
		print("onIOSPurchaseFailed: " + error);
	}


	private void onIOSRestoreTransactionsFinished()
	{
		print("onIOS Restore Transactions Finished");
	}


	private void onIOSRestoreTransactionsFailed(string error)
	{
		print("onIOS Restore Transactions FAIL " + error);
	}
	
	private IEnumerator sendReceiptToServer (string receipt)
	{					
		print("sendReceiptToServer: " + receipt);
		
		var url = string.Empty;
		
		var rec = string.Empty;
		var udid = string.Empty;
		
		WWWForm form = new WWWForm();
		
		form.AddField("udid", udid);
		form.AddField("receipt", rec);
		
		WWW www = new WWW(url, form);
		
		yield return www;
		
		if (www.error != null)
		{
			print("sendReceiptToServer err - " + www.error);
		}
		else
		{
			print("sendReceiptToServer - no error");
		}
	}
	
	/// <summary>
	/// Rebuilds the Google signed-data JSON from the purchase fields, with purchaseState fixed at
	/// 0, and appends the signature in form-encoded style. The result is passed through
	/// UtilsEx.ConvertStringToBase64 and posted with the device's OpenUDID. The outcome is only
	/// logged; failures are not retried.
	/// </summary>
	private IEnumerator sendReceiptToServerGoogle (GooglePurchase purchase)
	{
		string url = Configuration.PURCHASE_DATA_COLLECTION_URL_GOOGLE;
		
		var rec = string.Empty;
		var udid = OpenUdidAndroid.getOpenUDID();
		
		string signedDataJson = "{\"orderId\":\"" + purchase.orderId +
			"\",\"packageName\":\"" + purchase.packageName +
			"\",\"productId\":\"" + purchase.productId +
			"\",\"purchaseTime\":" + purchase.purchaseTime +
			",\"purchaseState\":" + 0 +
			",\"purchaseToken\":\"" + purchase.purchaseToken +
			"\"}";
		rec = "signedData=" + signedDataJson + "&signature=" + purchase.signature;
		
		rec = UtilsEx.ConvertStringToBase64(rec);
		
		WWWForm form = new WWWForm();
		
		form.AddField("udid", udid);
		form.AddField("receipt", rec);
		
		WWW www = new WWW(url, form);
		
		yield return www;
		
		if (www.error != null)
		{
			print("sendReceiptToServerGoogle err " + www.error);
		}
		else
		{
			print("sendReceiptToServerGoogle - no error");
		}
	}


	#endregion


	#region GOOGLE


	// Listens for the billing supported event
    private void onGoogleBillingSupportedEvent()
    {
		print("onGoogleBillingSupportedEvent");
		
		// Purchases are allowed from here on. The inventory query that follows delivers owned
		// purchases and prices to onGoogleQueryInventorySucceededEvent.
		canMakePayments = true;
		
		string[] skus = new string[] { "blgp_cherries_1", "blgp_cherries_2", "blgp_cherries_3", "blgp_cherries_4", "blgp_cherries_1", "blgp_melons_1", "blgp_melons_2", "blgp_melons_3", "blgp_melons_4", "blgp_scratch_1", "blgp_bundle_starter", "blgp_bundle_advance", "blgp_bundle_pro" };
		GoogleIAB.queryInventory(skus);
    }


    // Listens for the billing not supported event
    private void onGoogleBillingNotSupportedEvent(string error)
    {
		print("billingNotSupportedEvent: " + error);
    }


    // Listens for purchase complete, either through the flow or through a restore
    private void onGooglePurchaseSucceededEvent(GooglePurchase purchase)
    {
		print("onGooglePurchaseSucceededEvent: " + purchase.ToString() + " purchase time: " + purchase.purchaseTime);
		
		// The item is granted first, with quantity fixed at 1, and only then does the receipt
		// upload coroutine start.
		purchaseSuccessfull(purchase.productId, 1);
		
		StartCoroutine(sendReceiptToServerGoogle(purchase));
		registerDistimoPurchase(purchase.productId, purchase.orderId, 0);
    }

	private void destroyMessagePopupStoreKit()
	{
	}
	
    // Listens for purchase failure, either through the flow or through a restore
    private void onGooglePurchaseFailedEvent(string error, int responce)
    {
        print("onGooglePurchaseFailedEvent " + error);
		// Hides the progress dialog on failure. On success the dialog is hidden by
		// TransactionOperations.proceedPurchase instead.
		EtceteraAndroid.hideProgressDialog();
    }


    // Listens for a succesful query
    private void onGoogleQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
		print("onGoogleQueryInventorySucceededEvent");
		
		// Each purchase the store still reports as owned is granted through purchaseSuccessfull,
		// with quantity 1 and whatever buyCallback is currently stored.
		foreach (GooglePurchase gp in purchases)
		{
			purchaseSuccessfull(gp.productId, 1);
		}
		
		// Prices are stored by SKU; setPriceByID skips SKUs not listed in ProductIds.GOOGLE_IDS.
		for (int i = 0; i < skus.Count; ++i) 
		{
			ProductIds.setPriceByID(skus[i].productId, skus[i].price);
		}
    }


    // Listens for a failed query
    private void onGoogleQueryInventoryFailedEvent(string error)
    {
        Debug.Log("onGoogleQueryInventoryFailedEvent: " + error);
    }
	
	
	private void onGoogleConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		print("onGoogleConsumePurchaseSucceededEvent: " + purchase.productId);
	}

	private void onGoogleConsumePurchaseFailedEvent(string error)
	{
		print("onGoogleConsumePurchaseFailedEvent " + error);
	}


	#endregion


	#region Distimo
	
	
	private void registerDistimoPurchase(string productId, string orderId, int quantity)
	{
		float price = -1;
		
		string key = (string)ProductIds.GOOGLE_IDS[productId];
	}
	
	
	private void registerDistimoRestore(string productId, string orderId)
	{
		string key = (string)ProductIds.GOOGLE_IDS[productId];
	}
	
	
	#endregion
	
	
	/// <summary>
	/// productId is a Google store id and must be a key of ProductIds.GOOGLE_IDS, because both this
	/// method and proceedPurchase call ToString on the looked-up value. After granting, it logs an
	/// in-app purchase event grouped by product family. For the first two purchases only, it also
	/// logs an event bucketing the time reported by Configuration.timePurchase.
	/// </summary>
	private void purchaseSuccessfull (string productId, int quantity)
	{
		print("purchaseSuccessfull");
		
		TransactionOperations.instance.hudCam = hudCam;
		
		TransactionOperations.instance.proceedPurchase(productId, quantity, buyCallback);
	
		string purchaseId = "unknown";
		
		string googlePid = "unknown";
		
		googlePid = ProductIds.GOOGLE_IDS[productId].ToString();
		
		
		// The internal key picks the analytics parameter name; a key outside these cases leaves it
		// as unknown.
		switch (googlePid)
		{
		case "cherries1":
		case "cherries2":
		case "cherries3":
		case "cherries4":
		
			purchaseId = FlurryEvents.PURCHASE_CHERRIES;
			
			break;
		
		case "melons1":
		case "melons2":
		case "melons3":
		case "melons4":
		
			purchaseId = FlurryEvents.PURCHASE_MELONS;
			
			break;
		
		case "cards1":
			
			purchaseId = FlurryEvents.PURCHASE_CARDS;
			
			break;
		
		case "pack1":
		case "pack2":
		case "pack3":
			
			purchaseId = FlurryEvents.PURCHASE_PACKS;
			
			break;
		}
		
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		
		flurryParams[purchaseId] = productId;
		
		FlurryAnalytics.logEvent(FlurryEvents.IN_APP_PURCHASES, flurryParams);
		
		
		//Flurry - 1st and 2nd purchases
		
		if (!Configuration.flurryUnique(
			FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE)
		||  !Configuration.flurryUnique(
			FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE))
		{
			print("---- UNIQUE " + Configuration.flurryUnique(
				FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE) + " " +
				Configuration.flurryUnique(
				FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE));
				
			// This block is entered while either the first or second purchase flag is unset. Flags
			// are read by passing one argument and set by passing true as well.
			Dictionary<string, string> nvpFlurry = new Dictionary<string, string>();
			
			// Buckets are half-open ranges in seconds. Example: 90000 s is at least 86400 and
			// below 172800, so it reports 1d-2d; any value below 3600, negative ones included,
			// reports < 1h.
			int timeSec = (int)Configuration.timePurchase();
			
			string howMuchTimeHasPassed;
			
			if (timeSec < (60 * 60))
			{
				howMuchTimeHasPassed = "< 1h";
			}
			else if (timeSec >= (60 * 60) && timeSec < (60 * 60 * 24))
			{
				howMuchTimeHasPassed = "1h-1d";
			}
			else if (timeSec >= (60 * 60 * 24) && timeSec < (60 * 60 * 24 * 2))
			{
				howMuchTimeHasPassed = "1d-2d";
			}
			else if (timeSec >= (60 * 60 * 24 * 2) && timeSec < (60 * 60 * 24 * 3)) //2-3 days
			{
				howMuchTimeHasPassed = "2d-3d";
			}
			else if (timeSec >= (60 * 60 * 24 * 3) && timeSec < (60 * 60 * 24 * 5)) //3-5 days
			{
				howMuchTimeHasPassed = "3d-5d";
			}
			else if (timeSec >= (60 * 60 * 24 * 5) && timeSec < (60 * 60 * 24 * 10)) //5-10 days
			{
				howMuchTimeHasPassed = "5d-10d";
			}
			else if (timeSec >= (60 * 60 * 24 * 10) && timeSec < (60 * 60 * 24 * 15)) //10-15 days
			{
				howMuchTimeHasPassed = "10d-15d";
			}
			else if (timeSec >= (60 * 60 * 24 * 15) && timeSec < (60 * 60 * 24 * 20)) //15-20 days
			{
				howMuchTimeHasPassed = "15d-20d";
			}
			else if (timeSec >= (60 * 60 * 24 * 20) && timeSec < (60 * 60 * 24 * 30)) //20-30 days
			{
				howMuchTimeHasPassed = "20d-30d";
			}
			else if (timeSec >= (60 * 60 * 24 * 30) && timeSec < (60 * 60 * 24 * 45)) //30-45 days
			{
				howMuchTimeHasPassed = "30d-45d";
			}
			else if (timeSec >= (60 * 60 * 24 * 45) && timeSec < (60 * 60 * 24 * 60)) //45-60 days
			{
				howMuchTimeHasPassed = "45d-60d";
			}
			else if (timeSec >= (60 * 60 * 24 * 60)) //60+ days
			{
				howMuchTimeHasPassed = "60d+";
			}
			else
			{
				howMuchTimeHasPassed = "error..";
			}
			
			nvpFlurry[FlurryEvents.BY_UNIQUE] = howMuchTimeHasPassed;
			
			// The first flag is always set before the second, so the first purchase logs
			// FIRST_PURCHASE, the next one logs SECOND_PURCHASE, and later purchases skip this
			// block entirely.
			if (!Configuration.flurryUnique(
				FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE))
			{
				Configuration.flurryUnique(
					FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE
					, true);
				
				print("zapis flurry unique za first");
				
				FlurryAnalytics.logEvent(FlurryEvents.FIRST_PURCHASE, nvpFlurry);
			}
			else if (!Configuration.flurryUnique(
				FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE))
			{
				Configuration.flurryUnique(
					FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE
					, true);
				
				print("zapis flurry unique za second");
				
				FlurryAnalytics.logEvent(FlurryEvents.SECOND_PURCHASE, nvpFlurry);
			}
		}
		
	}


    /// <summary>
    /// Mirrors the subscriptions made in Awake so the static events stop referencing this destroyed
    /// object, then releases the billing service.
    /// </summary>
    private void OnDestroy()
    {
		// Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= onGoogleBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= onGoogleBillingNotSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent -= onGooglePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= onGooglePurchaseFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= onGoogleQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= onGoogleQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= this.onGoogleConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= this.onGoogleConsumePurchaseFailedEvent;
        
        GoogleIAB.unbindService();
    }
	
}
