/*
 * Reports device details to a data service once per install, outside the Unity editor. Start
 * checks a stored Configuration flag and starts a coroutine that posts the details as UTF-8 JSON
 * with an Authorization header; only an error-free response sets the flag, so later launches skip
 * the upload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

using Prime31;

public class CollectData : MonoBehaviour {
	

	void Start () {
			
			if (!Configuration.dataCollected() && !Application.isEditor) {
				StartCoroutine (sendDataToServer());
			}
		}
		
	//sends: OS, ios version, device
	IEnumerator sendDataToServer () {
			
			string platform = "unknown";
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				platform = "iOS";
				break;
			case RuntimePlatform.Android:
				platform = "google";
				break;
			}
		string udid = string.Empty;
			udid = OpenUdidAndroid.getOpenUDID ();
		
			Hashtable ht = new Hashtable{
					{ "deviceType",  SystemInfo.deviceModel},
					{ "application", Configuration.BUNDLE_INDENTIFIER },
					{ "osVersion",  SystemInfo.operatingSystem},
					{ "platform",  platform},
					{ "macAddress",  string.Empty},
					{ "deviceId", udid }
				};
			
			WWWForm form = new WWWForm ();
			// The form itself is never sent; only its header table is reused, and the body is the
			// JSON bytes.
			Hashtable headers = form.headers;
			headers ["Authorization"] = Configuration.SERVICES_AUTORIZATION;
			
			WWW w = new WWW (Configuration.DATA_SERVICE_URL, Encoding.UTF8.GetBytes (Json.jsonEncode (ht)), headers);
			
			yield return w;
			
			// On failure the flag stays unset, so the next Start posts again.
			if (!string.IsNullOrEmpty (w.error)) {
				print ("collect data " + w.error);
			} else {
				Configuration.dataCollected (true);
				print ("nqma error collect data " + w.text);
			}
		}
}
