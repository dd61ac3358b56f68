/*
 * Holds the static upgrade tables and the price formula. Upgrade ids are string constants used as
 * keys in the PRICE_BASE, REQUIRED_LEVEL and DESCRIPTION hashtables. UPGRADE_IDS lists nine of
 * them in a fixed order. LIGHTNING has a price and a description but is absent from UPGRADE_IDS
 * and REQUIRED_LEVEL. calcPrice turns a base price and the number of upgrades already bought into
 * the next price.
 */
using UnityEngine;
using System.Collections;

public class Upgrades : MonoBehaviour {
	
	public const int MAX_UPGRADES = 5;
	
	public const string LIGHTNING = "lightning";
	public const string MAGNET_DURATION = "magnetDuration";
	public const string SAVE_ME_COST = "saveMeCost";
	public const string LIGHTNING_DURATION = "lightningDuration";
	public const string GREEN_CHERRY_AMOUNT = "greenCherryAmount";
	public const string YELLOW_CHERRY_START = "yellowCherryStart";
	public const string YELLOW_CHERRY_AMOUNT = "yellowCherryAmount";
	public const string DRUNK_DURATION_DECREASE = "drunkDurationDecrease";
	public const string MIST_DURATION_DECREASE = "mistDurationDecrease";
	public const string TURBO_RECHARGE_DECREASE = "turboRechargeDecrease";
	
	public static string[] UPGRADE_IDS = new string[] {
		MAGNET_DURATION,
		SAVE_ME_COST,
		LIGHTNING_DURATION,
		GREEN_CHERRY_AMOUNT,
		YELLOW_CHERRY_START,
		YELLOW_CHERRY_AMOUNT,
		DRUNK_DURATION_DECREASE,
		MIST_DURATION_DECREASE,
		TURBO_RECHARGE_DECREASE
	};
	
	/// <summary>
	/// Hashtable values are boxed objects, so readers must cast them to int, and a missing key
	/// yields null rather than throwing.
	/// </summary>
	public static Hashtable PRICE_BASE = new Hashtable {
		{ LIGHTNING, 1500},
		{ MAGNET_DURATION, 1000},
		{ SAVE_ME_COST, 2000},
		{ LIGHTNING_DURATION, 3000},
		{ GREEN_CHERRY_AMOUNT, 4000},
		{ YELLOW_CHERRY_START, 5000},
		{ YELLOW_CHERRY_AMOUNT, 6000},
		{ DRUNK_DURATION_DECREASE, 5000},
		{ MIST_DURATION_DECREASE, 5000},
		{ TURBO_RECHARGE_DECREASE, 5000}
	};
	
	public static Hashtable REQUIRED_LEVEL = new Hashtable {
		{ MAGNET_DURATION,  4},
		{ SAVE_ME_COST,     1},
		{ LIGHTNING_DURATION,   1},
		{ GREEN_CHERRY_AMOUNT,  3},
		{ YELLOW_CHERRY_START,  5},
		{ YELLOW_CHERRY_AMOUNT,     1},
		{ DRUNK_DURATION_DECREASE,     1},
		{ MIST_DURATION_DECREASE,     1},
		{ TURBO_RECHARGE_DECREASE,     1}
	};
	
	public static Hashtable DESCRIPTION = new Hashtable {
		{ LIGHTNING, "upgradeDesc_lightning"},
		{ MAGNET_DURATION, "upgradeDesc_magnetDuration"},
		{ SAVE_ME_COST, "upgradeDesc_saveMeCost"},
		{ LIGHTNING_DURATION, "upgradeDesc_lightningDuration"},
		{ GREEN_CHERRY_AMOUNT, "upgradeDesc_greenCherryAmount"},
		{ YELLOW_CHERRY_START, "upgradeDesc_yellowCherryStart"},
		{ YELLOW_CHERRY_AMOUNT, "upgradeDesc_yellowCherryAmount"},
		{ DRUNK_DURATION_DECREASE, "upgradeDesc_drunkDurationDecrease"},
		{ MIST_DURATION_DECREASE, "upgradeDesc_mistDurationDecrease"},
		{ TURBO_RECHARGE_DECREASE, "upgradeDesc_turboRechargeDecrease"}
	};
	
	//
	// Calculate the upgrade price.
	//
	public static int calcPrice(int basePrice, int upgradesCount) {
		// Equals base * (2n² + n + 1). With base 1000, n = 0 gives 1000, n = 1 gives 4000, n = 2
		// gives 11000 and n = 5 gives 56000.
		return ((basePrice * (upgradesCount + 1) + basePrice * upgradesCount) * upgradesCount) + basePrice;
	}
}
