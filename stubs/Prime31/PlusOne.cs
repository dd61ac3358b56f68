// Stand-in for the Google+ "+1" plug-in for Android (PlusOneAndroid, PlusOneManager), written from
// its caller in src/ (PlusOneButton). There is no Google+ here: the +1 button cannot be shown, so
// the request is printed and ends in onPlusOneNoInteractionEvent (nobody pressed +1).
using System;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

namespace Prime31
{
	public static class PlusOneManager
	{
		public static event Action<int> onPlusOneResultEvent;
		public static event Action onPlusOneClickedEvent;
		public static event Action onPlusOneNoInteractionEvent;

		internal static void raiseNoInteraction() { if (onPlusOneNoInteractionEvent != null) onPlusOneNoInteractionEvent(); }
	}

	public static class PlusOneAndroid
	{
		public static void ShowPlusOneButtonForPage(string url)
		{
			Debug.Log("[PlusOne] +1 for " + url + ": not shown, no Google+ here");
			PlusOneManager.raiseNoInteraction();
		}
	}
}
