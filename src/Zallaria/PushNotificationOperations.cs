/*
 * Singleton receiver for push notification registration results and incoming notifications. Each
 * handler only logs what it receives, and a received notification is printed one key-value pair
 * per line.
 */
using System.Collections;
using UnityEngine;


public class PushNotificationOperations : MonoBehaviour
{
	public static PushNotificationOperations instance;
	
	/// <summary>
	/// A second copy returns early and leaves the existing instance in place.
	/// </summary>
	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the PushNotificationOperations script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	public void remoteRegistrationDidSucceed (string deviceToken)
	{
		print("(*)(*()*)(*remoteRegistrationDidSucceed with deviceToken: " + deviceToken);
		
		if (!Configuration.pnTokenSent())
		{
		}
	}
	
	public void remoteRegistrationDidFail (string error)
	{
		print("()*)(*)*()*remoteRegistrationDidFail : " + error);
	}
	
	public void remoteNotificationWasReceived (IDictionary notification)
	{
		print("()*)(*)(*()remoteNotificationWasReceived");
		
		
		foreach (DictionaryEntry entry in notification)
		{
			print(entry.Key + " " + entry.Value);
		}
	}
	
	
	private void OnDestroy()
	{
	}
}
