/*
 * Shows the daily-challenge word as a column of capitals, with beside it the first
 * Configuration.currentLetter() letters already collected. When a letter is won, gotLetter redraws
 * the collected column, then the panel slides right, bursts particles at a row set by
 * currentLetter, and slides back after a three-second delay.
 */
using UnityEngine;
using System;
using System.Collections;

public class LetterTiles : MonoBehaviour 
{
	public ParticleEmitter upgradeEffect;
	
	public CCText word;
	public CCText letters;
	
	// Use this for initialization
	void Start () 
	{
		if(DailyChallengeSystem.instance.currentWordIndex != -1)
		{
			string currentWord = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex];
			
			// A finished word leaves both texts as they were set in the scene.
			if(Configuration.currentLetter() >= currentWord.Length)
			{
				//the word is already completed.
			}
			else
			{
				string wordTxt = "";
				for(int i=0; i<currentWord.Length; i++)
				{
					wordTxt += currentWord[i].ToString() + Environment.NewLine;
				}
				word.Text = wordTxt.ToUpper();
				
				string letterTxt = "";
				for(int k=0; k<Configuration.currentLetter(); k++)
				{
					letterTxt += currentWord[k].ToString() + Environment.NewLine;
				}
				letters.Text = letterTxt.ToUpper();
			}
		}
		else
		{
			//no word was found for the user to unlock this tile.
		}
	}
	
	public void gotLetter() 
	{
		string currentWord = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex];
		
		string letterTxt = "";
		for(int k=0; k<Configuration.currentLetter(); k++)
		{
			letterTxt += currentWord[k].ToString() + Environment.NewLine;
		}
		letters.Text = letterTxt.ToUpper();
		
		startShowAnimation();
	}
	
	private void startShowAnimation() 
	{
		iTween.MoveTo(gameObject, new Hashtable(){
			{"x", gameObject.transform.position.x + 2.7f},
			{"time", 0.7f},
			{"easetype", "easeOutQuad"},
			{"onComplete", "onShaken"},
			{"onCompleteTarget", gameObject}
		});
	}
	
	private void onShaken()
	{
		// Each row sits 1.6 units lower, so with currentLetter 2 the effect goes to y = -0.7 - 3.2
		// = -3.9.
		upgradeEffect.gameObject.transform.localPosition = new Vector3(0.3f, -0.7f, -0.4f) - 
			new Vector3(0.0f, Configuration.currentLetter()*1.6f, 0.0f);
		upgradeEffect.Emit();
		
		iTween.MoveTo(gameObject, new Hashtable(){
			{"x", gameObject.transform.position.x - 2.7f},
			{"time", 0.7f},
			{"delay", 3},
			{"easetype", "easeInQuad"}
		});
	}
}
