/*
 * Two static hashtables of achievement ids; nothing here fills them.
 */
using UnityEngine;
using System.Collections;


public class AchievementsList : MonoBehaviour {
	
	public static Hashtable GC_ACHIEVEMENTS_IDS = new Hashtable();
	
	public static Hashtable OF_ACHIEVEMENTS_IDS = new Hashtable();
	
}
