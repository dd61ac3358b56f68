/*
 * Drives the NativeX SDK. Awake claims the singleton and initializes at once, building Android and
 * iOS settings from Configuration and handing both to NativeXCore. SDK events then move adState: a
 * successful init fetches the "default" ad and redeems currency, the load callback marks the ad
 * cached or failed, and actionComplete refetches after the code "6". showAd reports whether an ad
 * was cached and asks for the next one. Redeemed balances are added to the player's cherries, and
 * OnDestroy unsubscribes every handler added in initializeAds.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class NativeXOperations : MonoBehaviour
{
	public static int LIKE_ID = 970;
	public static int LIKE_ID_ANDROID = 970;
	
	public AD_STATE adState;
	
	public static NativeXOperations instance;
	public static NativeXAndroid android;
	public static NativeXiOS iOS;
	/// <summary>
	/// Set only by a successful SDK init; showAd does nothing until then.
	/// </summary>
	private bool initialized;
	
	void Awake() 
	{
		// A duplicate returns before initializeAds, so the SDK is set up and its events subscribed
		// only once.
		if (instance)
		{
			print("Only one instance of the NativeXOperations script in a scene is allowed");
			return;
		}
		instance = this;
		
		initializeAds();
	}

	public void initializeAds()
	{		
		print("NATIVEX initialize");
					
		iOS = new NativeXiOS(Configuration.NATIVE_X_APP_ID, Configuration.APP_NAME, null);
		iOS.actionId = Configuration.NATIVE_X_ACTION_ID;
		android = new NativeXAndroid(Configuration.NATIVE_X_APP_ID_GOOGLE, Configuration.BUNDLE_INDENTIFIER, Configuration.APP_NAME, null);
		android.actionId = Configuration.NATIVE_X_ACTION_ID_ANDROID;
		NativeXCore.initialization(android, iOS);
		NativeXCore.appWasRun();
		
		NativeXHandler.e_didSDKinitialize += didSDKInititialize;
		NativeXHandler.e_didAdLoad += didInterstitialLoad;
		NativeXHandler.e_actionFailed += actionFailed;
		NativeXHandler.e_actionCompleted += actionComplete;
		NativeXHandler.e_balanceTransfered += balanceTransfered;
		NativeXHandler.e_userLeavingApplication += userLeavingApplication;
	}
	
	public void actionTaken()
	{
		NativeXCore.actionTaken(Configuration.NATIVE_X_ACTION_ID_ANDROID, Configuration.NATIVE_X_ACTION_ID);
	}	
	
	public void didSDKInititialize(bool obj)
	{
  		print(">>>> NATIVEX  didSDKInititialize: "+obj);
		
		if(obj) 
		{
			adState = AD_STATE.SUCCESS_INITIALIZE;
			initialized = true;
			// The first fetch happens only after init succeeds; showAd depends on its result
			// arriving through didInterstitialLoad.
			NativeXCore.fetchAd("default");
			NativeXCore.redeemCurrency();
		}
		else
		{
			adState = AD_STATE.ERROR_INITIALIZE;
		}
	}
	
	public void didInterstitialLoad(string obj) 
	{
		print(">>>> NATIVEX  didInterstitialLoad: "+obj);
			
		// Any string other than this sentinel counts as a loaded ad.
		if(obj != "NO_INTERSTITIAL_LOADED")
		{
			adState = AD_STATE.SUCCESS_CACHED;
		}
		else
		{
			adState = AD_STATE.ERROR_CACHED;
		}
	}
	
	public void balanceTransfered(NativeXCurrencyData obj)
	{
		print(">>>>> NATIVEX  balanceTransfered ");
		 
		int total = 0; 
		// Each balance amount is cast to int before summing, and the sum is added to
		// Configuration.cherries in a single call.
		foreach(NativeXBalance bd in obj.balances)
		{
			total += (int)bd.Amount;
	        Debug.Log("Amout: "+bd.Amount+"-- Display Name: "+bd.DisplayName+" -- External: "+bd.ExternalCurrencyId+" -- ID: "+bd.Id);
		}	
		Configuration.cherries(Configuration.cherries() + total);
		
		// Reported on every transfer, including one whose total is 0; only the Flurry event below
		// requires a total above 0.
		DistimoOperations.onBannerClick("NativeX");
		
		if(total > 0)
		{
			Dictionary<string, string> dicX = new Dictionary<string, string>();
			dicX["All"] = "Count";
			FlurryAndroid.logEvent(FlurryEvents.FREE_CHERRIES_RECEIVED, dicX); // Call a Flurry event.
		}
	}
	
	public void actionFailed(string obj)
	{
		print(">>>> NATIVEX  actionFailed: "+obj);
		
	}	
	
	public void userLeavingApplication(bool obj)
	{
		print(">>>> NATIVEX   userLeavingApplication  "+obj);
		
		DistimoOperations.onBannerClick("NativeX");
		
		Dictionary<string, string> dicT = new Dictionary<string, string>();
		dicT["Tap On Interstitial"] = "nativex";
		FlurryAndroid.logEvent(FlurryEvents.AD_IMPRESSION, dicT);
		
		Dictionary<string, string> dicY = new Dictionary<string, string>();
		dicY["Screen"] = Configuration.lastScreen();
		dicY["Network"] = "nativex";
		FlurryAndroid.logEvent(FlurryEvents.AD_TAPPED, dicY);
	}	
	
	public void actionComplete(string obj)
	{
		print(">>>> NATIVEX  actionComplete: "+obj);
		
		if(obj == "6")
		{
			// This condition holds for every state except CACHING, so a new fetch is skipped only
			// while one is already marked in progress.
			if(adState == AD_STATE.SUCCESS_CACHED || adState != AD_STATE.CACHING)
			{
				print(">>>> NATIVEX  caching 1");
				adState = AD_STATE.CACHING;
				NativeXCore.fetchAd("default");
			}			
			
				
			Dictionary<string, string> dicX = new Dictionary<string, string>();
			dicX["Screen"] = Configuration.lastScreen();
	        dicX["Interstitial Ads  "] = "nativex";	
	        FlurryAndroid.logEvent(FlurryEvents.AD_CLOSED, dicX); // Call a Flurry event.
		}
		// Code "1" triggers a currency redemption, whose result arrives in balanceTransfered.
		if(obj == "1") 
		{
			NativeXCore.redeemCurrency();
		}
	}	
	
	public bool showAd()
	{
		bool shown = false;
		if(!initialized) return shown;
		
		// Example: with SUCCESS_CACHED, true is returned and a new fetch is made while adState
		// stays SUCCESS_CACHED. With ERROR_CACHED, false is returned and a retry sets CACHING. In
		// any other state nothing happens and false is returned.
		if(adState == AD_STATE.SUCCESS_CACHED)
		{
			print(">>>> NATIVEX  showing");
			shown = true;
			NativeXCore.fetchAd("default");// ask for new cache
		}
		else if(adState == AD_STATE.ERROR_CACHED)
		{
			print(">>>> NATIVEX  caching 2");
			adState = AD_STATE.CACHING;
			NativeXCore.fetchAd("default");
		}
		return shown;
	}	
	
	void OnDestroy ()
    {
		// callbacks:
		NativeXHandler.e_didSDKinitialize -= didSDKInititialize;
		NativeXHandler.e_didAdLoad -= didInterstitialLoad;
		NativeXHandler.e_actionFailed -= actionFailed;
		NativeXHandler.e_actionCompleted -= actionComplete;
		NativeXHandler.e_balanceTransfered -= balanceTransfered;
		NativeXHandler.e_userLeavingApplication -= userLeavingApplication;
	}
}
