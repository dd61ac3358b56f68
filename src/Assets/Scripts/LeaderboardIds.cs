/*
 * Holds leaderboard keys and maps each one to a leaderboard ID for Game Center and for Google Play
 * Game Services.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardIds : MonoBehaviour {

	public const string HIGHSCORE = "score";
	public const string CHERRIES_ONE_RUN = "cherriesOneRun";
	public const string METERS_ONE_RUN = "metersOneRun";
	
	/// <summary>
	/// Keyed by the constants above, so callers look up one logical name in whichever platform
	/// table applies.
	/// </summary>
	public static Hashtable GAME_CENTER_LEADERBOARD_IDS = new Hashtable {
		{HIGHSCORE, "rws2_scores"},
		{CHERRIES_ONE_RUN, "rws2_gifts_one_run"},
		{METERS_ONE_RUN, "rws2_meters_one_run"}
	};

	public static Hashtable GOOGLE_PLAY_GAME_SERVICES_IDS = new Hashtable {
		{HIGHSCORE, "YOUR_GPGS_LEADERBOARD_ID_SCORE"},
		{CHERRIES_ONE_RUN, "YOUR_GPGS_LEADERBOARD_ID_CHERRIES_ONE_RUN"},
		{METERS_ONE_RUN, "YOUR_GPGS_LEADERBOARD_ID_METERS_ONE_RUN"}
	};
}
