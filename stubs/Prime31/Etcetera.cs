// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager),
// written from its callers in src/ (LocalNotificationsOperations, SettingsMenuPopup, MainMenuPopup,
// PurchaseOperations, TransactionOperations, EtceteraOperations). Notifications, mail and web views
// are printed as "[Etcetera] ..."; scheduled notifications are kept until cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		// Raised by the native review prompt; nothing in src/ asks for a review, so never raised here.
		public static event Action askForReviewDontAskAgainEvent;
		public static event Action askForReviewRemindMeLaterEvent;
		public static event Action askForReviewWillOpenMarketEvent;
	}

	public static class EtceteraAndroid
	{
		static int lastNotificationId;
		static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

		public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
		{
			int id = ++lastNotificationId;
			scheduled[id] = title;
			Debug.Log("[Etcetera] notification " + id + " in " + secondsFromNow + "s: \"" + title + "\" \"" + subtitle + "\" ticker \"" + tickerText + "\" extra " + extraData);
			return id;
		}

		public static void cancelNotification(int notificationId)
		{
			Debug.Log("[Etcetera] cancel notification " + notificationId + (scheduled.Remove(notificationId) ? "" : " (none scheduled)"));
		}

		public static void hideProgressDialog() { Debug.Log("[Etcetera] hideProgressDialog"); }

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Debug.Log("[Etcetera] mail to " + toAddress + " subject \"" + subject + "\" body \"" + text + "\"");
		}

		public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
		{
			Debug.Log("[Etcetera] web view " + url);
		}
	}
}
