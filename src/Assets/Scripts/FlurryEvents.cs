/*
 * Holds only static string labels, grouped under heading comments, and the UPGRADES table, which
 * maps upgrade keys such as magnetDuration to longer labels. There is no logic here. Every field
 * is public static, not const or readonly, so any code can reassign a label or edit the table at
 * runtime, and every later reader sees the change. Looking up a key that UPGRADES does not hold
 * returns null from the Hashtable indexer rather than throwing.
 */
using Prime31;
using UnityEngine;
using System.Collections;
using System;


public class FlurryEvents : MonoBehaviour
{
	public static string UNIQUE = "flurryUnique_";
	/// <summary>
	/// Both values are capitalised, and C# string equality is case-sensitive, so text such as "yes"
	/// would not match YES.
	/// </summary>
	public static string NO = "No";
	public static string YES = "Yes";
	
	public static string BY_UNIQUE = "Unique";
	/// <summary>
	/// The stored text is All, not Session, so code that matches on text must use All.
	/// </summary>
	public static string BY_SESSION = "All";

	//IN APP PURCHASE
	public static string IN_APP_PURCHASES = "In App Purchases";
	/// <summary>
	/// Only the string value reaches code that reads these fields. Renaming a field changes no
	/// text, while editing a value changes the label everywhere it is read.
	/// </summary>
	public static string PURCHASE_CHERRIES = "Purchase Cherries";
	public static string PURCHASE_MELONS = "Purchased Melons";
	public static string PURCHASE_CARDS = "Purchased Scratch Cards";
	public static string PURCHASE_PACKS = "Purchased Packs";
	public static string PURCHASE_CANCEL = "Cancel purchase";
	public static string FIRST_PURCHASE = "First Purchase";
	public static string SECOND_PURCHASE = "Second Purchase";
	
	//GENERAL EVENTS
	public static string SOUND_ENABLED = "Sound Enabled";
	public static string INTERNET_CONNECTIVITY = "Internet Connectivity";	

	//SCORE EVENTS
	public static string LEVEL_REACHED = "Level Reached";
	public static string SAVE_ME_USED = "Save Me Used"; 
	public static string COMBOS_MADE = "Combos Made";
	/// <summary>
	/// The value carries the suffix "1 run", which the field name leaves out.
	/// </summary>
	public static string LONGEST_DISTANCE = "Longest Distance 1 run";
	public static string WITH_SAVE_ME = "With Save Me";
	public static string WITHOUT_SAVE_ME = "Without Save Me";

	//SPECIAL EVENTS
	public static string CHAR_UNLOCKED = "Character unlocked";
	public static string SHARE_CLICK = "Share Clicked";
	public static string SHARE_MENU = "Menu";
	public static string SHARE_SUMMARY = "Summary";
	public static string SHARE_COMPLETED = "Share Completed";
	public static string UPGRADES_MADE = "Upgrades Made";

	//COLLECTABLES EVENTS
	public static string SAVE_ME_CLICKED = "Save Me Clicked";
	/// <summary>
	/// These four values are all lowercase, unlike most labels here, so a case-sensitive match
	/// needs this exact casing.
	/// </summary>
	public static string WATCHED_VIDEO = "watched video";
	public static string USED = "used";
	public static string NOT_PURCHASED = "not purchased";
	public static string PURCHASED = "purchased";
	public static string TURBO_BOUGHT = "Turbo Bought";
	public static string TURBO_USED = "Turbo Used";
	/// <summary>
	/// The value is singular, Card Scratched, while the field name is plural.
	/// </summary>
	public static string CARDS_SCRATCHED = "Card Scratched";
	public static string CARDS_RESULT = "Result";
	public static string CARDS_BUY_CLICK = "Buy Cards Clicked";

	//FRIENDS EVENTS
	public static string FRIENDS_CLICK = "Friends Button Clicked";
	public static string FB_LOGIN_CLICK = "Facebook Login Clicked";
	public static string FB_LOGOUT_CLICK = "Facebook Logout Clicked";
	public static string GOOGLE_LOGIN_CLICK = "Google Login Clicked";
	/// <summary>
	/// These five values embed a service prefix and a colon in the label text itself.
	/// </summary>
	public static string LIKE_SUCCESS = "Facebook: Like successful";
	public static string GO_PAGE = "Facebook: Go to page";
	public static string GO_LOGIN_PAGE = "Facebook: First login then page";
	public static string GO_PLUS_ONE = "Google+: +1";
	public static string GO_LOGIN_PLUS_ONE = "Google+: First login then +1";
	
