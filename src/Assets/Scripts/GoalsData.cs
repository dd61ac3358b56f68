/*
 * Holds goal ids, picks the ones the player is currently working on, and reports a passed goal to
 * analytics along with how long it has been since the first start. setupCurrentGoals reads passed
 * status from Configuration, and sendEvent turns Configuration.timeFromFirstStart into a range
 * label.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class GoalsData
{
    public static Hashtable GOALS_DATA = new Hashtable();
    public static string[] GOALS_IDS = {};
    public static string[] CURRENT_GOAL_IDS = {};

    public static void setupCurrentGoals()
    {
        // Takes the first three ids in GOALS_IDS order that are not yet passed; if fewer remain,
        // the trailing slots stay null.
        CURRENT_GOAL_IDS = new string[3];
        int counter = 0;
        for (int i = 0; i < GOALS_IDS.Length; i++)
        {
            if (!Configuration.passedGoal(GOALS_IDS[i]) && counter < 3)
            {
                CURRENT_GOAL_IDS[counter] = GOALS_IDS[i];
                counter++;
            }
        }
    }

    public static void sendEvent(string id)
    {
        Dictionary<string,string> goalDictionary = new Dictionary<string,string>();
        // The thresholds below are in seconds: 3600 is one hour and 86400 one day.
        int currSecondsPlayed = Configuration.timeFromFirstStart();
        string answer;
		// Each bucket includes its lower bound and excludes its upper one, so 90000 seconds falls
		// in 86400 to 172800 and yields "1d-2d". Anything below 3600, negatives included, gives "<
		// 1h".
		if ( currSecondsPlayed < 3600 )
		{
            answer = "< 1h";
		}		
		else if ( currSecondsPlayed >= 3600 && currSecondsPlayed < 86400) //1h - 1day
		{
			answer = "1h-1d";
		}
		else if ( currSecondsPlayed >= 86400 && currSecondsPlayed < 172800) // 1day - 2day
		{
			answer = "1d-2d";
		}
		else if ( currSecondsPlayed >= 172800 && currSecondsPlayed < 259200) // 2day - 3day
		{
			answer = "2d-3d";
		}
		else if ( currSecondsPlayed >= 259200 && currSecondsPlayed < 432000) // 3day - 5day
		{
			answer = "3d-5d";
		}
		else if ( currSecondsPlayed >= 432000 && currSecondsPlayed < 864000) // 5day - 10day
		{
			answer = "5d-10d";
		}
		else if ( currSecondsPlayed >= 864000 && currSecondsPlayed < 1296000) // 10day - 15day
		{
			answer = "10d-15d";
		}
		else if ( currSecondsPlayed >= 1296000 && currSecondsPlayed < 1728000) // 15day - 20day
		{
			answer = "15d-20d";
		}
		else if ( currSecondsPlayed >= 1728000 && currSecondsPlayed < 2592000) // 20day - 30day
		{
			answer = "20d-30d";
		}
		else if ( currSecondsPlayed >= 2592000 && currSecondsPlayed < 3888000) // 30day - 45day
		{
            answer = "30d-45d";
		}
		else if ( currSecondsPlayed >= 3888000 && currSecondsPlayed < 5184000) // 45day - 60day
		{
			answer = "45d-60d";
		}
		else if ( currSecondsPlayed >= 5184000) // > 60day
		{
			answer = "60d+";
		}
		else 
		{
			answer = "error..";
		}
        // The goal id is the parameter key and the time bucket is its value.
        goalDictionary[id] = answer;
        FlurryAnalytics.logEvent(FlurryEvents.GOAL_PASSED,goalDictionary,false);
    }


}
