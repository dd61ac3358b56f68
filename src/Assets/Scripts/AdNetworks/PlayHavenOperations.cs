/*
 * Starts Upsight on Start with Android credentials, registers for push notifications and reports
 * an app open, then reports another each time the app resumes from pause.
 */
using UnityEngine;

public class PlayHavenOperations : MonoBehaviour
{
	public static PlayHavenOperations instance;
	
	void Awake() 
	{
		if (instance)
		{
			print("Only one instance of the PlayHavenOperations script in a scene is allowed");
			return;
		}
		instance = this;	
	}
	
	void Start () 
	{
		Upsight.init(Configuration.PH_TOKEN_ANDROID, Configuration.PH_SECRET_ANDROID, Configuration.GOOGLE_PLAY_GAME_SERVICES_ID);
		Upsight.registerForPushNotifications();
		Upsight.requestAppOpen();
	}
	
	void OnApplicationPause (bool pause)
    {
		// pause is false when the app returns to the foreground.
		if(!pause)
		{
			Upsight.requestAppOpen();
		}
    }
}
