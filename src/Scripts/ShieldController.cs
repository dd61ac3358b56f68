/*
 * Times a shield. gotShield stores a renderer and a callback target, then runs an iTween value
 * tween from white to red over BASE_SHIELD_TIME seconds, tinting the renderer on each update. On
 * completion the complete callback is sent by name to the target. stopShield ends the shield early
 * without sending it, and pauseShield freezes or resumes the countdown.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour {

	public static ShieldController instance;
	
	public static int BASE_SHIELD_TIME = 8;
	
	private string completeCallback;
	private string almostCompleteCallback;
	private GameObject callbackTarget;
	private bool almostCompleteCallbackSent;
	public bool hasShield;
	private Renderer shieldRenderer;
	
	void Awake()
	{
		if(instance) {
			print("Only one instance of the ShieldController script in a scene is allowed");
			return;
		}
		
		instance = this;		
	}
	
	public static void stopShield(){
		
		// Stop the shield from showin
		if (instance.hasShield) {
			instance.hasShield = false;
			instance.almostCompleteCallbackSent = false;
			iTween.Stop(instance.gameObject);
		}
	}
	
	public static void pauseShield(bool status){
		if (instance.hasShield) {
			if (status) {
				// Pausing tweens of the "value" type halts the countdown, so the remaining shield
				// time is kept until resume.
				iTween.Pause(instance.gameObject, "value");
			} else {
				iTween.Resume(instance.gameObject, "value");
			}
		}
	}
	
	/// <summary>
	/// A call while a shield is active is ignored, so it neither extends the timer nor swaps the
	/// target. Easing is linear: 4 of 8 seconds in, the color is (1, 0.5, 0.5).
	/// </summary>
	public static void gotShield(Renderer renderer, string complete, string almostComplete, GameObject target) {
		// Only do stuffif we don't have a shield already
		if(!instance.hasShield) {
			// Set values
			instance.almostCompleteCallbackSent = false;
			instance.hasShield =true;
			instance.shieldRenderer = renderer;
			instance.completeCallback = complete;
			instance.almostCompleteCallback = almostComplete;
			instance.callbackTarget = target;
			
			
			// Start ticking the timer for the shield
			iTween.ValueTo(instance.gameObject, iTween.Hash("name", "shieldCountdown", "from", new Color(1, 1, 1), "to", new Color(1, 0, 0), "time", BASE_SHIELD_TIME, "easetype", "linear", 
				"oncomplete", "onShieldTimerComplete", "oncompletetarget", instance.gameObject, 
			"onupdate", "onShieldTimerUpdate", "onupdatetarget", instance.gameObject ));
		}
	}
	
	private void onShieldTimerUpdate(Color val) {
		instance.shieldRenderer.material.color = val;
	}
	
	private void onShieldTimerComplete() {
		iTween.Stop(instance.gameObject);
		// This is sent before hasShield is cleared, so the receiver still sees the shield as
		// active.
		callbackTarget.SendMessage(completeCallback);
		instance.hasShield = false;
	}
}
