/*
 * Plays a high-score banner. AnimateHighscore puts one word of the message on each letter object
 * and lowers the object by animateToY. When that finishes, the letters spin to zero rotation in
 * turn, the particles play, and after a hold the object rises again. ResetAnimation then restores
 * the rotations saved in Start, clears the particles and deactivates everything. isAnimating
 * blocks new calls until the reset.
 */
using System.Collections;
using UnityEngine;

public class NewHighScoreAnimation : MonoBehaviour {
	
	public GameObject lettersParent;
	public CCText[] highScoreLetters;	
	public ParticleSystem hsParticlesLeft, hsParticlesRight;
	
	private Quaternion[] lettersRotations;
	private bool isAnimating;
	
	public float animateToY = 4.5f, timeForBackgroundAnimation = 0.5f, timeForLetterAnimation = 0.5f, delayForNextLetter = 0.1f, timeToStayAlive = 1.0f;
	
	private char[] delimiterChars = { ' ' };
	
	private void Start() {
		// 3001 is one past Unity's Transparent queue, so the particles draw after ordinary
		// transparent geometry.
		hsParticlesLeft.renderer.material.renderQueue = 3001;
		hsParticlesRight.renderer.material.renderQueue = 3001;
		
		lettersRotations = new Quaternion[highScoreLetters.Length];
		
		for(int i = 0; i < highScoreLetters.Length; ++i) {
			lettersRotations[i] = highScoreLetters[i].transform.rotation;
		}
	}
	
	public void AnimateHighscore(string msg) {
		if(isAnimating) {
			return;
		}
		
		isAnimating = true;
		
		gameObject.SetActive(true);
		lettersParent.SetActive(true);
		
		// Split returns at most one piece per letter, and the last piece keeps the rest of the
		// text. "NEW HIGH SCORE" with two letters gives "NEW" and "HIGH SCORE". Each index below
		// is read, so the message needs at least that many parts.
		string[] wordsInMsg = msg.Split(delimiterChars, highScoreLetters.Length);
		
		for(int i = 0; i < highScoreLetters.Length; i++) {
			highScoreLetters[i].Text = wordsInMsg[i];
		}
		
		// iTween calls AnimateHighscoreLetters by name on this object once the drop ends.
		iTween.MoveTo(gameObject, iTween.Hash ("time", timeForBackgroundAnimation, "y", transform.position.y - animateToY, "OnComplete", "AnimateHighscoreLetters", "OnCompleteTarget", gameObject));
	}
	
	private void AnimateHighscoreLetters() {
		StartCoroutine(AnimateNewHighscore());
	}
	
	private IEnumerator AnimateNewHighscore() {
		for(int i = 0; i < highScoreLetters.Length; ++i) {
			iTween.RotateTo(highScoreLetters[i].gameObject, iTween.Hash("time", timeForLetterAnimation, "rotation", Vector3.zero, "delay", i*delayForNextLetter, "easeType", "easeOutElastic"));
		}
		
		hsParticlesLeft.Play();
		hsParticlesRight.Play();

		// With the defaults this waits 0.5 + 0.1 + 1.0 = 1.6 s.
		yield return new WaitForSeconds(timeForLetterAnimation + delayForNextLetter + timeToStayAlive);
		
		// Relative to the current position, so a completed drop returns to the starting height.
		iTween.MoveTo(gameObject, iTween.Hash ("time", timeForBackgroundAnimation, "y", transform.position.y + animateToY, "OnComplete", "ResetAnimation", "OnCompleteTarget", gameObject));
	}
	
	private void ResetAnimation() {
		for(int i = 0; i < highScoreLetters.Length; ++i) {
			// Stops any rotation still running before snapping back to the saved rotation.
			iTween.Stop(highScoreLetters[i].gameObject);
			highScoreLetters[i].transform.rotation = lettersRotations[i];
		}
		
		hsParticlesLeft.Stop();
		hsParticlesLeft.Clear();
		
		hsParticlesRight.Stop();
		hsParticlesRight.Clear();
		
		lettersParent.SetActive(false);
		
		gameObject.SetActive(false);
		isAnimating = false;
	}	
}
