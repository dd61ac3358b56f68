/*
 * Static lookup tables for in-app products. Store product ids for iOS and Google map to internal
 * keys such as cherries1 or pack2, and those keys map to the amounts granted (VALUES, or pack
 * contents in PACKS_VALUES), bonus amounts and displayed price strings. getStoreId turns an
 * internal key back into a store id before a purchase, the getIds methods build arrays of store
 * ids, and setPriceByID fills PRODUCTS_PRICE from the store's inventory reply. All tables are
 * public mutable statics shared with the purchase and transaction scripts.
 */
using System;
using System.Collections;
using UnityEngine;


public class ProductIds : MonoBehaviour
{
	/// <summary>
	/// Amount granted per unit bought, keyed by internal key. Packs have no entry here and are
	/// looked up in PACKS_VALUES instead.
	/// </summary>
	public static Hashtable VALUES = new Hashtable()
	{
		{"cherries1",2000},
		{"cherries2",10000},
		{"cherries3",30000},
		{"cherries4",100000},
		{"melons1",30},
		{"melons2",300},
		{"melons3",1000},
		{"melons4",2500},
		{"cards1",5}
	};
	
	public static Hashtable BONUS = new Hashtable()
	{
		{"cherries1",0},
		{"cherries2",5000},
		{"cherries3",10000},
		{"cherries4",50000},
		{"melons1",0},
		{"melons2",10},
		{"melons3",50},
		{"melons4",100},
		{"cards1",0}
	};

	public static Hashtable PACK_1 = new Hashtable()
	{
		{"cherries", 7000},
		{"melons", 40},
		{"turbos", 10}
	};

	public static Hashtable PACK_2 = new Hashtable()
	{
		{"cherries", 150000},
		{"melons", 90},
		{"turbos", 20}
	};

	public static Hashtable PACK_3 = new Hashtable()
	{
		{"cherries", 36000},
		{"melons", 200},
		{"turbos", 50}
	};

	/// <summary>
	/// Keyed by the internal pack key that the store id tables map to. Each value is a Hashtable
	/// with cherries, melons and turbos counts.
	/// </summary>
	public static Hashtable PACKS_VALUES = new Hashtable()
	{
		{"pack1", PACK_1},
		{"pack2", PACK_2},
		{"pack3", PACK_3},
	};
	
	public static Hashtable IOS_IDS = new Hashtable()
	{
		{"rws2_gifts_1", "cherries1"},
		{"rws2_gifts_2", "cherries2"},
		{"rws2_gifts_3", "cherries3"},
		{"rws2_gifts_4", "cherries4"},
		{"rws2_stars_1", "melons1"},
		{"rws2_stars_2", "melons2"},
		{"rws2_stars_3", "melons3"},
		{"rws2_stars_4", "melons4"},
		{"rws2_scratch_1", "cards1"},
		{"rws2_bundle_starter", "pack1"},
		{"rws2_bundle_advance", "pack2"},
		{"rws2_bundle_pro", "pack3"},
	};
	
	public static Hashtable GOOGLE_IDS = new Hashtable()
	{
		{"rws2gp_gifts_1", "cherries1"},
		{"rws2gp_gifts_2", "cherries2"},
		{"rws2gp_gifts_3", "cherries3"},
		{"rws2gp_gifts_4", "cherries4"},
		{"rws2gp_stars_1", "melons1"},
		{"rws2gp_stars_2", "melons2"},
		{"rws2gp_stars_3", "melons3"},
		{"rws2gp_stars_4", "melons4"},
		{"rws2gp_scratch_1", "cards1"},
		{"rws2gp_bundle_starter", "pack1"},
		{"rws2gp_bundle_advance", "pack2"},
		{"rws2gp_bundle_pro", "pack3"},
	};
	
	public static Hashtable PRODUCTS_PRICE = new Hashtable()
	{
		{"cherries1", ""},
		{"cherries2", ""},
		{"cherries3", ""},
		{"cherries4", ""},
		{"melons1", ""},
		{"melons2", ""},
		{"melons3", ""},
		{"melons4", ""},
		{"cards1", ""},
		{"pack1", ""},
		{"pack2", ""},
		{"pack3", ""}
	};
	
	
	/// <summary>
	/// Reverse lookup that scans storeIds for the first entry whose value equals pid and returns
	/// its key, or null when nothing matches. Hashtable enumeration order is unspecified, so the
	/// result is only well defined because each internal key appears once per table.
	/// </summary>
	public static string getStoreId (string pid, Hashtable storeIds)
	{
		string storeProduct = null;
		
		foreach (DictionaryEntry entry in storeIds)
		{
			if ((string)entry.Value == pid)
			{
				storeProduct = (string)entry.Key;
				break;
			}
		}
		
		return storeProduct;
	}
	
	/// <summary>
	/// Every key gets a trailing comma before the split, so the result holds the keys in Hashtable
	/// order followed by one empty element.
	/// </summary>
	public static string[] getIdsIOS ()
	{
		string query = string.Empty;
		foreach (DictionaryEntry entry in IOS_IDS)
		{
			query += (string)entry.Key + ",";
		}
		
		return query.Split(new char[] {','});
	}
	
	public static string[] getIdsGoogle ()
	{
		string query = string.Empty;
		foreach (DictionaryEntry entry in GOOGLE_IDS)
		{
			query += (string)entry.Key + ",";
		}
		
		return query.Split(new char[] {','});
	}
	
	/// <summary>
	/// productId is a Google store id; it is mapped to its internal key before the price is stored,
	/// and ids absent from GOOGLE_IDS are ignored.
	/// </summary>
	public static void setPriceByID (string productId, string price)
	{
		string key = string.Empty;
		key = (string)GOOGLE_IDS[productId];
		
		if (key != null)
			PRODUCTS_PRICE[key] = price;
	}
}
