/*
 * Keeps the game's saved state behind pairs of static methods over PlayerPrefs: a getter with no
 * value argument reads one key with a default, and a setter of the same name writes it. Keys for
 * per-item values join a fixed prefix to an id, type, index or tag. Booleans go through
 * PlayerPrefsProxy, and ints and strings go to PlayerPrefs directly. None of the int or string
 * setters call PlayerPrefs.Save, so a caller that must persist a change at once saves it, as
 * BonusPopup does after adding melons. The static constructor records a first-start timestamp the
 * first time the class is touched, and timeFromFirstStart and timePurchase measure from it.
 */
using UnityEngine;

// The game's settings and saved state (PlayerPrefs), balance values (overwritten by BalanceLoaderOperations) and constants.
public static class Configuration
{
	// Constants
	public static string APP_NAME = "Turbo Bugs 2";
	public static string APP_VERSION = "1.0";
	public static string BUNDLE_INDENTIFIER = "com.example.turbobugs2";
	public static string MARKET_PAGE = "https://play.google.com/store/apps/details?id=com.example.turbobugs2";
	public static string GOOGLE_LINK = "https://play.google.com/store/apps/details?id=com.example.turbobugs2";
	public static string ULTIMATE_SHARE_LINK = "https://play.google.com/store/apps/details?id=com.example.turbobugs2";

	// Game server (same host as ServerTime)
	public static string DATA_SERVICE_URL = "http://mobile.gameserver.example/ultimate/collect-data";
	public static string PURCHASE_DATA_COLLECTION_URL_GOOGLE = "http://mobile.gameserver.example/ultimate/purchase-data/google";
	public static string MEDIATION_URL_GOOGLE = "http://mobile.gameserver.example/ultimate/ad-mediation?platform=google&app=com.example.turbobugs2";
	/// <summary>
	/// This is a whole HTTP Authorization header value, scheme name included, in the Basic form.
	/// </summary>
	public static string SERVICES_AUTORIZATION = "Basic SERVICES_AUTHORIZATION_PLACEHOLDER";

	// SDK keys (placeholders)
	public static string FLURRY_ANDROID_KEY = "FLURRY_ANDROID_KEY_PLACEHOLDER";
	public static string GOOGLE_PLAY_GAME_SERVICES_ID = "GOOGLE_PLAY_GAME_SERVICES_ID_PLACEHOLDER";
	public static string IAB_ANDROID_KEY = "IAB_ANDROID_KEY_PLACEHOLDER";
	public static string CHARBOOST_GOOGLE_ID = "CHARTBOOST_GOOGLE_ID_PLACEHOLDER";
	public static string CHARBOOST_GOOGLE_SIG = "CHARTBOOST_GOOGLE_SIG_PLACEHOLDER";
	public static string DISTIMO_SDK_KEY = "DISTIMO_SDK_KEY_PLACEHOLDER";
	public static string NATIVE_X_APP_ID = "NATIVE_X_APP_ID_PLACEHOLDER";
	public static string NATIVE_X_APP_ID_GOOGLE = "NATIVE_X_APP_ID_GOOGLE_PLACEHOLDER";
	public static string NATIVE_X_ACTION_ID = "NATIVE_X_ACTION_ID_PLACEHOLDER";
	public static string NATIVE_X_ACTION_ID_ANDROID = "NATIVE_X_ACTION_ID_ANDROID_PLACEHOLDER";
	public static string PH_TOKEN_ANDROID = "PH_TOKEN_ANDROID_PLACEHOLDER";
	public static string PH_SECRET_ANDROID = "PH_SECRET_ANDROID_PLACEHOLDER";
	public static string TAPJOY_ANDROID_ID = "TAPJOY_ANDROID_ID_PLACEHOLDER";
	public static string TAPJOY_ANDROID_SECRET = "TAPJOY_ANDROID_SECRET_PLACEHOLDER";
	public static string VUNGLE_GOOGLE_ID = "VUNGLE_GOOGLE_ID_PLACEHOLDER";

	// Balance (BalanceLoaderOperations.parseData overwrites these)
	public static int MODULE_TYPE_CHANGE_DISTANCE = 100;
	public static float MIN_START_SPEED = 4f;
	public static float MIN_START_SPEED_TUTORIAL = 3f;
	public static float MAX_SPEED = 8f;
	public static int DISTANCE_BEFORE_FIRST_POWERUP = 100;
	public static int DISTANCE_BEFORE_NEXT_POWERUP = 150;
	public static int DISTANCE_BEFORE_YELLOW = 500;
	public static int DISTANCE_BEFORE_FIRST_POWERDOWN = 300;
	public static int DISTANCE_BEFORE_NEXT_POWERDOWN = 200;
	public static int DISTANCE_BEFORE_FIRST_LETTERTILE = 200;
	public static int DISTANCE_BEFORE_NEXT_LETTERTILE = 250;
	public static int XP_PER_LEVEL = 100;
	/// <summary>
	/// Only the value is shown here, with no unit.
	/// </summary>
	public static int EASY_MODE = 3;
	public static int REVIEW_REWARD = 100;
	public static int LOGIN_REWARD = 5;

