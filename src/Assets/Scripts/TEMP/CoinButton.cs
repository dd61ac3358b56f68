/*
 * Loops two iTween scales. First it shrinks over 0.5 s to 80 percent of the saved scale with
 * easeInBack, then it grows back over 1 s with easeOutElastic, and each completion starts the
 * other. For example, a saved scale of 2 pulses between 1.6 and 2.
 */
using UnityEngine;

// Pulses its object (scale down and elastic back) while enabled; animates from its Start
// unless enableAnimation(false) came first.
public class CoinButton : MonoBehaviour
{
	private Vector3 normalScale;
	/// <summary>
	/// The scale is captured once, in Awake or the first enableAnimation call. That way, a scale
	/// taken mid-pulse is never stored as the normal size.
	/// </summary>
	private bool scaleSaved = false;
	private bool animate = true;
	/// <summary>
	/// With this flag, enableAnimation(true) before Start only records the choice, so Start does
	/// not begin a second loop beside it.
	/// </summary>
	private bool started = false;

	void Awake()
	{
		saveScale();
	}

	private void saveScale()
	{
		if(!scaleSaved)
		{
			normalScale = transform.localScale;
			scaleSaved = true;
		}
	}

	void Start()
	{
		started = true;
		if(animate)
		{
			startScaleDown();
		}
	}

	/// <summary>
	/// Stops any running tween and snaps to the saved scale before any restart, so switching it off
	/// mid-pulse never leaves the object shrunk.
	/// </summary>
	public void enableAnimation(bool status)
	{
		saveScale();
		animate = status;
		iTween.Stop(gameObject);
		transform.localScale = normalScale;

		if(status && started)
		{
			startScaleDown();
		}
	}

	private void startScaleDown()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", normalScale.x * 0.8f,
		                                       "y", normalScale.y * 0.8f,
		                                       "z", normalScale.z * 0.8f,
		                                       "time", 0.5f,
		                                       "easetype", "easeInBack",
		                                       "onComplete", "onScaledDown",
		                                       "onCompleteTarget", gameObject));
	}

	private void onScaledDown()
	{
		startScaleUp();
	}

	private void startScaleUp()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", normalScale.x,
		                                       "y", normalScale.y,
		                                       "z", normalScale.z,
		                                       "time", 1,
		                                       "easetype", "easeOutElastic",
		                                       "onComplete", "onScaledUp",
		                                       "onCompleteTarget", gameObject));
	}

	private void onScaledUp()
	{
		startScaleDown();
	}
}
