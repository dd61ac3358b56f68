/*
 * Fetches the ad mediation configuration as XML and turns it into the provider list and options
 * that AdsManager reads from its static fields. loadMediationXML is a coroutine, so it must be
 * started with StartCoroutine. It requests the remote config for the device's language. It falls
 * back to the bundled xmlData asset when the request reports an error or the response is not
 * well-formed XML. Either source goes through parseData, which rebuilds the list, publishes it to
 * AdsManager and then runs setupAdProviders.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class AdMediationLoader : MonoBehaviour {
	
	/// <summary>
	/// When true, loadMediationXML skips the network entirely and parses xmlData directly.
	/// </summary>
	private static bool USING_LOCAL_XML = false;
	
	public static AdMediationLoader instance = null;
	public TextAsset xmlData;
	
	public List<AdProviderObject> adProvidersList = null;
	
	/// <summary>
	/// The first instance stays registered; a later copy only logs and leaves instance pointing at
	/// the first one.
	/// </summary>
	void Awake() {
		if(instance) {
			print ("Only one instance of the AdMediationLoader script in a scene is allowed");
			return;
		}else{
			instance = this;
		}
	}
	
	public IEnumerator loadMediationXML() {
		if(USING_LOCAL_XML) {
			loadLocalXml();
		}else{
					   
			string url = string.Empty;
			// The culture parameter is Configuration.getCountryId applied to
			// Application.systemLanguage, joined to the base mediation URL with '&'.
			url = Configuration.MEDIATION_URL_GOOGLE + "&culture=" + Configuration.getCountryId(Application.systemLanguage);
			
			WWW www = new WWW(url);
			yield return www;
            
			if (string.IsNullOrEmpty(www.error)) {
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops the parser from fetching external entities or DTDs
				// referenced by the downloaded document.
				xmlDoc.XmlResolver = null;
				try {
					xmlDoc.LoadXml(www.text);
				} catch (XmlException e) {
					Debug.Log("ERROR: " + e.Message);
					loadLocalXml();
					// Ends the coroutine after the fallback, so parseData does not also run on the
					// document that failed to load.
					yield break;
				}
				parseData(xmlDoc);
			}else{
				Debug.Log("ERROR: " + www.error);
				loadLocalXml();
			}
		}
	}
	
	private void loadLocalXml() {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlData.text);
		parseData(xmlDoc);
	}
	
	/// <summary>
	/// A new list is created on each call, so a second load replaces the earlier providers instead
	/// of adding to them.
	/// </summary>
	private void parseData(XmlDocument xmlDoc) {
		adProvidersList = new List<AdProviderObject>();
		
		string adProviderName;
		XmlNode adProviders = xmlDoc.SelectSingleNode("config/adProviders");
		
		int showRate = 0;
		foreach (XmlNode node in adProviders) {
			// Names are lower-cased so the switch in setupAdProviders can match them against
			// lowercase literals.
			adProviderName = node.SelectSingleNode("name").InnerText.ToLower();
			// percent is required: a missing element fails on InnerText, and non-numeric text
			// makes int.Parse throw.
			showRate = int.Parse(node.SelectSingleNode("percent").InnerText);
			
			bool englishOnly;
			// englishOnly and firstProvider are optional and default to false when the element is
			// absent.
			if(node.SelectSingleNode("englishOnly") != null) {
				englishOnly = bool.Parse(node.SelectSingleNode("englishOnly").InnerText);
			}else{
				englishOnly = false;
			}
			
			bool firstProvider;
			if(node.SelectSingleNode("firstProvider") != null) {
				firstProvider = bool.Parse(node.SelectSingleNode("firstProvider").InnerText);
			}else{
				firstProvider = false;
			}
			
			AdProviderObject adProviderObject = new AdProviderObject();
			adProviderObject.setProviderName(adProviderName);
			adProviderObject.setShowRate(showRate);
			adProviderObject.setEnglishOnly(englishOnly);
			adProviderObject.setFirstProvider(firstProvider);
			adProviderObject.Initialize();
			adProvidersList.Add(adProviderObject);
		}
		
		// AdsManager gets this same list instance, so both classes see the same provider objects.
		AdsManager.AD_PROVIDERS_LIST = adProvidersList;
		
		XmlNode options = xmlDoc.SelectSingleNode("config/options");
		// Each option overwrites the AdsManager value only when its element exists. Otherwise the
		// current value stays, which is initially false for ADS_ENABLED and 1 for
		// NUMBER_OF_CLICKS.
		if(options.SelectSingleNode("enableAds") != null) {
			AdsManager.ADS_ENABLED = bool.Parse(options.SelectSingleNode("enableAds").InnerText);
		}
		
		if(options.SelectSingleNode("numberOfClicks") != null) {
			AdsManager.NUMBER_OF_CLICKS = int.Parse(options.SelectSingleNode("numberOfClicks").InnerText);
		}
		
		print("adProvidersList: "+adProvidersList.Count);
		
		//Setup AdProviders
		setupAdProviders();
	}
	
	private void setupAdProviders() {
		
		if(AdsManager.ADS_ENABLED) {
			
			AdProviderObject adp;
			for(int i=0; i<AdsManager.AD_PROVIDERS_LIST.Count; i++) {
				adp = AdsManager.AD_PROVIDERS_LIST[i];
				
				switch(adp.getProviderName()) {
				case "chartboost":
					break;
					
				case "nativex": break;
					
				case "tapjoy": break;
					
				case "supersonic":
					break;
					
					
				}
			}
		}
		
	}
}
