/*
 * Static settings for the scratch cards: win ranges, bonus values and win chances. The four
 * chances add up to 100 (10 + 5 + 5 + 80). ITEM_TYPE_NAME turns a SCRATCH_TYPE into the string key
 * that ITEM_TYPE_WIN_CHANCE uses.
 */
using System.Collections.Generic;

public class ScratchData
{
	// PRODUCTS IDS
	public static string CARDS_1 = "cards1";

	// WINNINGS
	public static int WIN_CHERRIES_LOWER = 100;
	/// <summary>
	/// Each reward has a LOWER and UPPER pair that sets the range of the amount won.
	/// </summary>
	public static int WIN_CHERRIES_UPPER = 500;
	
	public static int WIN_LIGHTNINGS_LOWER = 10;
	public static int WIN_LIGHTNINGS_UPPER = 20;
	
	public static int WIN_MELONS_LOWER = 1;
	public static int WIN_MELONS_UPPER = 3;
	
	// BONUSES
	public static float FIRST_TIME_BONUS = 30.0f;
	public static float PAID_BONUS = 50.0f;
	public static float LOSE_STREAK_BONUS = 5.0f;
	/// <summary>
	/// Kept apart from the float bonuses because it is an int count.
	/// </summary>
	public static int LOSE_STREAK_INTERVAL = 5;
	
	// CHANCES
	public static Dictionary<string, float> ITEM_TYPE_WIN_CHANCE = new Dictionary<string, float>()
	{
		{ "Cherry", 10.0f },
		{ "Lightning", 5.0f },
		{ "Melon", 5.0f },
		{ "Useless", 80.0f }
	};
	
	// OTHER
	public static Dictionary<SCRATCH_TYPE, string> ITEM_TYPE_NAME = new Dictionary<SCRATCH_TYPE, string>()
	{
		{ SCRATCH_TYPE.CHERRY, "Cherry" },
		{ SCRATCH_TYPE.LIGHTNING, "Lightning" },
		{ SCRATCH_TYPE.MELON, "Melon" },
		{ SCRATCH_TYPE.USELESS, "Useless" }
	};

	/// <summary>
	/// These names are the keys under which Configuration.scratchCards stores the free and paid
	/// card counts.
	/// </summary>
	public static Dictionary<CARD_TYPE, string> CARD_TYPE_NAME = new Dictionary<CARD_TYPE, string>()
	{
		{ CARD_TYPE.FREE, "Free" },
		{ CARD_TYPE.PAID, "Paid" }
	};
}
