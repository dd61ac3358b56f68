// Stand-in for Prime31's Flurry Analytics plug-ins: FlurryAnalytics (the cross-platform class) and
// FlurryAndroid (the older Android class used by the ad-network wrappers). Written from their
// callers in src/. Nothing is sent anywhere: every call is printed as "[Flurry] ...".
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void setContinueSessionMillis(long milliseconds) { Debug.Log("[Flurry] setContinueSessionMillis " + milliseconds); }

		/// <summary>
		/// enableCrashReporting is ignored here; the plug-in uses it to turn on crash reporting.
		/// </summary>
		public static void startSession(string apiKey, bool enableCrashReporting) { Debug.Log("[Flurry] startSession " + apiKey); }

		public static void logEvent(string eventName) { logEvent(eventName, null, false); }

		public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			Debug.Log("[Flurry] logEvent " + eventName + format(parameters) + (isTimed ? " (timed)" : ""));
		}

		internal static string format(Dictionary<string, string> parameters)
		{
			if (parameters == null || parameters.Count == 0) return "";
			var parts = new List<string>();
			foreach (var kv in parameters) parts.Add(kv.Key + "=" + kv.Value);
			return " {" + string.Join(", ", parts) + "}";
		}
	}

	public static class FlurryAndroid
	{
		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("[Flurry] logEvent " + eventName + FlurryAnalytics.format(parameters));
		}
	}
}
