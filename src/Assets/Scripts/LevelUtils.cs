/*
 * Derives the player's level and score multiplier from the XP of passed goals. For example, 250 XP
 * at 100 XP per level gives 2.5, real level 3, part level 0.5 and multiplier 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class LevelUtils : MonoBehaviour {
	
	public static int getTotalXP(){
		int score = 0;
		for (int i=0; i<GoalsData.GOALS_IDS.Length;i++){
			if(Configuration.passedGoal(GoalsData.GOALS_IDS[i])){
				Hashtable goalData = GoalsData.GOALS_DATA[GoalsData.GOALS_IDS[i]] as Hashtable;
				// Only goals marked passed add their XP entry to the total.
				score += (int)goalData["xp"];
			}
		}
		return score;
	}
	
	public static float getLevelFull(){
		// The float cast prevents integer division from dropping the fractional progress.
		float level = getTotalXP()/(float)Configuration.XP_PER_LEVEL;
		return level;
	}
	
	public static int getRealLevel(){
		return (int)(getLevelFull())+1;
	}
	
	public static float getPartLevel(){
		return getLevelFull()-(int)getLevelFull();
	}
	
	public static int multiplier(){
		return (int)getLevelFull()+1;
	}
	
	public static int score(int meters,int cherries){
		// A cherry is worth two meters; 100 meters and 10 cherries at multiplier 3 give 360.
		return (meters+cherries*2) * multiplier();
	}
	
	public static int score(int meters,int cherries,int multiplier){
		return (meters+cherries*2) * multiplier;
	}
	
	public static void passedLevel(){
		int level = LevelUtils.getRealLevel();
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The key includes the level, so each level is logged once, as tracked by
		// Configuration.flurryUnique.
		if(!Configuration.flurryUnique(FlurryEvents.UNIQUE+FlurryEvents.LEVEL_REACHED+level)){
			parameters[FlurryEvents.LEVEL_REACHED] = level.ToString();
			Configuration.flurryUnique(FlurryEvents.UNIQUE+FlurryEvents.LEVEL_REACHED+level, true);
			FlurryAnalytics.logEvent (FlurryEvents.LEVEL_REACHED, parameters, false);
		}
	}
}
