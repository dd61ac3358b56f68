/*
 * Runs a timed fog effect through one static instance. gotMist thickens the scene fog over about
 * two seconds and starts a countdown tween. When the countdown ends, the stored callback message
 * is sent to its target and the fog eases back to the default distances. stopMist ends everything
 * at once, and pauseMist pauses or resumes the value tweens. Awake must set instance before any
 * static method is called.
 */
using UnityEngine;
using System.Collections;

public class MistController : MonoBehaviour
{
	/// <summary>
	/// Countdown seconds before upgrades: each mistDurationDecrease level takes off
	/// UPDATE_MIST_DECREASE_TIME, so level 3 gives 11 - 3*1 = 8 seconds.
	/// </summary>
	public static int			BASE_MIST_TIME = 11;
	public static int			UPDATE_MIST_DECREASE_TIME = 1;
	public static MistController instance;

	private string				completeCallback;
	private GameObject			callbackTarget;
	public bool					hasMist = false;
	/// <summary>
	/// The DEFAULT pair is the restored fog, and END_MIST/START_MIST are the thick-fog targets.
	/// </summary>
	private int					DEFAULT_END_MIST = 10;
	private int					DEFAULT_START_MIST = 8;
	private int					END_MIST = 4;
	private int					START_MIST = 0;

	void Awake()
	{
		// A second copy only logs a message; the first one stays as instance.
		if (instance)
		{
			print("Only one instance of the MistController script in a scene is allowed");
			return;
		}

		instance = this;
	}

	public static void	stopMist()
	{
		if (instance.hasMist)
		{
			instance.hasMist = false;
			RenderSettings.fogStartDistance = instance.DEFAULT_START_MIST;
			RenderSettings.fogEndDistance = instance.DEFAULT_END_MIST;
			// Stopping all tweens on the object also cancels the countdown, so no callback is
			// sent.
			iTween.Stop(instance.gameObject);
		}
	}

	public static void	pauseMist(bool status)
	{
		if (instance.hasMist)
		{
			if (status)
			{
				iTween.Pause(instance.gameObject, "value");
			}
			else
			{
				iTween.Resume(instance.gameObject, "value");
			}
		}
	}

	public static void	gotMist(string complete, GameObject target)
	{
		// While mist is active, further calls are ignored and the first callback is kept.
		if (!instance.hasMist)
		{
			instance.hasMist = true;
			instance.completeCallback = complete;
			instance.callbackTarget = target;
			
			iTween.ValueTo(instance.gameObject, new Hashtable(){{"name", "mistCountdown"}, {"from", 1}, {"to", (BASE_MIST_TIME - (Configuration.upgrade("mistDurationDecrease") * UPDATE_MIST_DECREASE_TIME))}, {"time", (BASE_MIST_TIME - (Configuration.upgrade("mistDurationDecrease") * UPDATE_MIST_DECREASE_TIME))}, {"easetype", "linear"}, {"oncomplete", "onMistTimerComplete"}, {"oncompletetarget", instance.gameObject}, {"onupdate", "onMistTimerUpdate"}, {"onupdatetarget", instance.gameObject}});

			// The delay lets the start distance reach 0 first, then the end distance falls to 4
			// during the next second.
			iTween.ValueTo(instance.gameObject, new Hashtable(){{"from", RenderSettings.fogEndDistance}, {"to", instance.END_MIST}, {"time", 1f}, {"easetype", "linear"}, {"delay", 1f}, {"onupdate", "onMistEndDistanceUpdate"}, {"onupdatetarget", instance.gameObject}});

			iTween.ValueTo(instance.gameObject, new Hashtable(){{"from", RenderSettings.fogStartDistance}, {"to", instance.START_MIST}, {"time", 1f}, {"easetype", "linear"}, {"onupdate", "onMistStartDistanceUpdate"}, {"onupdatetarget", instance.gameObject}});
		}
	}

	private void	onMistEndDistanceUpdate(float val)
	{
		RenderSettings.fogEndDistance = val;
	}

	private void	onMistStartDistanceUpdate(float val)
	{
		RenderSettings.fogStartDistance = val;
	}
	
	private void	onMistTimerComplete()
	{
		callbackTarget.SendMessage(completeCallback);
		instance.hasMist = false;
		// Restoring runs in reverse order: the end distance widens first, and the start distance
		// follows one second later.
		iTween.ValueTo(instance.gameObject, new Hashtable(){{"from", RenderSettings.fogEndDistance}, {"to", DEFAULT_END_MIST}, {"time", 1f}, {"easetype", "linear"}, {"onupdate", "onMistEndDistanceUpdate"}, {"onupdatetarget", instance.gameObject}});

		iTween.ValueTo(instance.gameObject, new Hashtable(){{"from", RenderSettings.fogStartDistance}, {"to", DEFAULT_START_MIST}, {"time", 1f}, {"delay", 1f}, {"easetype", "linear"}, {"onupdate", "onMistStartDistanceUpdate"}, {"onupdatetarget", instance.gameObject}});
	}
}
