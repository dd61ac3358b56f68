/*
 * Static string keys naming reward actions: distance reached, page likes and a plus-one.
 */
using UnityEngine;

public class Actions : MonoBehaviour {
	
	public static string DISTANCE_50M = "distance50m";
	public static string DISTANCE_100M = "distance100m";
	public static string LIKE_PAGE = "likeFBPage";
	public static string LIKE_PAGE_TAPJOY = "likeFBPageTapjoy";
	public static string PLUS_ONE = "gPlusOne";
}
