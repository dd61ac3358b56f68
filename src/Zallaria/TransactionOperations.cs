/*
 * Applies a completed store purchase to the player's saved state. proceedPurchase maps the Google
 * store id to an internal key and dispatches to a handler for each product family, then invokes
 * the caller's SendMessage callback and hides the progress dialog. Each handler adds the granted
 * amount from ProductIds to the balances kept by Configuration, sets the ads-removed flag, saves
 * PlayerPrefs, consumes the product through GoogleIAB and shows a localized popup with the result.
 */
using System.Collections;
using UnityEngine;
using Prime31;


public class TransactionOperations : MonoBehaviour
{
	public Camera hudCam;
	
	public static TransactionOperations instance;

	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the TransactionOperations script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	
	/// <summary>
	/// productId must be a key of ProductIds.GOOGLE_IDS. The callback runs after the grant and
	/// popup, with DontRequireReceiver so that a target lacking the method is not an error.
	/// </summary>
	public void proceedPurchase (string productId, int quantity, Hashtable buyCallback)
	{
		string googlePid = string.Empty;
		
		googlePid = ProductIds.GOOGLE_IDS[productId].ToString();
		
		
		switch (googlePid)
		{
		case "cherries1":
		case "cherries2":
		case "cherries3":
		case "cherries4":
		
			purchaseCherries(googlePid, quantity, productId);
			
			break;

		case "melons1":
		case "melons2":
		case "melons3":
		case "melons4":
		
			purchaseMelons(googlePid, quantity, productId);
			
			break;

		case "cards1":
		
			purchaseCards(googlePid, quantity, productId);
			
			break;

		case "pack1":
		case "pack2":
		case "pack3":
			
			purchasePack(googlePid, quantity, productId);
			
			break;
		}
		

		// buyCallback must hold the callback and callbackTarget keys, as built by
		// PurchaseOperations.buyProduct.
		if (buyCallback != null)
		{
			string callback = (string)buyCallback["callback"];
			
			GameObject callbackTarget = (GameObject)buyCallback["callbackTarget"];
			callbackTarget.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
		}
		
		EtceteraAndroid.hideProgressDialog();
	}
	
	#region Getting a product (ITEM) from inapp click
	
	private void purchasePack (string valueId, int quantity, string productId)
	{
		print("purchasePack");
		
		// Example: pack2 with quantity 1 adds 150000 cherries, 90 melons and 20 turbos, with the
		// turbos going to the lightnings balance.
		Hashtable packHash = (Hashtable)ProductIds.PACKS_VALUES[valueId];
			
		int cherries = (int)packHash["cherries"] * quantity;
		int melons = (int)packHash["melons"] * quantity;
		int lightnings = (int)packHash["turbos"] * quantity;
		
		Configuration.cherries(Configuration.cherries() + cherries);
		Configuration.melons(Configuration.melons() + melons);
		Configuration.lightnings(Configuration.lightnings() + lightnings);
		
		Configuration.adsRemoved(true);
		
		// The new balances are written to PlayerPrefs before the product is consumed with the
		// store.
		PlayerPrefs.Save();
		
		GoogleIAB.consumeProduct(productId);
		
		//Отображения диалога для покупки Пака
		PopupManager.instance.hudCam = hudCam;
		
		string text = Localizer.getString("youJustBoughtPack", new string[] {
			cherries.ToString(), melons.ToString(), lightnings.ToString()});
		
		PopupManager.instance.showOkPopup(text, "destroyMessagePopupTransactions", gameObject);
	}

	
	private void purchaseCherries (string valueId, int quantity, string productId)
	{
		print("purchaseCherries");
		
		// Example: cherries2 gives 10000 per unit. The popup shows the amount added and the new
		// total read back from Configuration.
		int val = (int)ProductIds.VALUES[valueId];
	
		Configuration.cherries(Configuration.cherries() + val * quantity);
		
		Configuration.adsRemoved(true);
		
		PlayerPrefs.Save();
		
		GoogleIAB.consumeProduct(productId);
		
		PopupManager.instance.hudCam = hudCam;
		
		string text = Localizer.getString("youJustBoughtCherries", new string[] {
			(val * quantity).ToString(), Configuration.cherries().ToString()});
		
		PopupManager.instance.showOkPopup(text, "destroyMessagePopupTransactions", gameObject);
	}
	
	private void purchaseMelons (string valueId, int quantity, string productId)
	{
		print("purchaseMelons");
		
		// Same steps as purchaseCherries, applied to the melons balance; melons3 adds 1000 per
		// unit.
		int val = (int)ProductIds.VALUES[valueId];
		
		Configuration.melons(Configuration.melons() + val * quantity);
		
		Configuration.adsRemoved(true);
		
		PlayerPrefs.Save();
		
		GoogleIAB.consumeProduct(productId);
		
		//Отображения диалога для покупки Melons 30, 300, 1000, 2500
		PopupManager.instance.hudCam = hudCam;
		
		string text = Localizer.getString("youJustBoughtMelons", new string[] {
			(val * quantity).ToString(), Configuration.melons().ToString()});
		
		PopupManager.instance.showOkPopup(text, "destroyMessagePopupTransactions", gameObject);
	}
	
	private void purchaseCards (string valueId, int quantity, string productId)
	{
		print("purchaseCards");
		
		int val = (int)ProductIds.VALUES[valueId];
		
		// Bought cards are added to the paid card type only.
		string cardType = ScratchData.CARD_TYPE_NAME[CARD_TYPE.PAID];
		
		Configuration.scratchCards(cardType,
			Configuration.scratchCards(cardType) + val * quantity);
		
		Configuration.adsRemoved(true);
		
		PlayerPrefs.Save();
		
		GoogleIAB.consumeProduct(productId);
		
		//Отображения диалога для покупки Карты
		PopupManager.instance.hudCam = hudCam;
		
		// The popup total counts paid and free cards together, so it can exceed the amount just
		// bought.
		int cardsGot = Configuration.scratchCards(cardType)
			+ Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.FREE]);
		
		string text = Localizer.getString("youJustBoughtCards", new string[] {
			(val * quantity).ToString(), cardsGot.ToString()});
		
		PopupManager.instance.showOkPopup(text, "destroyMessagePopupTransactions", gameObject);
	}
	
	#endregion

	private void destroyMessagePopupTransactions()
	{
	}
}
