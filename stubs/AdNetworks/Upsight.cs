// Stand-in for the Upsight (formerly PlayHaven) plug-in (Upsight), written from its caller in src/
// (PlayHavenOperations). No Upsight server here: the calls are printed as "[Upsight] ...".
using UnityEngine;

public static class Upsight
{
	public static void init(string androidAppToken, string androidAppSecret, string androidGcmProjectNumber)
	{
		Debug.Log("[Upsight] init " + androidAppToken + " gcm " + androidGcmProjectNumber);
	}

	public static void registerForPushNotifications() { Debug.Log("[Upsight] registerForPushNotifications: no push here"); }

	public static void requestAppOpen() { Debug.Log("[Upsight] requestAppOpen"); }
}
