/*
 * Fills the goal slots of a summary screen from GoalsData.CURRENT_GOAL_IDS, hiding slots that have
 * no id. Each goal Configuration reports as passed gets a staggered unlock effect. Once every
 * started effect finishes, the shared counters reset and the slots are refilled with a new goal
 * set.
 */
using UnityEngine;
using System.Collections;

public class SummaryGoals : MonoBehaviour {

	public Goal[] currentGoalsScr;
	public ParticleEmitter[] effects;
	
	/// <summary>
	/// Also serves as the delay multiplier for the effects, read at the moment each coroutine
	/// starts waiting.
	/// </summary>
	private int numCompletedGoals = 0;
	private int numAnimatedGoals = 0;
	
	public void setupGoals() {
		for(int i=0; i<currentGoalsScr.Length; i++) {
			Goal g = currentGoalsScr[i];
			
			// Indexed by slot, so CURRENT_GOAL_IDS and effects need at least as many entries as
			// currentGoalsScr.
			if(GoalsData.CURRENT_GOAL_IDS[i] != null) {
				g.id = GoalsData.CURRENT_GOAL_IDS[i];
				g.updateData(false);
				
				if(Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i])) {
					numCompletedGoals++;
					
					StartCoroutine(playEffect(i));
				}
			} else {
				g.enable(false);
			}
		}
	}
	
	private IEnumerator playEffect(int effectIndex) {
		ParticleEmitter effect = effects[effectIndex];
		effect.emit = true;
		
		// The coroutine runs to this yield inside setupGoals, so it sees the count so far: the
		// first passed goal waits 0.5 s, the second 1.0 s, the third 1.5 s.
		yield return new WaitForSeconds(numCompletedGoals*0.5f);
		
		currentGoalsScr[effectIndex].animateUnlock(true);

		iTween.MoveTo(effect.gameObject, iTween.Hash(
				"x", 0,
				"time", 1,
				"delay", 0.1f,
				"islocal", true,
				"easetype", "easeInSine",
				
				"onStart", "playSound",
				"onStartTarget", this.gameObject,
				
				"oncomplete", "onPlayEffectComplete",
				"oncompletetarget", this.gameObject,
				"oncompleteparams", effect));
	}	
	
	private void onPlayEffectComplete(ParticleEmitter effect) {
		effect.emit = false;
		SoundManager.playCompletedGoal();
		
		numAnimatedGoals++;
		// If no goal was passed, this point is never reached and the slots keep their current
		// goals.
		if(numAnimatedGoals == numCompletedGoals) {
			numCompletedGoals = 0;
			numAnimatedGoals = 0;
			setupNewGoals();
		}
	}
	
	private void setupNewGoals() {
		GoalsData.setupCurrentGoals();
		
		for(int i=0; i<currentGoalsScr.Length; i++) {
			Goal g = currentGoalsScr[i];
			
			if(GoalsData.CURRENT_GOAL_IDS[i] != null) {
				g.id = GoalsData.CURRENT_GOAL_IDS[i];
				StartCoroutine(g.resetAndUpdate());
			} else {
				g.enable(false);
			}
		}
	}
}
