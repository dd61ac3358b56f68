// Stand-in for the Heyzap ads SDK for Unity (namespace Heyzap: HZInterstitialAd, HZIncentivizedAd),
// written from its callers in src/ (ContinuePopup, EndGamePopup, HeroChooserPopup, UpgradesPopup,
// TitleMain). There is no ad network here: a blank placeholder ad is always available, and showing
// it prints what was shown and reports to the display listener the states of an ad watched to its end.
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		/// <summary>
		/// True even before Fetch, unlike the SDK, which needs a fetched ad.
		/// </summary>
		public static bool IsAvailable() { return true; }

		public static void Show() { Debug.Log("[Heyzap] interstitial ad shown (blank placeholder)"); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		const string defaultTag = "default";
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		public static bool IsAvailable() { return true; }

		public static void Fetch()
		{
			Debug.Log("[Heyzap] fetch incentivized ad: the blank placeholder is available");
			if (listener != null) listener("available", defaultTag);
		}

		public static void Show()
		{
			Debug.Log("[Heyzap] incentivized ad shown and watched to its end (blank placeholder)");
			foreach (string state in new[] { "show", "audio_starting", "audio_finished", "incentivized_result_complete" })
				if (listener != null) listener(state, defaultTag);
		}
	}
}
