/*
 * Loads the goals definition as XML and publishes it to GoalsData. While USING_LOCAL_XML is true,
 * as it is here, the xmlData asset is parsed. Otherwise the file is downloaded, and a download
 * error falls back to the asset. parseData turns each goal element into a table of xp, run,
 * target, action and type keyed by its id, keeps the ids in document order, then calls
 * GoalsData.setupCurrentGoals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

public class GoalsOperations : MonoBehaviour
{
    public TextAsset xmlData;

    private static bool USING_LOCAL_XML = true;

    private string GOALS_DATA_URL = "http://public.velsato.example/mobile/bugslife/goalsData.xml";

    public IEnumerator loadGoalsDataXML()
    {
        if (USING_LOCAL_XML)
        {
            loadLocalXml();
        }
        else
        {
            WWW www = new WWW(GOALS_DATA_URL);
            yield return www;

            // check for errors
            if (string.IsNullOrEmpty(www.error))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Turns off resolution of external DTDs and entities referenced by the downloaded
                // text.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(www.text);
                parseData(xmlDoc);
            }
            else
            {
                Debug.Log("ERROR: " + www.error);

                loadLocalXml();
            }
        }
    }

    private void loadLocalXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlData.text);
        parseData(xmlDoc);
    }

    private void parseData(XmlDocument xmlDoc)
    {
        Hashtable tmpData = new Hashtable();
        string[] tmpGoalIds = new string[0];
        // The root element must be named goals. A goal missing any of the five child elements
        // makes SelectSingleNode return null, and the InnerText read then throws. A non-integer xp
        // or target throws from int.Parse.
        foreach (XmlNode goal in xmlDoc.SelectNodes("goals/goal"))
        {
            Hashtable newGoal = new Hashtable();
            string id = goal.SelectSingleNode("id").InnerText;
            // Grows the id array by one per goal. A repeated id appears twice here, while the
            // later goal replaces the earlier one in tmpData.
            Array.Resize(ref tmpGoalIds, tmpGoalIds.Length+1);
            tmpGoalIds[tmpGoalIds.Length-1] = id;
            int xp = int.Parse(goal.SelectSingleNode("xp").InnerText);
            newGoal["xp"] = xp;
            string run = goal.SelectSingleNode("run").InnerText;
            newGoal["run"] = run;
            int target = int.Parse(goal.SelectSingleNode("target").InnerText);
            newGoal["target"] = target;
            string action = goal.SelectSingleNode("action").InnerText;
            newGoal["action"] = action;
            string type = goal.SelectSingleNode("type").InnerText;
            newGoal["type"] = type;
            tmpData[id] = newGoal;

        }
        // Assigned only after every goal has parsed, so an exception above leaves the previous
        // GoalsData in place.
        GoalsData.GOALS_DATA = tmpData;
        GoalsData.GOALS_IDS = tmpGoalIds;
        GoalsData.setupCurrentGoals();
    }
}
