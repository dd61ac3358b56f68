/*
 * Runs Tapjoy. Awake claims the singleton and calls initializeAds, which subscribes all plugin
 * events and sends the connect request. A successful connect sets initialized and requests a
 * full-screen ad, and the fetch callbacks move adState between CACHING, SUCCESS_CACHED and
 * ERROR_CACHED, which showAd reads. Tap points become cherries in two steps: handleTapPointsLoaded
 * queries and spends the balance, then TapPointsSpent credits the saved amount and shows a popup.
 * Views opening and closing mute and restore audio, and OnDestroy removes every handler added in
 * initializeAds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class TapjoyOperations : MonoBehaviour
{
	public static string RUN_100M = "YOUR_TAPJOY_ACTION_ID";
	
	public AD_STATE adState;
	
	private bool initialized;
	
	public static TapjoyOperations instance;
	
	/// <summary>
	/// Holds the amount requested in SpendTapPoints until the spend callback credits it or the
	/// error callback clears it.
	/// </summary>
	private int cherriesToGive;	
	
	void Awake() 
	{
		if (instance)
		{
			print("Only one instance of the TapJoyOperations script in a scene is allowed");
			return;
		}
		instance = this;
		
		initializeAds();
	}
	
	private void initializeAds() 
	{
		print("TAPJOY initialize");
		
		TapjoyPlugin.EnableLogging(false);				
		
		TapjoyPlugin.connectCallSucceeded += TapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += TapjoyConnectFail;	
		
		TapjoyPlugin.getTapPointsSucceeded += handleTapPointsLoaded;
		TapjoyPlugin.getTapPointsFailed += TapPointsLoadedError;
		
		TapjoyPlugin.spendTapPointsSucceeded += TapPointsSpent;
		TapjoyPlugin.spendTapPointsFailed += TapPointsSpendError;
		
		TapjoyPlugin.awardTapPointsSucceeded += TapPointsAwarded;
		TapjoyPlugin.awardTapPointsFailed += TapPointsAwardError;
		
		TapjoyPlugin.tapPointsEarned += CurrencyEarned;
		
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
	
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		
		
		TapjoyPlugin.RequestTapjoyConnect(Configuration.TAPJOY_ANDROID_ID, Configuration.TAPJOY_ANDROID_SECRET);		
		
		// On Android outside the editor the balance is fetched right away; on iPhone this happens
		// in TapjoyConnectSuccess instead.
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			TapjoyPlugin.GetTapPoints(); 
		}
	}	
	
	/// <summary>
	/// Its name is passed as a string to showOkPopup in TapPointsSpent, together with this game
	/// object; the body is empty.
	/// </summary>
	private void destroyMessagePopupTapJoy()
	{
	}	
	
	// ad interface in the game
	public bool showAd() // added also state machine because you cannot call this after 18 version, start from init
	{
		bool shown = false;
		// This check comes first, so above Android version 18 false is returned whatever adState
		// is.
		if(Utils.getAndroidVersion() > 18) return shown;
		
		if(!initialized) return shown;
		
		// Example: with SUCCESS_CACHED, the ad is shown and true is returned, and adState stays
		// until HandleViewClosed refetches. With ERROR_CACHED, a retry is made and false is
		// returned. Other states return false without any plugin call.
		if(adState == AD_STATE.SUCCESS_CACHED)
		{
			print(">>>> TAPJOY  showing");
			shown = true;
			TapjoyPlugin.ShowFullScreenAd();
		}
		else if(adState == AD_STATE.ERROR_CACHED)
		{
			print(">>>> TAPJOY  caching 2");
			adState = AD_STATE.CACHING;
			TapjoyPlugin.GetFullScreenAd();
		}
		return shown;
	}
	
	public void TapjoyConnectSuccess()
	{
		print("TapjoyConnectSuccess- ");
		
		if(!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
			TapjoyPlugin.GetTapPoints();
			
		adState = AD_STATE.SUCCESS_INITIALIZE;
		initialized = true;
		
		TapjoyPlugin.GetFullScreenAd();
	}
	
	public void TapjoyConnectFail()
	{
		print("TapjoyConnectFail");
		adState = AD_STATE.ERROR_INITIALIZE;
	}
	
	public void handleTapPointsLoaded(int points)
	{
		// The points argument is only printed; the amount used comes from QueryTapPoints. Example:
		// if it returns 5, cherriesToGive becomes 5 and 5 points are spent; 0 or less spends
		// nothing.
		int p = TapjoyPlugin.QueryTapPoints();
		print("TapPointsLoaded- " + points+ " */*/* "+p);
		
		if(p > 0)
		{
			cherriesToGive = p;
			TapjoyPlugin.SpendTapPoints(p);
		}
	}
	
	public void TapPointsLoadedError()
	{
		print(" __:__ Tap Points Load Error");
	}
	
	public void TapPointsSpent(int points)
	{
		print(points+" __:__ "+String.Format("Tap Points spent:{0}",cherriesToGive));
		
		// Credits cherriesToGive, not the points argument, and the reset below means a later spend
		// callback with no new load adds 0.
		Configuration.cherries(Configuration.cherries() + cherriesToGive);
		
		// The HUD camera is looked up again through Utils.getCamera before each popup.
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		
		string ss = Localizer.getString("tapJoyRecieve",new string[]{cherriesToGive.ToString(),Configuration.cherries().ToString()});
		PopupManager.instance.showOkPopup(ss,"destroyMessagePopupTapJoy",this.gameObject);
		
		cherriesToGive=0;
		Dictionary<string, string> dicX = new Dictionary<string, string>();
		dicX["All"] = "Count";
		FlurryAndroid.logEvent(FlurryEvents.FREE_CHERRIES_RECEIVED, dicX); // Call a Flurry event.
	}
	
	public void TapPointsSpendError()
	{
		print(" __:__ Tap Points spend Error");
		cherriesToGive=0;
	}

	public void TapPointsAwarded()
	{		
		print(" __:__ TapPointsAwarded");
	}
	
	public void TapPointsAwardError()
	{
		print(" __:__ Tap Points award Error");
	}		

	public void HandleVideoAdStarted()
	{
		Debug.Log("HandleVideoAdStarted");
		DistimoOperations.onBannerClick("Tapjoy");
	}

	public void HandleVideoAdFailed()
	{
		Debug.Log("HandleVideoAdFailed");
	}

	public void HandleVideoAdCompleted()
	{
		Debug.Log("HandleVideoAdCompleted");		
	}	
	
	public void CurrencyEarned(int points)
	{
		print("CurrencyEarned- " + points);
	}
	
	void OnApplicationPause (bool pause)
	{
		// On resume outside the editor the balance is fetched again, so points earned while away
		// are spent and credited.
		if(!pause && !Application.isEditor)
		{	
		  TapjoyPlugin.GetTapPoints();
		}
	}

	public void HandleGetFullScreenAdSucceeded()
	{
		print("TAPJOY - HandleGetFullScreenAdSucceeded");
		adState = AD_STATE.SUCCESS_CACHED;
	}
	
	public void HandleGetFullScreenAdFailed()
	{
		print("TAPJOY - HandleGetFullScreenAdFailed");	
		adState = AD_STATE.ERROR_CACHED;
	}
	
	public void HandleViewOpened(TapjoyViewType viewType)
	{
		print("TAPJOY - HandleViewOpened of view type " + viewType.ToString());
		// Game audio is silenced while any Tapjoy view is open; HandleViewClosed restores it.
		AudioListener.volume = 0f;
	}

	public void HandleViewClosed(TapjoyViewType viewType)
	{
		print("TAPJOY - HandleViewClosed of view type " + viewType.ToString());
		
		// Volume goes back to 1 or 0 according to the sound setting, not to whatever it was before
		// the view opened.
		AudioListener.volume = Configuration.soundIsOn()?1f:0f;
		
		if(!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
		  TapjoyPlugin.GetTapPoints();
		
		if(viewType == TapjoyViewType.FULL_SCREEN_AD)
		{
			// True for every state except CACHING, so a refetch after a full-screen ad is skipped
			// only while one is already in progress.
			if(adState == AD_STATE.SUCCESS_CACHED || adState != AD_STATE.CACHING)
			{
				print(">>>> TAPJOY  caching 1");
				adState = AD_STATE.CACHING;
				TapjoyPlugin.GetFullScreenAd();
			}			
			Dictionary<string, string> dicX = new Dictionary<string, string>();
			dicX["Screen"] = Configuration.lastScreen();
	        dicX["Interstitial Ads  "] = "tapjoy";	
	        FlurryAndroid.logEvent(FlurryEvents.AD_CLOSED, dicX); // Call a Flurry event.
		}
	}
		
	void OnDestroy ()
    {
		// callbacks:
		
		TapjoyPlugin.connectCallSucceeded -= TapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= TapjoyConnectFail;
		
		TapjoyPlugin.getTapPointsSucceeded -= handleTapPointsLoaded;
		TapjoyPlugin.getTapPointsFailed -= TapPointsLoadedError;
		
		TapjoyPlugin.spendTapPointsSucceeded -= TapPointsSpent;
		TapjoyPlugin.spendTapPointsFailed -= TapPointsSpendError;
		
		TapjoyPlugin.awardTapPointsSucceeded -= TapPointsAwarded;
		TapjoyPlugin.awardTapPointsFailed -= TapPointsAwardError;
		
		TapjoyPlugin.tapPointsEarned -= CurrencyEarned;
		
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
	
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
	}

}
