/*
 * Static pass-through from game code to the Distimo Android plugin for initialization, user
 * registration, banner clicks and purchase events, plus a table of product names.
 */
using System.Collections;
using UnityEngine;

public class DistimoOperations
{
	/// <summary>
	/// Maps short product keys to Distimo product names; the Hashtable indexer returns null for a
	/// key that is not in the table.
	/// </summary>
	public static Hashtable DISTIMO_VALUES = new Hashtable 
	{
		{"cherries1","Cherries_Small"},
		{"cherries2","Cherries_Medium"},
		{"cherries3","Cherries_Large"},
		{"cherries4","Cherries_Huge"},
		{"melons1","Melons_Small"},
		{"melons2","Melons_Medium"},
		{"melons3","Melons_Large"},
		{"melons4","Melons_Huge"},
		{"cards1","ScratchCards_Small"},
		{"pack1","Pack_Small"},
		{"pack2","Pack_Medium"},
		{"pack3","Pack_Large"},
	};
	
	public static void initialize()
	{
			DistimoAndroid.Initialize(Configuration.DISTIMO_SDK_KEY);
	}
	public static void onUserRegistered()
	{
		DistimoAndroid.OnUserRegistered();
	}
	public static void onBannerClick(string publisher)
	{
		DistimoAndroid.OnBannerClick(publisher);
	}
	public static void onInAppPurchase(string productId, string androidOrderId, float iOSPrice, int iOSQuantity)
	{
		// Only productId and androidOrderId reach the plugin; iOSPrice and iOSQuantity are not
		// forwarded.
		DistimoAndroid.OnInAppPurchase(productId, androidOrderId);
	}
	public static void onInAppPurchaseRefunded(string productId, string orderId)
	{
		DistimoAndroid.OnInAppPurchaseRefunded(productId, orderId);
	}
}
