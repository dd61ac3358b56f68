// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager, GPGScore,
// GPGPlayerInfo), written from its callers in src/ (AchievementsAndScoresOperations, FriendsPopup,
// FriendScore, FriendHighscore, PlusOneButton). No Google here: authenticate signs in a local
// player; leaderboards keep the scores submitted to them (best per leaderboard id) and give them
// back when loaded. The native leaderboard screen and profile images do not exist here.
// Sign-in and scores are the device's, kept in a file in the folder UNITY_DATA_DIR names: a restart
// of the program stays signed in, as Play Games does, and another device starts signed out.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { AllTime }

	public class GPGPlayerInfo
	{
		public string playerId;
		public override string ToString() { return "<GPGPlayerInfo> playerId: " + playerId; }
	}

	public class GPGScore
	{
		public string playerId;
		public string displayName;
		public string avatarUrl;
		public long value;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event Action<string, string> loadScoresFailedEvent;
		// Raised when a profile image was saved; there are none here, so never raised.
		public static event Action<string> profileImageLoadedAtPathEvent;

		internal static void raiseAuthenticationSucceeded(string playerId) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); }
		internal static void raiseLoadScoresSucceeded(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
		internal static void raiseLoadScoresFailed(string leaderboardId, string error) { if (loadScoresFailedEvent != null) loadScoresFailedEvent(leaderboardId, error); }
	}

	public static class PlayGameServices
	{
		const string localId = "local-player", localName = "Local Player";
		class Account { public bool signedIn; public Dictionary<string, long> leaderboards = new Dictionary<string, long>(); } // leaderboard id -> local player's best
		static Account account { get { return DeviceState.load<Account>("playgames"); } }
		static bool signedIn { get { return account.signedIn; } }
		static Dictionary<string, long> leaderboards { get { return account.leaderboards; } }

		public static bool isSignedIn() { return signedIn; }

		public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
		{
			Debug.Log("[PlayGameServices] init " + clientId);
		}

		public static void authenticate()
		{
			DeviceState.change<Account>("playgames", a => a.signedIn = true);
			Debug.Log("[PlayGameServices] signed in as " + localName);
			GPGManager.raiseAuthenticationSucceeded(localId);
		}

		public static GPGPlayerInfo getLocalPlayerInfo() { return signedIn ? new GPGPlayerInfo { playerId = localId } : null; }

		public static void submitScore(string leaderboardId, long score)
		{
			if (!signedIn) { Debug.Log("[PlayGameServices] submitScore " + leaderboardId + " " + score + ": not signed in"); return; }
			DeviceState.change<Account>("playgames", a => { long best; if (!a.leaderboards.TryGetValue(leaderboardId, out best) || score > best) a.leaderboards[leaderboardId] = score; });
			Debug.Log("[PlayGameServices] submitScore " + leaderboardId + " " + score + " (best " + leaderboards[leaderboardId] + ")");
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			if (!signedIn) { GPGManager.raiseLoadScoresFailed(leaderboardId, "not signed in"); return; }
			var scores = new List<GPGScore>();
			long best;
			if (leaderboards.TryGetValue(leaderboardId, out best))
				scores.Add(new GPGScore { playerId = localId, displayName = localName, avatarUrl = string.Empty, value = best });
			GPGManager.raiseLoadScoresSucceeded(scores);
		}

		public static void showLeaderboards()
		{
			var parts = new List<string>();
			foreach (var kv in leaderboards) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[PlayGameServices] showLeaderboards (no native screen here): " + string.Join(", ", parts));
		}

		public static void loadProfileImageForUri(string uri) { Debug.Log("[PlayGameServices] no profile image for " + uri); }
	}
}
