/*
 * Decides when an interstitial is shown and which provider shows it, using the list and options
 * that AdMediationLoader stores in static fields. showAd counts requests and acts only on every
 * NUMBER_OF_CLICKS-th one unless forced. The first ad goes to the provider flagged firstProvider
 * if that provider is ready. After that, each provider gets a PID-style score from the gap between
 * its configured show rate and its share of ads shown so far. Providers are tried from the highest
 * score down until one displays. globalProcessValue counts successful displays and feeds the
 * scoring of every provider.
 */
using UnityEngine;
using System.Collections.Generic;


public class AdsManager : MonoBehaviour {
	
	public static AdsManager instance = null;
	public static int NUMBER_OF_CLICKS = 1;
	public static bool ADS_ENABLED = false;
	public static List<AdProviderObject> AD_PROVIDERS_LIST;
	
	public static bool DID_SHOW_FIRST_AD = false;
	public static int ADS_TAPPED = 0;
	public static int ADS_CLOSED = 0;
	
	/// <summary>
	/// err and I_err persist between pidValue calls, so each score's derivative term depends on
	/// whichever provider was scored just before it.
	/// </summary>
	private float err = 0;
	private float I_err;
	private float globalProcessValue = 0;
	
	void Awake() {
		if(instance) {
			print ("Only one instance of the AdsManager script in a scene is allowed");
			return;
		}else{
			instance = this;
		}
	}
	
	public float getAdsShown() {
		return globalProcessValue;
	}
	
	public void showAd() {
		showAd(false, false);
	}
	/// <summary>
	/// forceAd skips the click counter, and ignoreAdsRemoved skips the Configuration.adsRemoved
	/// check. The counter itself is kept through Configuration.adOccurrence.
	/// </summary>
	public void showAd(bool forceAd, bool ignoreAdsRemoved) {
		if(!ADS_ENABLED) {
			return;
		}
		
		if(!ignoreAdsRemoved && Configuration.adsRemoved()) {
			return;
		}
		
		if(!forceAd) {
			Configuration.adOccurrence(Configuration.adOccurrence() + 1);
			// With NUMBER_OF_CLICKS = 3, occurrences 3, 6 and 9 trigger an ad. The value must be
			// non-zero or the modulo throws.
			if(Configuration.adOccurrence() % NUMBER_OF_CLICKS == 0) {
				chooseAdNetworkAndShowAd();
			}
		}else{
			chooseAdNetworkAndShowAd();
		}
	}
	
