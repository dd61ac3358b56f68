// Stand-in for the NativeShare plug-in for Android (NativeShareAndroid: the system share sheet),
// written from its callers in src/ (MainMenuPopup, EndGamePopup). There is no share sheet here:
// what would be shared is printed as "[NativeShare] ...".
using UnityEngine;

public static class NativeShareAndroid
{
	public static void ShareText(string subject, string text)
	{
		Debug.Log("[NativeShare] share subject \"" + subject + "\" text \"" + text + "\"");
	}

	public static void ShareImageAndText(string pathToImage, string subject, string text)
	{
		Debug.Log("[NativeShare] share image " + pathToImage + " subject \"" + subject + "\" text \"" + text + "\"");
	}
}
