/*
 * A static catalogue of four bug characters keyed by id, with BUGS_DATA mapping each id to its
 * hashtable. Only bug4 carries full unlock data: name, currency, price, level, bonus counts and
 * default unlock. The other three only name a prefab.
 */
using UnityEngine;
using System.Collections;

public class CharacterData {
	
	public const string BUG_1 = "bug1";
	public const string BUG_2 = "bug2";
	public const string BUG_3 = "bug3";
	public const string BUG_4 = "bug4";
	
	public static string[] BUGS_IDS = {BUG_1, BUG_2, BUG_3, BUG_4};
	
	public static Hashtable BUG_1_DATA = new Hashtable {
		{ "prefab", "Bug1" },
	};
	
	public static Hashtable BUG_2_DATA = new Hashtable {
		{ "prefab", "Bug2" },
	};
	
	public static Hashtable BUG_3_DATA = new Hashtable {
		{ "prefab", "Bug3" },
	};
	
	public static Hashtable BUG_4_DATA = new Hashtable {
		{ "id", BUG_4 },
		{ "name", "NaTali" },
		{ "currency", "cherries" },
		{ "price", 0 },
		{ "levelReq", 1 },
		{ "bonusMagnet", 0 },
		{ "bonusFlash", 0 },
		{ "unlockedDefault", true},
		{ "prefab", "Bug4" },
	};
	
	/// <summary>
	/// For bug1 to bug3, looking up any key other than prefab returns null.
	/// </summary>
	public static Hashtable BUGS_DATA = new Hashtable () {
		{ BUG_1, BUG_1_DATA },
		{ BUG_2, BUG_2_DATA },
		{ BUG_3, BUG_3_DATA },
		{ BUG_4, BUG_4_DATA },
	};
}
