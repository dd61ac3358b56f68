/*
 * Shows one goal row (name, progress text and tick) built from the GoalsData.GOALS_DATA entry
 * keyed by id, so id must be set before any update call. One updateData overload shows only the
 * totals stored in Configuration, the other adds the current run's values to them. Passed goals
 * show the tick, optionally flying in, and clear the description. resetAndUpdate fades both texts
 * out; when the name fade ends, onAlphaZero refreshes the row and fades it back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Goal : MonoBehaviour
{
	public GameObject checkBox, tick;
	public CCText goalName, goalDescrtiption;
	public string id;
	
	private void Start()
	{
		goalName.Font = FontLocalizer.getFont();
		goalName.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		goalDescrtiption.Font = FontLocalizer.getFont();
		goalDescrtiption.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
	}
	
	public void updateData(bool tickVisible)
	{
		// The entry is read by the keys "target", "run", "action" and "type"; because of the as
		// cast, an entry that is not a Hashtable gives null here and the indexing below fails.
		Hashtable data = GoalsData.GOALS_DATA[id] as Hashtable;
		
		// The goal's target number is the only format argument of the localized name.
		goalName.Text = Localizer.getString("goalName_" + id, new string[] {Utils.intToString((int)data["target"])});
		
		// The tick follows the flag, but the block below turns it off again for goals not yet
		// passed, so the flag only shows for passed goals.
		if(tickVisible)
			tick.SetActive(true);
		else
			tick.SetActive(false);
		
		if(!Configuration.passedGoal(id))
		{
			tick.SetActive(false);
			
			// Only goals counted across several runs show progress; other goals get an empty
			// description.
			if ((string)data["run"] == "multiple")
			{
				int target = (int)data["target"];
				int perRun = 0;
				
				// Picks the stored total that matches action and type; a combination not listed
				// leaves 0, so the text reads 0 of the target.
				switch ((string)data["action"])
				{
					case "run":
						perRun = Configuration.distanceMultipleRuns();
						break;
					case "collect":
						switch ((string)data["type"])
						{
							case "cherries":
								perRun = Configuration.cherriesMultipleRuns();
								break;
							case "green_cherries":
								perRun = Configuration.greenCherriesMultipleRuns();
								break;
							case "magnets":
								perRun = Configuration.magnetsMultipleRuns();
								break;
						}
						break;
					case "use":
						switch ((string)data["type"])
						{
							case "flashes":
								perRun = Configuration.flashesMultipleRuns();
								break;
						}
						break;
					case "score":
						perRun = Configuration.scoreMultipleRuns();
						break;
				}
					
				goalDescrtiption.Text = Localizer.getString("goals_progress", new string[] {Utils.intToString(perRun), Utils.intToString(target)});
			}
			else
			{
				goalDescrtiption.Text = string.Empty;	
			}
		}
	}
	
	public void animateUnlock(bool animateTick)
	{
		if(Configuration.passedGoal(id))
		{
			if(animateTick)
			{
				tick.SetActive(true);
				// MoveFrom and ScaleFrom start the tick at local offset (10, 18) and scale 5, then
				// ease it to its placed position and size over 0.5 s after a 1 s delay.
				iTween.MoveFrom(tick, iTween.Hash("x", 10, "y", 18, "islocal", true, "time", 0.5f, "delay", 1f, "easetype", "easeInQuint"));
				iTween.ScaleFrom(tick, iTween.Hash("x", 5, "y", 5, "islocal", true, "time", 0.5f, "delay", 1f, "easetype", "easeInQuint"));
			}
			else
				tick.SetActive(true);
			
			goalDescrtiption.Text = string.Empty;
		} 
		else 
			tick.SetActive(false);
	}
	
	/// <summary>
	/// End-of-run version: for goals not yet passed, this run's values are added to the stored
	/// totals before they are shown.
	/// </summary>
	public void updateData(bool animateTick, int distancePassed, int cherries, int redCherries, int greenCherries, int magnets, int usedMelons, int usedFlashes, int maxDistanceNoCherries, int maxCombos)
	{
		Hashtable data = GoalsData.GOALS_DATA[id] as Hashtable;
		
		goalName.Font = FontLocalizer.getFont();
		// Replaces the smooth material set in Start with shadow and black outline materials.
		goalName.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		goalName.Text = Localizer.getString("goalName_" + id, new string[] {Utils.intToString((int)data["target"])});
		
		// Calculate score.
		int score = LevelUtils.score(distancePassed, cherries);
		
		if(Configuration.passedGoal(id))
		{
			if(animateTick)
			{
				tick.SetActive(true);
				// Same fly-in as in animateUnlock, but with a 1.5 s delay.
				iTween.MoveFrom(tick, iTween.Hash("x", 10, "y", 18, "islocal", true, "time", 0.5f, "delay", 1.5f, "easetype", "easeInQuint"));
				iTween.ScaleFrom(tick, iTween.Hash("x", 5, "y", 5, "islocal", true, "time", 0.5f, "delay", 1.5f, "easetype", "easeInQuint"));
			}
			else
				tick.SetActive(true);
			
			goalDescrtiption.Text = string.Empty;
		} 
		else 
		{
			tick.SetActive(false);
			
			if ((string)data["run"] == "multiple")
			{
				int target = (int)data["target"];
				int progress = 0;
				
				switch ((string)data["action"])
				{
					case "run":
						// For example, 300 this run plus 1200 stored shows 1500 against the
						// target.
						progress = distancePassed + Configuration.distanceMultipleRuns();
						break;
					case "collect":
						switch ((string)data["type"])
						{
							case "cherries":
								progress = cherries + Configuration.cherriesMultipleRuns();
								break;
							case "green_cherries":
								progress = greenCherries + Configuration.greenCherriesMultipleRuns();
								break;
							case "magnets":
								progress = magnets + Configuration.magnetsMultipleRuns();
								break;
						}
						break;
					case "use":
						switch ((string)data["type"])
						{
							case "flashes":
								progress = usedFlashes + Configuration.flashesMultipleRuns();
								break;
						}
						break;
					case "score":
						progress = score + Configuration.scoreMultipleRuns();
						break;
				}
					
				goalDescrtiption.Text = Localizer.getString("goals_progress", new string[] {Utils.intToString(progress), Utils.intToString(target)});
			}
			else
			{
				goalDescrtiption.Text = string.Empty;	
			}
		}
	}
	
	/// <summary>
	/// Coroutine that must be run with StartCoroutine: after 1 s it hides the tick and fades both
	/// texts to alpha 0 over 1 s. Only the name fade names onAlphaZero on this object as its
	/// callback, which brings the row back.
	/// </summary>
	public IEnumerator resetAndUpdate()
	{
		yield return new WaitForSeconds(1.0f);
		tick.SetActive(false);
		
		CCTextProperties nameProps = goalName.gameObject.GetComponent<CCTextProperties>();
		nameProps.tweenAlphaTo(0.0f, 1.0f, 0.0f, "onAlphaZero", this.gameObject, null);
		
		CCTextProperties descProps = goalDescrtiption.gameObject.GetComponent<CCTextProperties>();
		descProps.tweenAlphaTo(0.0f, 1.0f);
	}
	
	private void onAlphaZero()
	{
		// Passing true shows the tick only if the goal is passed, because updateData hides it
		// otherwise.
		updateData(true);
		
		CCTextProperties nameProps = goalName.GetComponent<CCTextProperties>();
		nameProps.tweenAlphaTo(1.0f, 1.0f);
		CCTextProperties descProps = goalDescrtiption.GetComponent<CCTextProperties>();
		descProps.tweenAlphaTo(1.0f, 1.0f);
	}
	
	/// <summary>
	/// Only false has an effect, hiding the tick, both texts and the checkbox; true leaves the row
	/// as it is.
	/// </summary>
	public void enable(bool status)
	{
		if(status)
		{
			
		}
		else
		{
			tick.SetActive(false);
			goalName.gameObject.SetActive(false);
			goalDescrtiption.gameObject.SetActive(false);
			checkBox.SetActive(false);
			
		}
	}
}
