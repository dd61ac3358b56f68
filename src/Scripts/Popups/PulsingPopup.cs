/*
 * Makes an object pulse for as long as it is enabled. Two tweens chain each other through their
 * completion callbacks: the first shrinks the object by 0.2 on each axis, and the second grows it
 * back. startPulse(false) stops the running tween, which breaks that chain, and then hides the
 * object.
 */
using UnityEngine;

public class PulsingPopup : MonoBehaviour {

	public void startPulse(bool status)
	{
		if (status)
		{
			gameObject.SetActive(true);
			startScaleUp();
		}
		else 
		{
			// Stopping the tween first means no completion callback fires later to restart the
			// loop on the hidden object.
			iTween.Stop(gameObject);
			gameObject.SetActive(false);
		}
	}

	private void startScaleUp()
	{
		// Despite its name, this shrinks the object, and each target is read from the current
		// scale. For example, a scale of 1 goes to 0.8 over 0.5 seconds.
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x - 0.2f, 
		                                       "y", gameObject.transform.localScale.y - 0.2f,
		                                       "z", gameObject.transform.localScale.z - 0.2f,
		                                       "time", 0.5f,
		                                       "easetype", "easeInBack",
		                                       "onComplete", "onScaledUp",
		                                       "onCompleteTarget", gameObject));
	}

	private void onScaledUp()
	{
		startScaleDown();
	}

	private void startScaleDown()
	{
		// Grows the object back by the same 0.2 over one second, so 0.8 returns to 1.
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x + 0.2f, 
		                                       "y", gameObject.transform.localScale.y + 0.2f,
		                                       "z", gameObject.transform.localScale.z + 0.2f,
		                                       "time", 1,
		                                       "easetype", "easeOutElastic",
		                                       "onComplete", "onScaledDown",
		                                       "onCompleteTarget", gameObject));
	}

	private void onScaledDown()
	{
		startScaleUp();
	}
}