	private void chooseAdNetworkAndShowAd() {
		print ("chooseAdNetworkAndShowAd()");
		
		bool wasAdDisplayed = false;
		
		int i = 0;
		AdProviderObject apo = null;
		// Until the first ad is resolved, only the flagged provider is considered. If it is still
		// initializing, the method returns without showing anything, so the next call retries it.
		// Error states or a failed display mark the first ad as done and fall through to the
		// scored selection below.
		if(!DID_SHOW_FIRST_AD) {
			for(i=0; i<AD_PROVIDERS_LIST.Count; i++) {
				if(AD_PROVIDERS_LIST[i].getFirstProvider()) {
					apo = AD_PROVIDERS_LIST[i];
					break;
				}
			}
			
			//In case there's no provider as firstProvider, we just continue with the flow
			if(apo == null) {
				DID_SHOW_FIRST_AD = true;
			}
			
			if(apo != null) {
				switch(apo.getAdState()) {
				case AD_STATE.SUCCESS_CACHED:
					wasAdDisplayed = apo.showAd();
					DID_SHOW_FIRST_AD = true;
					if(wasAdDisplayed) {
						globalProcessValue++;
						return;
					}
					break;
					
				case AD_STATE.ERROR_CACHED:
					wasAdDisplayed = false;
					DID_SHOW_FIRST_AD = true;
					break;
					
				case AD_STATE.ERROR_INITIALIZE:
					wasAdDisplayed = false;
					DID_SHOW_FIRST_AD = true;
					break;
					
				case AD_STATE.SUCCESS_INITIALIZE:
					wasAdDisplayed = false;
					DID_SHOW_FIRST_AD = false;
					return;
					
				case AD_STATE.NOT_INITIALIZED:
					//wait for it to initialize
					wasAdDisplayed = false;
					DID_SHOW_FIRST_AD = false;
					return;
				}
			}
		}
		
		// This placeholder index is always replaced on the first loop pass, because max always
		// equals some entry of pidList.
		int showAdFromProvider = 100000000;
		int index = 0;
		float max;
		float pid;
		
		List<AdProviderObject> AD_PROVIDERS_TO_DISPLAY = new List<AdProviderObject>();
		List<float> pidList = new List<float>();
		for(i=0; i<AD_PROVIDERS_LIST.Count; i++) {
			apo = AD_PROVIDERS_LIST[i];
			// pidList and AD_PROVIDERS_TO_DISPLAY are filled in the same order and later shrunk at
			// the same index, so position i refers to the same provider in both.
			AD_PROVIDERS_TO_DISPLAY.Add(apo.DuplicateObject());
			
			if(apo.getShowRate() == 0) {
				// A zero show rate gets a score far below any computed one, so that provider is
				// tried last rather than skipped.
				pid = -100000000;
			}else{
				pid = pidValue(apo.getShowRate(), apo.getProcessValue());
			}
			pidList.Add(pid);
		}
		
		while(!wasAdDisplayed) {
			// Picks the first entry holding the highest score. A failed try removes that entry, so
			// the loop moves on to the next-best until one displays or none remain.
			max = Mathf.Max(pidList.ToArray());
			for(i=0; i<pidList.Count; i++) {
				if(max == pidList[i]) {
					showAdFromProvider = i;
					break;
				}
			}
			
			pidList.RemoveAt(showAdFromProvider);
			
			wasAdDisplayed = showAdFromNetwork(AD_PROVIDERS_TO_DISPLAY[showAdFromProvider].getProviderName());
			string adDisplayed = AD_PROVIDERS_TO_DISPLAY[showAdFromProvider].getProviderName();
			AD_PROVIDERS_TO_DISPLAY.RemoveAt(showAdFromProvider);
			
			if(wasAdDisplayed) {
				globalProcessValue++;
				
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams["Screen"] = Configuration.lastScreen();
				eventParams["Interstitial Displayed"] = adDisplayed;
				Prime31.FlurryAnalytics.logEvent(FlurryEvents.AD_IMPRESSION, eventParams);
	
				break;
			}
			
			if(pidList.Count == 0) {
				break;
			}
		}
	}
	
	private bool showAdFromNetwork(string name) {
		int i = 0;
		bool wasAdDisplayed = false;
		for(i=0; i<AD_PROVIDERS_LIST.Count; i++) {
			if(AD_PROVIDERS_LIST[i].getProviderName() == name) {
				wasAdDisplayed = AD_PROVIDERS_LIST[i].showAd();
				break;
			}
		}
		
		return wasAdDisplayed;
	}
	
	/// <summary>
	/// Example: showRate 60, processValue 3, globalProcessValue 10 and previous err 0 give err = 60
	/// - 30 = 30, pTerm 3, dTerm 0.6, result 3.6. Before any ad is shown the share is taken as 0,
	/// so the error is the full show rate. Ki is 0, so I_err accumulates but adds nothing to the
	/// result.
	/// </summary>
	private float pidValue(float showRate, float processValue) {
		float prev_err = err;
		err = showRate - (globalProcessValue == 0 ? 0 : processValue / globalProcessValue * 100);
		float P_err = err;
		I_err += prev_err;
		float D_err = err - prev_err;
		
		float Kp = 0.1f; // tune to get more precise value	
		float Ki = 0.0f;
		float Kd = 0.02f; // speeds the reaction of the regulator, smooths peaks if set high
		
		float pTerm = (Kp * P_err);	//proportional rule
		float iTerm = (Ki * I_err);	//integratice rule
		float dTerm = (Kd * D_err);	//derivative rule
		
		float pid = (pTerm + iTerm + dTerm);
		
		return pid;
		
	}
	
}