	// Session state
	public static bool isPlayingVideoAd = false;
	public static int watchVideoCounter = 0;
	/// <summary>
	/// UpgradesPopup.onHomePressed sets this before reloading the game scene, and
	/// TitleMain.onPreloaded clears it when the title comes up. Because it is static, it survives
	/// the Application.LoadLevel between them.
	/// </summary>
	public static bool SHOW_HOME_BUTTON_AD = false;

	/// <summary>
	/// Calls firstStartTime before any member is first used, so the first-start key is written on
	/// first launch even if nothing asks for the time yet.
	/// </summary>
	static Configuration() { firstStartTime(); }

	// Currencies
	public static int cherries() { return PlayerPrefs.GetInt("cherries", 0); }
	public static void cherries(int value) { PlayerPrefs.SetInt("cherries", value); }
	public static int melons() { return PlayerPrefs.GetInt("melons", 0); }
	public static void melons(int value) { PlayerPrefs.SetInt("melons", value); }
	public static int lightnings() { return PlayerPrefs.GetInt("lightnings", 0); }
	public static void lightnings(int value) { PlayerPrefs.SetInt("lightnings", value); }
	/// <summary>
	/// Each card type has its own key, made by appending the type to "scratchCards_". A type that
	/// was never written reads 0.
	/// </summary>
	public static int scratchCards(string cardType) { return PlayerPrefs.GetInt("scratchCards_" + cardType, 0); }
	public static void scratchCards(string cardType, int value) { PlayerPrefs.SetInt("scratchCards_" + cardType, value); }
	public static int cardsScratched() { return PlayerPrefs.GetInt("cardsScratched", 0); }
	public static void cardsScratched(int value) { PlayerPrefs.SetInt("cardsScratched", value); }
	public static int scratchCardLoseStreak() { return PlayerPrefs.GetInt("scratchCardLoseStreak", 0); }
	public static void scratchCardLoseStreak(int value) { PlayerPrefs.SetInt("scratchCardLoseStreak", value); }

	// Progress
	public static string lastScreen() { return PlayerPrefs.GetString("lastScreen", string.Empty); }
	public static void lastScreen(string screen) { PlayerPrefs.SetString("lastScreen", screen); }
	public static int upgrade(string id) { return PlayerPrefs.GetInt("upgrade_" + id, 0); }
	public static void upgrade(string id, int value) { PlayerPrefs.SetInt("upgrade_" + id, value); }
	/// <summary>
	/// Until a character is chosen this returns CharacterData.BUG_1. Unlock state is a separate
	/// key, so this default does not mark anything unlocked.
	/// </summary>
	public static string currentCharacterId() { return PlayerPrefs.GetString("currentCharacterId", CharacterData.BUG_1); }
	public static void currentCharacterId(string id) { PlayerPrefs.SetString("currentCharacterId", id); }
	public static bool unlockedCharacter(string id) { return PlayerPrefsProxy.GetBool("unlockedCharacter_" + id, false); }
	public static void unlockedCharacter(string id, bool value) { PlayerPrefsProxy.SetBool("unlockedCharacter_" + id, value); }
	public static bool passedGoal(string id) { return PlayerPrefsProxy.GetBool("passedGoal_" + id, false); }
	public static void passedGoal(string id, bool value) { PlayerPrefsProxy.SetBool("passedGoal_" + id, value); }
	/// <summary>
	/// The level starts at 1, while every other counter here defaults to 0.
	/// </summary>
	public static int playerLevel() { return PlayerPrefs.GetInt("playerLevel", 1); }
	public static void playerLevel(int value) { PlayerPrefs.SetInt("playerLevel", value); }
	public static bool tutorialPassed() { return PlayerPrefsProxy.GetBool("tutorialPassed", false); }
	public static void tutorialPassed(bool value) { PlayerPrefsProxy.SetBool("tutorialPassed", value); }
	public static bool zoneUnlocked(string zone) { return PlayerPrefsProxy.GetBool("zoneUnlocked_" + zone, false); }
	public static void zoneUnlocked(string zone, bool value) { PlayerPrefsProxy.SetBool("zoneUnlocked_" + zone, value); }
	public static int currentLetter() { return PlayerPrefs.GetInt("currentLetter", 0); }
	public static void currentLetter(int value) { PlayerPrefs.SetInt("currentLetter", value); }
	public static int lastDayPlayed() { return PlayerPrefs.GetInt("lastDayPlayed", 0); }
	public static void lastDayPlayed(int value) { PlayerPrefs.SetInt("lastDayPlayed", value); }
	/// <summary>
	/// TitleMain.onPreloaded reads and clears this flag. When it is set, the run starts at once
	/// instead of the title showing. Because it lives in PlayerPrefs, it survives the scene reload
	/// that comes before it.
	/// </summary>
	public static bool tryAgain() { return PlayerPrefsProxy.GetBool("tryAgain", false); }
	public static void tryAgain(bool value) { PlayerPrefsProxy.SetBool("tryAgain", value); }