	//Conditional
	public static string CAVE_UNLOCK_POPUP = "Unlock CAVE popup";
	public static string WITH_LOGIN = "Login";
	public static string WITH_INVITE = "Invite";
	public static string CLOSED = "Closed";
	public static string CLICKED = "Clicked";
	public static string SUCCEEDED = "Succeeded";

	//Upgrades
	public static Hashtable UPGRADES = new Hashtable()
	{
		{"magnetDuration","Upgrade Magnet"},
		{"saveMeCost", "Upgrade Save Me Cost"},
		{"lightningDuration", "Upgrade Turbo"},
		{"greenCherryAmount","Upgrade Green Cherry"},
		{"yellowCherryStart","Upgrade Yellow Cherries Distance"},
		{"yellowCherryAmount","Upgrade Yellow Cherry Amount"},
		{"drunkDurationDecrease", "Upgrade Drunk Duration Decrease"},
		{"mistDurationDecrease", "Upgrade Mist Duration Decrease"},
		{"turboRechargeDecrease","Upgrade Turbo Recharge Decrease"}
	};

	//TOP LIST
	public static string GOAL_PASSED = "Goal Passed";
	public static string COLLECTED_CHERRIES = "Collected Cherries";
	public static string COLLECTED_MELONS = "Collected Melons";

	//General Ticker events
	public static string EXIT_EVENT = "Exit Event";
	
	//SCREENS
	public static string SCREEN_IN_GAME = "In Game Screen";
	/// <summary>
	/// Each screen label ends in the word Screen, and every value in this group is distinct.
	/// </summary>
	public static string SCREEN_MAIN = "Main Screen";
	public static string SCREEN_MENU = "Menu Screen";
	public static string SCREEN_COMPLETED_GOALS = "Completed Goals Screen";
	public static string SCREEN_GOALS = "Goals Screen";
	public static string SCREEN_SUMMARY = "Summary Screen";
	public static string SCREEN_SETTINGS = "Settings Screen";
	public static string SCREEN_STATISTICS = "Statistics Screen";
	public static string SCREEN_CHOOSE_CHAR = "Choose Character Screen";
	public static string SCREEN_STORE = "Store Screen";
	public static string SCREEN_UPGRADES = "Upgrades Screen";
	public static string SCREEN_FREE = "Free Screen";
	public static string SCREEN_FRIENDS = "Friends Screen";
	public static string SCREEN_SCRATCH_CARD = "Scratch Card Screen";
	public static string SCREEN_SUMMARY_LOGIN = "Summary Login Screen";
	public static string SCREEN_LOGIN = "Login Screen";
	
	//POSITIVE ACTIONS
	public static string ASK_FOR_REVIEW = "Ask For Review Action";
	public static string RATE = "Rate";
	public static string REMIND_ME_LATER = "Remind Me Later";
	public static string DONT_ASK_AGAIN = "Dont Ask Again";
	
	//Passive Actions
	public static string AD_IMPRESSION = "Ads Impression";
	/// <summary>
	/// The Ads labels use the plural "Ads", while the field names use the singular AD.
	/// </summary>
	public static string AD_CLOSED = "Ads Closed";
	public static string AD_TAPPED = "Ads Tapped";
	public static string FREE_CHERRIES_RECEIVED = "Free Cherries Received";
	public static string COIN_TAPPED = "Coin Tapped";
	public static string STORE_HOME_TAPPED = "Store Home Tapped";
	public static string UPGRADES_TAPPED = "Upgrades Tapped";
	public static string CHAR_SELECT_TAPPED = "Character Select Tapped";
	public static string LEADERBOARD_TAPPED = "Leaderboard Tapped";
	public static string DAILY_CHALLENGE_COMPLETE = "Daily Challenge Completed";
	/// <summary>
	/// The text, Treasure Boxes in 1 Run, shares no words with the field name COLLECTED_BOXES.
	/// </summary>
	public static string COLLECTED_BOXES = "Treasure Boxes in 1 Run";
	public static string HOME_TAPPED = "Home tapped";
	/// <summary>
	/// This value and HOME_TAPPED use a lowercase "tapped", while the other Tapped labels
	/// capitalise it, so a case-sensitive match cannot use the two forms in place of each other.
	/// </summary>
	public static string TRY_AGAIN_TAPPED = "Try Again tapped";
}
