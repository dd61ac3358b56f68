// Stand-in for the Heyzap ads SDK for Unity (namespace Heyzap: HZInterstitialAd, HZIncentivizedAd),
// written from its callers in src/ (ContinuePopup, EndGamePopup, HeroChooserPopup). There is no ad
// network here: no ad is ever available, a fetch fetches nothing ("fetch_failed") and a show shows
// nothing ("failed"); no reward is ever reported.
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		public static bool IsAvailable() { Debug.Log("[Heyzap] no interstitial ad available"); return false; }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		const string defaultTag = "default";
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		public static bool IsAvailable() { Debug.Log("[Heyzap] no incentivized ad available"); return false; }

		public static void Fetch()
		{
			Debug.Log("[Heyzap] fetch incentivized ad: no ad network here");
			if (listener != null) listener("fetch_failed", defaultTag);
		}

		public static void Show()
		{
			Debug.Log("[Heyzap] no ad to show");
			if (listener != null) listener("failed", defaultTag);
		}
	}
}