	// Statistics
	public static int highestScore() { return PlayerPrefs.GetInt("highestScore", 0); }
	public static void highestScore(int value) { PlayerPrefs.SetInt("highestScore", value); }
	public static int longestRun() { return PlayerPrefs.GetInt("longestRun", 0); }
	public static void longestRun(int value) { PlayerPrefs.SetInt("longestRun", value); }
	public static int mostCherries() { return PlayerPrefs.GetInt("mostCherries", 0); }
	public static void mostCherries(int value) { PlayerPrefs.SetInt("mostCherries", value); }
	public static int totalGames() { return PlayerPrefs.GetInt("totalGames", 0); }
	public static void totalGames(int value) { PlayerPrefs.SetInt("totalGames", value); }
	public static int totalDistance() { return PlayerPrefs.GetInt("totalDistance", 0); }
	public static void totalDistance(int value) { PlayerPrefs.SetInt("totalDistance", value); }
	public static int totalCherries() { return PlayerPrefs.GetInt("totalCherries", 0); }
	public static void totalCherries(int value) { PlayerPrefs.SetInt("totalCherries", value); }

	// Goal counters over multiple runs
	public static int distanceMultipleRuns() { return PlayerPrefs.GetInt("distanceMultipleRuns", 0); }
	public static void distanceMultipleRuns(int value) { PlayerPrefs.SetInt("distanceMultipleRuns", value); }
	public static int cherriesMultipleRuns() { return PlayerPrefs.GetInt("cherriesMultipleRuns", 0); }
	public static void cherriesMultipleRuns(int value) { PlayerPrefs.SetInt("cherriesMultipleRuns", value); }
	public static int greenCherriesMultipleRuns() { return PlayerPrefs.GetInt("greenCherriesMultipleRuns", 0); }
	public static void greenCherriesMultipleRuns(int value) { PlayerPrefs.SetInt("greenCherriesMultipleRuns", value); }
	public static int magnetsMultipleRuns() { return PlayerPrefs.GetInt("magnetsMultipleRuns", 0); }
	public static void magnetsMultipleRuns(int value) { PlayerPrefs.SetInt("magnetsMultipleRuns", value); }
	public static int flashesMultipleRuns() { return PlayerPrefs.GetInt("flashesMultipleRuns", 0); }
	public static void flashesMultipleRuns(int value) { PlayerPrefs.SetInt("flashesMultipleRuns", value); }
	public static int scoreMultipleRuns() { return PlayerPrefs.GetInt("scoreMultipleRuns", 0); }
	public static void scoreMultipleRuns(int value) { PlayerPrefs.SetInt("scoreMultipleRuns", value); }

	// Settings
	public static bool soundIsOn() { return PlayerPrefsProxy.GetBool("soundIsOn", true); }
	public static void soundIsOn(bool value) { PlayerPrefsProxy.SetBool("soundIsOn", value); }
	public static bool vibration() { return PlayerPrefsProxy.GetBool("vibration", true); }
	public static bool notifications() { return PlayerPrefsProxy.GetBool("notifications", true); }
	public static int currentNotifIdAndroid() { return PlayerPrefs.GetInt("currentNotifIdAndroid", 0); }
	/// <summary>
	/// There is one key per index, such as localNotifIdAndroid_0 and localNotifIdAndroid_1. An
	/// index never written reads 0.
	/// </summary>
	public static int localNotifIdAndroid(int index) { return PlayerPrefs.GetInt("localNotifIdAndroid_" + index, 0); }
	public static void localNotifIdAndroid(int index, int id) { PlayerPrefs.SetInt("localNotifIdAndroid_" + index, id); }
	public static bool pnTokenSent() { return PlayerPrefsProxy.GetBool("pnTokenSent", false); }

