// Stand-in for the Distimo SDK plug-in for Android (DistimoAndroid: app-marketing attribution),
// written from its caller in src/ (DistimoOperations). Nothing is sent: the calls are printed as
// "[Distimo] ...".
using UnityEngine;

public static class DistimoAndroid
{
	public static void Initialize(string sdkKey) { Debug.Log("[Distimo] Initialize " + sdkKey); }

	public static void OnUserRegistered() { Debug.Log("[Distimo] OnUserRegistered"); }

	public static void OnBannerClick(string publisher) { Debug.Log("[Distimo] OnBannerClick " + publisher); }

	public static void OnInAppPurchase(string productId, string orderId) { Debug.Log("[Distimo] OnInAppPurchase " + productId + " " + orderId); }

	public static void OnInAppPurchaseRefunded(string productId, string orderId) { Debug.Log("[Distimo] OnInAppPurchaseRefunded " + productId + " " + orderId); }
}
