/*
 * Checks internet access once at start by requesting a page, then stores the result in the static
 * connected flag and logs it to Flurry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class InternetConnectivity : MonoBehaviour {

	/// <summary>
	/// Stays false until the request finishes.
	/// </summary>
	public static bool connected=false;
	
	WWW www;
	
	void Start () {
		www = new WWW ("http://www.connectivity-check.example/");
		StartCoroutine (checkConniction ());
	}
	
	IEnumerator checkConniction () {
		// Yielding the WWW suspends the coroutine until the download completes or fails.
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print ("faild to connect to internet: " + www.error);
			connected = false;
		} else {
			print ("connected to internet");
			connected = true;
		}
		www.Dispose();
		sendFlurryEvent();
	}
	
	void sendFlurryEvent(){
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The first report is tagged BY_UNIQUE and marked as sent; later reports are tagged
		// BY_SESSION.
		if(!Configuration.flurryUnique(FlurryEvents.UNIQUE+FlurryEvents.INTERNET_CONNECTIVITY)){
			parameters[FlurryEvents.BY_UNIQUE] = connected==true ? FlurryEvents.YES : FlurryEvents.NO;
			Configuration.flurryUnique(FlurryEvents.UNIQUE+FlurryEvents.INTERNET_CONNECTIVITY, true);
		} else {
			parameters[FlurryEvents.BY_SESSION] = connected==true ? FlurryEvents.YES : FlurryEvents.NO;
		}
		FlurryAnalytics.logEvent(FlurryEvents.INTERNET_CONNECTIVITY, parameters, false);
	}
}
