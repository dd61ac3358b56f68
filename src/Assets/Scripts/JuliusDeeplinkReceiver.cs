using UnityEngine;
using System.Collections;

public class JuliusDeeplinkReceiver : MonoBehaviour {

	IEnumerator Start () {
		while (ServerTime.instance.conState == CONNECTION_STATE.PENDING) yield return null;
		#if UNITY_ANDROID && !UNITY_EDITOR
		try{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent")) {
			    string action = intent.Call<string>("getAction");
			    using (AndroidJavaObject intentData = intent.Call<AndroidJavaObject>("getData")) {
			        string url = intentData.Call<string>("toString");
			        if(url == "rws2://reward") {
			        	Configuration.isJuliusBonusAvailable(true);
			        	if(Configuration.juliusBonusTimestamp() == 0) {
							BonusSystem.instance.tryGiveJuliusBonus ();
						}
			        } else {
			        	Configuration.isJuliusBonusAvailable(false);
			        }
			    }
			}
		} catch (System.Exception) {
		}
		#endif
	}
	
	void receivePack (string valueId,int quantity) {
		print ("receivePack");
		Hashtable pack = (Hashtable)ProductIds.PACKS_VALUES [valueId];
		int cherries = (int)pack ["cherries"]*quantity;
		int melons = (int)pack ["melons"]*quantity;
		int turbos = (int)pack ["turbos"]*quantity;
		Configuration.cherries(Configuration.cherries() + cherries);
		Configuration.melons(Configuration.melons() + melons);
		Configuration.lightnings(Configuration.lightnings() + turbos);
		PlayerPrefs.Save();
		string msg = string.Empty;
		PopupManager.instance.showOkPopup(msg,"destroyMessagePopupTransactions", gameObject);
	}

	void onClose(){
	}

	void Update ()
	{
	}
}
