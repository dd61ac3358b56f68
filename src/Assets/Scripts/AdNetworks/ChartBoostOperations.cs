/*
 * Wraps the Chartboost Android plugin for a single interstitial location, "MainMenu", and tracks
 * its progress in adState. Awake only registers the singleton, so other code must call
 * initializeAds; that starts the SDK, subscribes the cache and finish callbacks and requests the
 * first cache. showInterstitial shows a cached ad if there is one and always requests another. The
 * callbacks move adState and send click and close analytics to Distimo and Flurry, and OnDestroy
 * removes the same callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class ChartBoostOperations : MonoBehaviour
{
	public static ChartBoostOperations instance;
	
	/// <summary>
	/// Set by initializeAds, showInterstitial and the cache callbacks; nothing in this class reads
	/// it.
	/// </summary>
	public AD_STATE adState;
	                           
	private string DEFAULT = "MainMenu";
	
	void Awake() 
	{
		// A second copy leaves instance pointing at the first one and never becomes the singleton.
		if (instance) return;
		instance = this;
	}
	
	public void initializeAds() 
	{
		print("<ChartBoost> ============================= initialize");
		
		ChartboostAndroid.init(Configuration.CHARBOOST_GOOGLE_ID, Configuration.CHARBOOST_GOOGLE_SIG, true);								
		
		ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToCacheInterstitialEvent;		
		ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		
		// Requesting a cache right after init lets the first showInterstitial call find an ad
		// ready.
		ChartboostAndroid.cacheInterstitial(DEFAULT);
		
		adState = AD_STATE.SUCCESS_INITIALIZE;
	}
	
	public bool hasCachedInterstitial() 
	{
		bool cached = false;
		cached = ChartboostAndroid.hasCachedInterstitial(DEFAULT);
		
		return cached;
	}
	
	public bool showInterstitial() 
	{
		print("<ChartBoost> ================================== showInterstitial: ");
		bool shown = false;
		print("<ChartBoost> ================================== hasCachedInterstitial(): " + ChartboostAndroid.hasCachedInterstitial(DEFAULT));
		
		// Example: if an ad is cached, it is shown, a new cache is requested and true is returned;
		// if not, only the cache is requested and false is returned.
		if(ChartboostAndroid.hasCachedInterstitial(DEFAULT))
		{
			shown = true; 
			print("Chartboost                                 show and cache interstitial");
			ChartboostAndroid.showInterstitial(DEFAULT);
			// to make sure no default will be added after showing it
				ChartboostAndroid.cacheInterstitial(DEFAULT);
		}
		else
		{
			ChartboostAndroid.cacheInterstitial(DEFAULT);
		}
		// Set on both branches, so adState reads CACHING until didCacheInterstitialEvent or
		// didFailToCacheInterstitialEvent reports the outcome.
		adState = AD_STATE.CACHING;
		return shown;
	}

	private void didCacheInterstitialEvent(string location) 
	{
		adState = AD_STATE.SUCCESS_CACHED;
		print("<ChartBoost> ================================== didCacheInterstitialEvent("+location+")");
	}
	
	private void didFailToCacheInterstitialEvent(string location) 
	{
		print("<ChartBoost> ================================== didFailToCacheInterstitialEvent("+location+")");
		adState = AD_STATE.ERROR_CACHED;
	}
	
    private void didFinishInterstitialEvent(string location, string reason) 
    {
		print("<ChartBoost> ================================== didFinishInterstitialEvent with reason: "+ reason);
		// Only the reasons "click", "dismiss" and "close" are acted on; any other reason is only
		// printed. A click is reported to Distimo and logged as two Flurry events, one carrying
		// the screen from Configuration.lastScreen().
		if(reason == "click")
		{        
			DistimoOperations.onBannerClick("Chartboost");
			
			Dictionary<string, string> dicT = new Dictionary<string, string>();
			dicT["Tap On Interstitial"] = "chartboost";
			FlurryAndroid.logEvent(FlurryEvents.AD_IMPRESSION, dicT);
			
			Dictionary<string, string> dicY = new Dictionary<string, string>();
			dicY["Screen"] = Configuration.lastScreen();
			dicY["Network"] = "chartboost";
			FlurryAndroid.logEvent(FlurryEvents.AD_TAPPED, dicY);
		}
		if(reason == "dismiss" || reason == "close")
		{
			Dictionary<string, string> dicX = new Dictionary<string, string>();
			dicX["Screen"] = Configuration.lastScreen();
	        dicX["Interstitial Ads  "] = "chartboost";	
	        FlurryAndroid.logEvent(FlurryEvents.AD_CLOSED, dicX); // Call a Flurry event.
		}
    }  
	
	private void onAndroidDidShowInterstitialEvent(string param) 
	{
		print("<ChartBoost> ================================== onAndroidDidShowInterstitialEvent: "+param);
	}
	
	void OnDestroy ()
	{
		// callbacks:
		ChartboostAndroidManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent -= didFailToCacheInterstitialEvent;		
		ChartboostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;	
	}
}
