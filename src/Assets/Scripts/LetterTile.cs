/*
 * Shows one letter of the current daily-challenge word and collects it when the player touches it.
 * Collecting plays effects, advances the saved letter index and notifies LetterTiles. The last
 * letter also awards cherries, updates the HUD, refreshes the challenge and logs an analytics
 * event, then the tile destroys itself.
 */
using UnityEngine;

using System.Collections.Generic;
using Prime31;

public class LetterTile : MonoBehaviour
{
	public ParticleEmitter particleStay;
	public ParticleEmitter particleGet;
	public ActivateTrailParticles trailsGet;
		public CCText letter;
	// Use this for initialization
	void Start ()
	{
		string word = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex];
		// Picks the word's character at the saved letter index, e.g. word "cat" at index 1 shows
		// "A".
		letter.Text = word[Configuration.currentLetter()].ToString().ToUpper();
		
	}
	
	public void OnTriggerEnter (Collider collider)
	{
		// Player ?
		if (collider.gameObject.tag == "Player") 
		{
			// yes !
			print ("GOT "+letter.Text);
			// emit getting particles
			gameObject.collider.enabled = false;
			particleStay.emit = false;
			if(particleGet!=null)
			{		
				// Unparents the effect so it survives this tile's destruction below.
				particleGet.transform.parent = null;
				particleGet.Emit ();
				
			}
			else if(trailsGet!=null)
			{
				trailsGet.transform.parent = null;
				trailsGet.BeginSplineParticles();
			}
			if(Configuration.vibration())
			{
				
				Handheld.Vibrate();
			}
			// Advanced before the completion check, so a 5-letter word finishes once the index
			// reaches 5.
			Configuration.currentLetter(Configuration.currentLetter()+1);
			// notify others
			GameObject letterTiles = GameObject.Find("LetterTiles");
			LetterTiles lt = letterTiles.GetComponent<LetterTiles>();
			lt.gotLetter();
			// Add Score
			string word = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex];
			bool allLettersFinished = Configuration.currentLetter()>=word.Length;
			if(allLettersFinished)
			{
				// Bonus scales with word length, e.g. 5 letters times DCS_LETER_AWARD.
				int bonus = word.Length*DailyChallengeSystem.DCS_LETER_AWARD;
				print("will get "+bonus+" cherries");
				// Notify HUD to display bonus
				GameObject gameHud = GameObject.Find("GameHUD");
				GameHud gh = gameHud.GetComponent<GameHud>();
				gh.startDailyChallengeCompletedBonusAnim(bonus);
				
				GameObject gameController = GameObject.Find("GameMainScript");
				LevelController lc = gameController.GetComponent<LevelController>();
				lc.cherries+=bonus; 
				gh.updateCherries(lc.cherries);
				DailyChallengeSystem.instance.refresh();
				Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		    	flurryParams [FlurryEvents.BY_SESSION] = "Count";
		    	FlurryAnalytics.logEvent (FlurryEvents.DAILY_CHALLENGE_COMPLETE, flurryParams, false);
			}
			Destroy (gameObject);
		}
	}
}
