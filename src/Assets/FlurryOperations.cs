/*
 * Starts a Flurry analytics session from the first object of this component to wake, using the
 * Android key from Configuration.
 */
using UnityEngine;
using Prime31;


public class FlurryOperations : MonoBehaviour
{
	public static FlurryOperations instance;

	public AD_STATE adState;

	bool fullscreenAdRequested = false;
	bool adAvailable = false;
	string adLocation = string.Empty;

	void Awake()
	{
		// Later copies only log and return, so the session is started once.
		if( instance )
		{
			print( "Only one instance of the FlurryOperations script in a scene is allowed" );
			return;
		}

		instance = this;

		// just option, 60 second should be ok...
		FlurryAnalytics.setContinueSessionMillis( 60 * 1000 );
		
		FlurryAnalytics.startSession( Configuration.FLURRY_ANDROID_KEY, false );
	}
	
	void OnApplicationQuit()
	{
	}
	
}
