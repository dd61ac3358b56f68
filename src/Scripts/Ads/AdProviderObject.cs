/*
 * Holds one ad provider's settings and a counter. Initialize throws unless a name and a show rate
 * were set. DuplicateObject copies all five fields and validates the copy. showAd skips
 * non-English systems for English-only providers; otherwise it logs an impression event with the
 * provider name and returns whether the ad showed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdProviderObject {
	
	private string adProviderName = string.Empty;
	private bool englishOnly;
	/// <summary>
	/// -1 marks the rate as unset, and Initialize rejects it.
	/// </summary>
	private int showRate = -1;
	private int processValue;
	private bool firstProvider;
	
	public string getProviderName() { return adProviderName; }
	public void setProviderName(string name) { adProviderName = name; }
	
	public bool getEnglishOnly() { return englishOnly; }
	public void setEnglishOnly(bool eonly) { englishOnly = eonly; }
	
	public int getShowRate() { return showRate; }
	public void setShowRate(int rate) { showRate = rate; }
	
	public int getProcessValue() { return processValue; }
	public void setProcessValue(int pv) { processValue = pv; }
	
	public bool getFirstProvider() { return firstProvider; }
	public void setFirstProvider(bool fprovider) { firstProvider = fprovider; }
	
	
	/// <summary>
	/// chartboost and any unknown name give NOT_INITIALIZED; nativex, tapjoy and supersonic give
	/// ERROR_INITIALIZE.
	/// </summary>
	public AD_STATE getAdState() {
		AD_STATE state = AD_STATE.NOT_INITIALIZED;
		
		switch(adProviderName) {
		case "chartboost":break;
			
		case "nativex": state = AD_STATE.ERROR_INITIALIZE; break;
			
		case "tapjoy": state = AD_STATE.ERROR_INITIALIZE; break;
			
		case "supersonic": state = AD_STATE.ERROR_INITIALIZE; break;
		}
		
		return state;
	}
	
	
	public void Initialize() {
		if(adProviderName == string.Empty || showRate == -1) {
			throw new System.Exception("wrong object values ''adProviderName'' and ''showRate''!");
		}
	}
	
	public bool showAd() {
		bool didShow = false;
		Debug.Log("SHOW AD " + adProviderName + ", englishOnly: "+englishOnly+", Application.systemLanguage: " + Application.systemLanguage);
		// This early return also skips the analytics event below, which is otherwise logged
		// whether or not the ad showed.
		if(englishOnly && Application.systemLanguage != SystemLanguage.English) {
			return didShow;
		}
		
		switch(adProviderName) {
		case "chartboost": Debug.Log("CHARTBOOST showAd()"); break;
		case "nativex": Debug.Log("NATIVEX showAd()"); didShow = false; break;
		case "tapjoy": Debug.Log("TAPJOY showAd()"); didShow = false; break;
		case "supersonic": didShow = false; break;
		default:
		break;
		}
		if(didShow) {
			// The counter only advances on a successful show.
			processValue++;
		}
		
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams["Interstitial Called"] = adProviderName;
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.AD_IMPRESSION, eventParams);
		
		return didShow;
	}
	
	public AdProviderObject DuplicateObject() {
		AdProviderObject apo = new AdProviderObject();
		
		apo.setProviderName(adProviderName);
		apo.setShowRate(showRate);
		apo.setEnglishOnly(englishOnly);
		apo.setFirstProvider(firstProvider);
		apo.setProcessValue(processValue);
		// Throws when the source has an empty name or a rate of -1, so such an object cannot be
		// duplicated.
		apo.Initialize();
		
		return apo;
	}
}
