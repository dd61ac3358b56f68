// Stand-in for the Chartboost plug-in for Android (ChartboostAndroid, ChartboostAndroidManager),
// written from its caller in src/ (ChartBoostOperations). No ad network here: caching an
// interstitial fails, none is ever cached, and showing one shows nothing.
using System;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

public static class ChartboostAndroidManager
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFailToCacheInterstitialEvent;
	// Raised when a shown interstitial is closed/clicked; none is ever shown here.
	public static event Action<string, string> didFinishInterstitialEvent;

	internal static void raiseDidFailToCacheInterstitial(string location) { if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location); }
}

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("[Chartboost] init " + appId + " (no ad network here)");
	}

	public static void cacheInterstitial(string location)
	{
		Debug.Log("[Chartboost] no interstitial to cache at " + location);
		ChartboostAndroidManager.raiseDidFailToCacheInterstitial(location);
	}

	public static bool hasCachedInterstitial(string location) { return false; }

	public static void showInterstitial(string location) { Debug.Log("[Chartboost] no interstitial to show at " + location); }
}
