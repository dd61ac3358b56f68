/*
 * Loads a key-to-text table from one of several XML TextAssets and serves lookups through static
 * getString calls on a single shared instance. Awake registers the instance. The
 * loadLocalisationXML coroutine then picks an asset by device language, parses every entry element
 * into localData and broadcasts localisationLoaded. Lookups read instance.localData directly, so
 * they belong after that load.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;



public class Localizer : MonoBehaviour {
	
	public static Localizer instance;
	public TextAsset enXml;
	public TextAsset esXml;
	public TextAsset itXml;
	public TextAsset jaXml;
	public TextAsset koXml;
	public TextAsset pt_BRXml;
	public TextAsset ruXml;
	public TextAsset trXml;
	public TextAsset chXml;
	public TextAsset frXml;
	public TextAsset deXml;
	public TextAsset bgXml;
	
	Dictionary<string, string> localData = null;
	
	void Awake() {
		// A later copy leaves the first registered instance in place, so static lookups never
		// reach the later copy.
		if( instance )
		{
			print("Only one instance of the Localizer script in a scene is allowed");
			return;
		}	
		instance = this;
	}
	
	public static string getString(string name,string[] param)
	{
		string retval = null;
		instance.localData.TryGetValue(name, out retval);

		// A missing key is logged and gives an empty string rather than null.
		if(retval == null){
			Debug.LogError("STRING DOESN'T EXIST: ( "+name+" ) FOR LANG - "+Application.systemLanguage);
			return string.Empty;
		}
		if(param != null){
			for(int i=0;i<param.Length;i++)
			{
				// With param {"3","7"}, "Got {0} of {1}" becomes "Got 3 of 7".
				retval = retval.Replace("{"+i+"}", param[i]);
			}
		}
		retval = retval.Replace("\n",System.Environment.NewLine);
		return retval;
	}
	
	public static string getString(string name)
	{
		return getString(name,null);
	}

	public static SystemLanguage GetApplicationSystemLanguage()
	{
		AndroidJavaClass javaLocale = new AndroidJavaClass ("java/util/Locale");
		
		AndroidJavaObject locale = javaLocale.CallStatic<AndroidJavaObject> ("getDefault");
		AndroidJavaObject US = javaLocale.GetStatic<AndroidJavaObject> ("US");
		// The language name is asked for in English, so a Spanish locale gives "Spanish", which
		// Enum.Parse maps to SystemLanguage.Spanish. A name with no matching member falls back to
		// English.
		string displayLanguage = locale.Call<string> ("getDisplayLanguage", new object[] { US });
		SystemLanguage sysLang;
		try{
			sysLang = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), displayLanguage);
		} catch {
			sysLang = SystemLanguage.English;
		}
			
		return sysLang;
	}

	public IEnumerator loadLocalisationXML()
	{
		print("loadLocalisationXML");
			
		// The editor always uses English, and an unlisted device language also falls to English.
		if(!Application.isEditor)
		{
			print("Application.systemLanguage "+Application.systemLanguage);
			print("Application.systemLanguage new "+GetApplicationSystemLanguage());
			switch(GetApplicationSystemLanguage()){
				case SystemLanguage.English:
					loadLocalXml(enXml); break;
				case SystemLanguage.Spanish:
					loadLocalXml(esXml); break;
				case SystemLanguage.Italian:
					loadLocalXml(itXml); break;
				case SystemLanguage.Japanese:
					loadLocalXml(jaXml); break;
				case SystemLanguage.Korean:
					loadLocalXml(koXml); break;
				case SystemLanguage.Portuguese:
					loadLocalXml(pt_BRXml); break;
				case SystemLanguage.Russian:
					loadLocalXml(ruXml); break;
				case SystemLanguage.Turkish:
					loadLocalXml(trXml); break;
				case SystemLanguage.Chinese:
					loadLocalXml(chXml); break;
				case SystemLanguage.French:
					loadLocalXml(frXml); break;
				case SystemLanguage.German:
					loadLocalXml(deXml); break;
				case SystemLanguage.Bulgarian:
					loadLocalXml(bgXml); break;
				default:
					print("Default EN");
					loadLocalXml(enXml);
					break;
			} 
		}
		else
		{
			loadLocalXml(enXml);
		}	
		// Loading finishes before this single yield.
		yield return null;
	}
	void loadLocalXml(TextAsset xmlData){
		XDocument xmlDoc = new XDocument();
		xmlDoc = XDocument.Parse(xmlData.text);
		parseData(xmlDoc);
	}

	void parseData(XDocument xmlDoc)
	{
		// A fresh dictionary replaces any earlier load instead of merging with it, and a repeated
		// key keeps its last value.
		localData = new Dictionary<string, string>();
		var descendants = xmlDoc.Descendants("entry");

		foreach (var node in descendants) {
			localData[node.Attribute("key").Value] = node.Value;
		}
		// Other scripts on this GameObject are notified, and having no receiver is not an error.
		SendMessage("localisationLoaded", null, SendMessageOptions.DontRequireReceiver);
	}
	
}
