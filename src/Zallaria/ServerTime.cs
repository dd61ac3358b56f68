/*
 * Fetches the server's current time once per call to askForTime, which must be run as a coroutine.
 * Callers poll conState for PENDING, SUCCESS or FAILED and then read serverTime.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class ServerTime : MonoBehaviour 
{
	private const string SERVER_TIME_SERVICE = "http://mobile.gameserver.example/ultimate/server-time";
	
	public static ServerTime instance;

	[HideInInspector]
	public CONNECTION_STATE conState;

	[HideInInspector]
	public int serverTime;

	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the ServerTime script in a scene is allowed");
			return;
		}

		instance = this;
	}

	public IEnumerator askForTime ()
	{
		conState = CONNECTION_STATE.PENDING;

		WWW www = new WWW(SERVER_TIME_SERVICE);
		
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops LoadXml from fetching external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			
			// Expects a root element named serverTime holding an integer. A malformed body throws
			// here, which ends the coroutine with conState still PENDING.
			serverTime = int.Parse(xmlDoc.SelectSingleNode("serverTime").InnerText);
			conState = CONNECTION_STATE.SUCCESS;
		}
		else
		{
			Debug.Log("ERROR server time: " + www.error);
			
			conState = CONNECTION_STATE.FAILED;
		}
	}
}
