// Stand-in for the Vungle plug-in for Android (VungleAndroid, VungleAndroidManager and the option
// enums), written from its caller in src/ (VungleOperations). No ad network here: no video is ever
// available; asked to play one anyway, it ends at once with onVungleViewEvent (nothing watched).
using System;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

public enum VungleGender { VungleGenderMale }
public enum VungleAdOrientation { VungleAdOrientationLandscape }

public static class VungleAndroidManager
{
	public static event Action onVungleAdStartEvent;
	public static event Action onVungleAdEndEvent;
	public static event Action<double, double> onVungleViewEvent;

	internal static void raiseView(double watched, double length) { if (onVungleViewEvent != null) onVungleViewEvent(watched, length); }
}

public static class VungleAndroid
{
	public static void init(string appId) { Debug.Log("[Vungle] init " + appId + " (no ad network here)"); }

	public static bool isVideoAvailable() { return false; }

	public static void setSoundEnabled(bool isEnabled) { }

	public static void displayIncentivizedAdvert(bool showCloseButton)
	{
		Debug.Log("[Vungle] no video to show");
		VungleAndroidManager.raiseView(0, 0);
	}

	public static void onPause() { }

	public static void onResume() { }
}
