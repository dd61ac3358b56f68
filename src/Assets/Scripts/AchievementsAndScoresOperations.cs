/*
 * Connects the game to Google Play Game Services through the Prime31 plugin, with a single
 * instance handling sign-in and leaderboard traffic. Awake registers the authentication and
 * score-load callbacks, initializes the service and authenticates again if the player is already
 * signed in. A successful sign-in grants a one-time login reward and submits the stored bests to
 * three leaderboards. It may also open the leaderboard screen, and it then requests all-time
 * scores for the "score" leaderboard. The score-load handlers detach themselves, store the results
 * and raise the static events for listeners.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class AchievementsAndScoresOperations : MonoBehaviour {
	
	/// <summary>
	/// Raised after a successful score load; loadedScores holds the results by then.
	/// </summary>
	public static event Action<FRIEND_SERVICE> scoresLoaded;
	
	public static event Action scoresFailedToLoad;
	public static AchievementsAndScoresOperations instance;
	private bool shouldShowPopup;

	private bool GOOGLE_PLAY_SERVICES_ENABLED = true;
	private bool GPGSshowLeaderBoardAfterLogin;
	public List<GPGScore> loadedScores = null;
	public GPGPlayerInfo playerInfo;

	void Awake()
	{
		// A second copy returns here, so it neither subscribes to callbacks nor initializes the
		// service.
		if( instance )
		{
			print("Only one instance of the AchievementsAndScoresOperations script in a scene is allowed");
			return;
		}	
		instance = this;
		GPGManager.authenticationSucceededEvent += GPGSauthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += GPGSauthenticationFailedEvent;

		GPGManager.loadScoresFailedEvent += GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += GPGSloadScoresSucceededEvent;

		PlayGameServices.init( Configuration.GOOGLE_PLAY_GAME_SERVICES_ID, false, true, false);
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
			print("GPGS - authenticate");
		}
	}
	
	public bool hasAchievement(string id)
	{
		bool retVal = false;

		return retVal;
	}

	public void reportScore(int points,string leaderBoardId)
	{

		// Nothing is submitted while signed out; leaderBoardId is a key into
		// LeaderboardIds.GOOGLE_PLAY_GAME_SERVICES_IDS, and its value becomes the service's
		// leaderboard id.
		if(GOOGLE_PLAY_SERVICES_ENABLED && PlayGameServices.isSignedIn())
			PlayGameServices.submitScore(LeaderboardIds.GOOGLE_PLAY_GAME_SERVICES_IDS[leaderBoardId].ToString(), points);

	}

	public void reportAchievement(string id, float percent)
	{

	}
	
	public void openAchievements()
	{
		
	}
	
	public void justLogin(bool shouldShowReward)
	{
		// Stored before authenticating because showReward reads it later, inside the asynchronous
		// success callback.
		shouldShowPopup = shouldShowReward;
		if(GOOGLE_PLAY_SERVICES_ENABLED && !PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
			print("GPGS - authenticate");
		}

	}
	
	public void openLeadeboard(string leaderboardId)
	{
		// Sign-in state is captured before justLogin so that a signed-out player gets the
		// leaderboard from GPGSauthenticationSucceededEvent once login completes.
		bool signedIn = PlayGameServices.isSignedIn();
		GPGSshowLeaderBoardAfterLogin = !signedIn;
		justLogin(true);
		if(GOOGLE_PLAY_SERVICES_ENABLED && signedIn)
			PlayGameServices.showLeaderboards();

	}
	
	public void updateFriendScores()
	{
		// Removing before adding keeps exactly one subscription, because the load handlers
		// unsubscribe after each result and repeated calls must not stack handlers.
		GPGManager.loadScoresFailedEvent -= GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= GPGSloadScoresSucceededEvent;
		GPGManager.loadScoresFailedEvent += GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += GPGSloadScoresSucceededEvent;
		PlayGameServices.loadScoresForLeaderboard( LeaderboardIds.GOOGLE_PLAY_GAME_SERVICES_IDS["score"].ToString(), GPGLeaderboardTimeScope.AllTime, true, false );
	}
	
	public bool isPlayerLoggedIn()
	{
		return PlayGameServices.isSignedIn();
	}
	
	void GPGSauthenticationSucceededEvent( string param )
	{
		Debug.Log("GPGSauthenticationSucceededEvent: " + param);

		// The "google" flag limits the melon bonus to one payout, and PlayerPrefs.Save persists
		// the new balance together with the flag.
		if(!Configuration.gaveLoginBonus("google"))
		{
			print("Give bonus for login google!");
			Configuration.melons(Configuration.melons() + Configuration.LOGIN_REWARD);
			Configuration.gaveLoginBonus("google", true);
			PlayerPrefs.Save();
			showReward();
		}
		instance.reportScore(Configuration.highestScore(), LeaderboardIds.HIGHSCORE);
		instance.reportScore(Configuration.longestRun(), LeaderboardIds.METERS_ONE_RUN);
		instance.reportScore(Configuration.mostCherries(), LeaderboardIds.CHERRIES_ONE_RUN);	
		// The flag is cleared before showing, so a later sign-in won't open the leaderboard again.
		if(GOOGLE_PLAY_SERVICES_ENABLED && GPGSshowLeaderBoardAfterLogin)
		{
			GPGSshowLeaderBoardAfterLogin = false;
			PlayGameServices.showLeaderboards();
		}
		playerInfo = PlayGameServices.getLocalPlayerInfo();
		Debug.Log(playerInfo);
		updateFriendScores();
	}
	
	void GPGSauthenticationFailedEvent( string error )
	{
		print("GPGSauthenticationFailedEvent: " + error );
	}

	void GPGSloadScoresFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
		// Both load handlers detach on either outcome, so each updateFriendScores call produces
		// one notification.
		GPGManager.loadScoresFailedEvent -= GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= GPGSloadScoresSucceededEvent;
		if(scoresFailedToLoad != null) scoresFailedToLoad();
	}

	void GPGSloadScoresSucceededEvent( List<GPGScore> scores )
	{
		Debug.Log( "loadScoresSucceededEvent" );
		GPGManager.loadScoresFailedEvent -= GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= GPGSloadScoresSucceededEvent;

		loadedScores = scores;
		if(scoresLoaded != null) scoresLoaded(FRIEND_SERVICE.OTHER);
	}

	void showReward()
	{
		// The popup needs both the justLogin request and live PopupManager and Localizer
		// instances; without them the melons are still granted, silently.
		if(shouldShowPopup && PopupManager.instance != null && Localizer.instance != null)
		{
			string[] param = new string[1];
			param[0] = Utils.intToString(Configuration.LOGIN_REWARD);
			string message = Localizer.getString ("scratchCard_winMelons", param);
			PopupManager.instance.showOkPopup(message, string.Empty, null);
		}
	}
		
	void OnDestroy()
	{
		// Detaches every callback so the plugin holds no handlers to a destroyed component.
		GPGManager.authenticationSucceededEvent -= GPGSauthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= GPGSauthenticationFailedEvent;
		GPGManager.loadScoresFailedEvent -= GPGSloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= GPGSloadScoresSucceededEvent;
	}
}
