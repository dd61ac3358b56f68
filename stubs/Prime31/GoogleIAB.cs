// Stand-in for Prime31's Google IAB plug-in (Android billing): GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo, written from their callers in src/ (PurchaseOperations,
// TransactionOperations). There is no Google Play here, so billing answers UNPAID: init succeeds,
// the inventory holds no prices and no purchases, and every purchase ends in purchaseFailedEvent.
//
// TEST-ONLY HOOK: GoogleIAB.succeedNextPurchaseForTest(). Nothing in src/ or stubs/ calls it; it is
// reachable only from a test's own call. It makes the NEXT purchaseProduct raise
// purchaseSucceededEvent with a GooglePurchase for the requested sku (unsigned, marked as a test
// order). Nothing else makes a purchase succeed. consumeProduct succeeds only for such a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

namespace Prime31
{
	public class GooglePurchase
	{
		public string orderId;
		public string packageName;
		public string productId;
		public long purchaseTime;
		public string purchaseToken;
		public string signature;

		public override string ToString()
		{
			return "<GooglePurchase> orderId: " + orderId + ", productId: " + productId + ", purchaseTime: " + purchaseTime + ", purchaseToken: " + purchaseToken + ", signature: " + signature;
		}
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void raiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void raisePurchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void raisePurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
		internal static void raiseQueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
		internal static void raiseConsumeSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
		internal static void raiseConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class GoogleIAB
	{
		const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
		static bool succeedNextPurchase;
		static int testOrders;
		static readonly List<GooglePurchase> owned = new List<GooglePurchase>(); // made and not yet consumed

		// TEST-ONLY: see the top of this file.
		public static void succeedNextPurchaseForTest()
		{
			Debug.Log("[GoogleIAB] test hook: the next purchase succeeds");
			succeedNextPurchase = true;
		}

		public static void init(string publicKey)
		{
			Debug.Log("[GoogleIAB] init: billing answers unpaid here");
			GoogleIABManager.raiseBillingSupported();
		}

		// No prices are known here; the only purchases are the unconsumed ones really made.
		public static void queryInventory(string[] skus)
		{
			Debug.Log("[GoogleIAB] queryInventory " + string.Join(",", skus) + ": no prices, " + owned.Count + " owned");
			GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
		}

		public static void purchaseProduct(string sku)
		{
			if (!succeedNextPurchase)
			{
				Debug.Log("[GoogleIAB] purchase " + sku + ": billing unavailable, not paid");
				GoogleIABManager.raisePurchaseFailed("billing unavailable: purchase not paid", BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);
				return;
			}
			succeedNextPurchase = false;
			int n = ++testOrders;
			var p = new GooglePurchase { orderId = "test-order-" + n, packageName = "test", productId = sku, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseToken = "test-token-" + n, signature = string.Empty };
			owned.Add(p);
			Debug.Log("[GoogleIAB] purchase " + sku + ": succeeded by the test hook (" + p.orderId + ")");
			GoogleIABManager.raisePurchaseSucceeded(p);
		}

		public static void consumeProduct(string sku)
		{
			var p = owned.Find(x => x.productId == sku);
			if (p == null)
			{
				Debug.Log("[GoogleIAB] consume " + sku + ": no such purchase");
				GoogleIABManager.raiseConsumeFailed("no owned purchase of " + sku);
				return;
			}
			owned.Remove(p);
			Debug.Log("[GoogleIAB] consume " + sku + " (" + p.orderId + ")");
			GoogleIABManager.raiseConsumeSucceeded(p);
		}

		public static void unbindService() { Debug.Log("[GoogleIAB] unbindService"); }
	}
}
