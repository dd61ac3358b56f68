// Stand-in for Prime31's Facebook plug-in for Android (Facebook, FacebookAndroid, FacebookManager
// and the Graph result types), written from its callers in src/ (FacebookOperations, FriendsPopup,
// LoginButton, LikeButton, InviteButton, EndGameLoginPopup). No Facebook here: login opens a local
// session for a local player, Graph requests answer from that session (no likes, no friends, no app
// requests, the score posted last), dialogs and wall posts are printed and reported as not sent.
// The session is the device's, kept in a file in the folder UNITY_DATA_DIR names: it outlives a
// restart of the program, as the SDK keeps its token, and another device starts logged out.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

namespace Prime31
{
	public enum HTTPVerb { GET, DELETE }
	public enum FacebookSessionLoginBehavior { SSO_WITH_FALLBACK }
	public enum FacebookSessionDefaultAudience { FRIENDS }

	public class P31Error
	{
		public string message;
		public P31Error(string message) { this.message = message; }
		public override string ToString() { return "P31Error: " + message; }
	}

	// Base of the Graph result classes; ToString gives the object as JSON.
	public class FacebookBaseDTO
	{
		public override string ToString() { return JsonSerializer.Serialize(this, GetType(), new JsonSerializerOptions { IncludeFields = true }); }
	}

	public class FacebookResultsPaging : FacebookBaseDTO { }

	public class FacebookMeResult : FacebookBaseDTO
	{
		public string id;
		public string name;
		public string email;
	}

	public class FacebookFriend : FacebookBaseDTO
	{
		public string id;
		public string name;
	}

	public class FacebookFriendsResult : FacebookBaseDTO
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action preLoginSucceededEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;

		internal static void raiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void raiseDialogFailed(P31Error e) { if (dialogFailedEvent != null) dialogFailedEvent(e); }
	}

	public static class FacebookAndroid
	{
		public static void init() { Debug.Log("[Facebook] init"); }

		public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) { }

		// The local player logs in at once; the session holds the permissions asked for.
		public static void loginWithReadPermissions(string[] permissions)
		{
			Debug.Log("[Facebook] login as " + Facebook.localName + " with " + string.Join(",", permissions));
			Facebook.instance.accessToken = "local-session";
			Facebook.grant(permissions);
			FacebookManager.raiseSessionOpened();
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
		{
			Debug.Log("[Facebook] granted " + string.Join(",", permissions) + " (" + audience + ")");
			Facebook.grant(permissions);
		}

		public static void logout()
		{
			Debug.Log("[Facebook] logout");
			Facebook.change(s => { s.accessToken = null; s.permissions.Clear(); });
		}

		// Dialogs need the Facebook app: printed, and reported as failed (nothing was sent).
		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			var parts = new List<string>();
			foreach (var kv in parameters) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[Facebook] dialog " + dialogType + " {" + string.Join(", ", parts) + "}: not sent, no Facebook here");
			FacebookManager.raiseDialogFailed(new P31Error("dialog " + dialogType + " not shown: no Facebook here"));
		}
	}

	public class Facebook
	{
		internal const string localId = "local-player", localName = "Local Player";
		internal class Session { public string accessToken; public List<string> permissions = new List<string>(); public int? postedScore; }
		static Session session { get { return DeviceState.load<Session>("facebook"); } }
		internal static void change(Action<Session> edit) { DeviceState.change("facebook", edit); }
		static List<string> permissions { get { return session.permissions; } }
		static int? postedScore { get { return session.postedScore; } }

		public static Facebook instance = new Facebook();
		public bool debugRequests { get; set; }
		public string accessToken { get { return session.accessToken; } set { change(s => s.accessToken = value); } }

		bool loggedIn { get { return !string.IsNullOrEmpty(accessToken); } }

		internal static void grant(string[] perms) { change(s => { foreach (var p in perms) if (!s.permissions.Contains(p)) s.permissions.Add(p); }); }

		public void checkSessionValidityOnServer(Action<bool> completionHandler) { completionHandler(loggedIn); }

		public void getSessionPermissionsOnServer(Action<string, List<string>> completionHandler)
		{
			if (loggedIn) completionHandler(null, new List<string>(permissions));
			else completionHandler("not logged in", null);
		}

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (loggedIn) completionHandler(null, new FacebookMeResult { id = localId, name = localName, email = string.Empty });
			else completionHandler("not logged in", null);
		}

		public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
		{
			if (loggedIn) completionHandler(null, new FacebookFriendsResult());
			else completionHandler("not logged in", null);
		}

		public void getScores(string userId, Action<string, object> completionHandler)
		{
			if (loggedIn) completionHandler(null, scoresOf(userId));
			else completionHandler("not logged in", null);
		}

		public void postScore(int score, Action<bool> completionHandler)
		{
			bool ok = loggedIn && permissions.Contains("publish_actions");
			if (ok) change(s => s.postedScore = score);
			Debug.Log("[Facebook] postScore " + score + (ok ? ": kept" : ": refused, no publish_actions"));
			completionHandler(ok);
		}

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			Debug.Log("[Facebook] post \"" + message + "\" link=" + link + " linkName=" + linkName + " image=" + linkToImage + " caption=" + caption + ": printed, not published");
			completionHandler("not published: no Facebook here", null);
		}

		public void graphRequest(string path, Action<string, object> completionHandler) { graphRequest(path, HTTPVerb.GET, completionHandler); }

		// Answers the paths the game asks for from the local session.
		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
		{
			if (!loggedIn) { completionHandler("not logged in", null); return; }
			if (verb == HTTPVerb.GET && path == "/me/scores") completionHandler(null, scoresOf(localId));
			else if (verb == HTTPVerb.GET && (path == "/me/likes" || path == "/me/apprequests")) completionHandler(null, page(new List<object>()));
			else completionHandler("unknown graph object: " + verb + " " + path, null);
		}

		static Dictionary<string, object> page(List<object> data) { return new Dictionary<string, object> { { "data", data } }; }

		static Dictionary<string, object> scoresOf(string userId)
		{
			var data = new List<object>();
			if (userId == localId && postedScore.HasValue)
				data.Add(new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "id", localId }, { "name", localName } } }, { "score", postedScore.Value } });
			return page(data);
		}
	}
}