	// Purchases, ads, rewards
	public static bool adsRemoved() { return PlayerPrefsProxy.GetBool("adsRemoved", false); }
	public static void adsRemoved(bool value) { PlayerPrefsProxy.SetBool("adsRemoved", value); }
	public static int adOccurrence() { return PlayerPrefs.GetInt("adOccurrence", 0); }
	public static void adOccurrence(int value) { PlayerPrefs.SetInt("adOccurrence", value); }
	public static bool gaveLoginBonus(string service) { return PlayerPrefsProxy.GetBool("gaveLoginBonus_" + service, false); }
	public static void gaveLoginBonus(string service, bool value) { PlayerPrefsProxy.SetBool("gaveLoginBonus_" + service, value); }
	public static bool savedFromLike() { return PlayerPrefsProxy.GetBool("savedFromLike", false); }
	public static void savedFromLike(bool value) { PlayerPrefsProxy.SetBool("savedFromLike", value); }
	/// <summary>
	/// Each tag gets its own key, made by appending the tag to "savedFrom_".
	/// </summary>
	public static bool savedFrom(string tag) { return PlayerPrefsProxy.GetBool("savedFrom_" + tag, false); }
	public static void savedFrom(string tag, bool value) { PlayerPrefsProxy.SetBool("savedFrom_" + tag, value); }
	public static bool actionCompleted(string action) { return PlayerPrefsProxy.GetBool("actionCompleted_" + action, false); }
	public static void actionCompleted(string action, bool value) { PlayerPrefsProxy.SetBool("actionCompleted_" + action, value); }
	public static void isJuliusBonusAvailable(bool value) { PlayerPrefsProxy.SetBool("isJuliusBonusAvailable", value); }

	// Analytics and data collection
	public static bool flurryUnique(string key) { return PlayerPrefsProxy.GetBool("flurryUnique_" + key, false); }
	public static void flurryUnique(string key, bool value) { PlayerPrefsProxy.SetBool("flurryUnique_" + key, value); }
	public static bool dataCollected() { return PlayerPrefsProxy.GetBool("dataCollected", false); }
	public static void dataCollected(bool value) { PlayerPrefsProxy.SetBool("dataCollected", value); }
	public static bool fbDataCollected() { return PlayerPrefsProxy.GetBool("fbDataCollected", false); }
	public static void fbDataCollected(bool value) { PlayerPrefsProxy.SetBool("fbDataCollected", value); }
	/// <summary>
	/// Stores the whole balance XML as one string under a single key.
	/// </summary>
	public static void remoteBalance(string xml) { PlayerPrefs.SetString("remoteBalance", xml); }

	// Timestamps: seconds as Utils.getTimeStamp and ServerTime.serverTime give them
	public static int bonusTimestamp() { return PlayerPrefs.GetInt("bonusTimestamp", 0); }
	public static void bonusTimestamp(int value) { PlayerPrefs.SetInt("bonusTimestamp", value); }
	public static int cardBonusTimestamp() { return PlayerPrefs.GetInt("cardBonusTimestamp", 0); }
	public static void cardBonusTimestamp(int value) { PlayerPrefs.SetInt("cardBonusTimestamp", value); }
	public static int juliusBonusTimestamp() { return PlayerPrefs.GetInt("juliusBonusTimestamp", 0); }
	public static void juliusBonusTimestamp(int value) { PlayerPrefs.SetInt("juliusBonusTimestamp", value); }
	/// <summary>
	/// Subtracts the stored first-start time from the current timestamp cast to int. For example, a
	/// first start at 1000 and a current time of 4600 give 3600 seconds.
	/// </summary>
	public static int timeFromFirstStart() { return (int)Utils.getTimeStamp() - firstStartTime(); }
	/// <summary>
	/// Returns the same value as timeFromFirstStart; no separate purchase time is stored.
	/// </summary>
	public static int timePurchase() { return timeFromFirstStart(); }

	/// <summary>
	/// Writes the current timestamp only when the key is absent, so every later call returns the
	/// first value. For example, a first call at 1000 stores 1000, and a call at 5000 still returns
	/// 1000. If the key is deleted, the next call records a new start.
	/// </summary>
	private static int firstStartTime()
	{
		if (!PlayerPrefs.HasKey("firstStartTime"))
			PlayerPrefs.SetInt("firstStartTime", (int)Utils.getTimeStamp());
		return PlayerPrefs.GetInt("firstStartTime");
	}

	/// <summary>
	/// Maps a system language to a language-region tag. Portuguese maps to pt-BR and Chinese to
	/// zh-CN. Every language not listed, English included, falls through to en-US.
	/// </summary>
	public static string getCountryId(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.German: return "de-DE";
			case SystemLanguage.French: return "fr-FR";
			case SystemLanguage.Spanish: return "es-ES";
			case SystemLanguage.Italian: return "it-IT";
			case SystemLanguage.Portuguese: return "pt-BR";
			case SystemLanguage.Russian: return "ru-RU";
			case SystemLanguage.Turkish: return "tr-TR";
			case SystemLanguage.Japanese: return "ja-JP";
			case SystemLanguage.Korean: return "ko-KR";
			case SystemLanguage.Chinese: return "zh-CN";
			case SystemLanguage.Bulgarian: return "bg-BG";
			default: return "en-US";
		}
	}
}
