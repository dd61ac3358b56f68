/*
 * Times one lightning power-up per scene. gotLightning starts an iTween value count from 1 up to a
 * duration in seconds and plays a start sound followed by a looping sound. The tween's update and
 * complete callbacks then send an almost-done message and a done message to the caller's target.
 * Every static method goes through the instance set in Awake. stopLightning and pauseLightning act
 * only while hasLightning is set, and gotLightning is ignored until the current countdown ends.
 */
using UnityEngine;
using System.Collections;

public class LightningController : MonoBehaviour
{
	public const int				SPEED_CHANGE = 3;
	public const int				CAMERA_FOV_CHANGE = 30;

	public static int				BASE_LIGHTNING_TIME = 5;
	public static int				UPDATE_LIGHTNING_TIME = 1;
	public static int				FILL_TURBO_TIME = 8;
	public static int				UPDATE_TURBO_RECHARGE_TIME = 1;
	public static LightningController instance;
	public AudioClip				flashBeginSound;
	public AudioClip				flashLoopSound;
	public AudioClip				flashEndSound;
	
	private string					completeCallback;
	private string					almostCompleteCallback;
	private GameObject				callbackTarget;
	private bool					almostCompleteCallbackSent = false;
	public bool						hasLightning = false;
	private int 					flashBonus = 1;

	void Awake()
	{
		// A second controller leaves instance pointing at the first one and never registers
		// itself.
		if (instance)
		{
			print("Only one instance of the LightningController script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	public static void	stopLightning()
	{
		if (instance.hasLightning)
		{
			instance.hasLightning = false;
			instance.almostCompleteCallbackSent = false;
			iTween.Stop(instance.gameObject);
			instance.audio.Stop();
		}
	}

	public static void	pauseLightning(bool status)
	{
		if (instance.hasLightning)
		{
			if (status)
			{
				iTween.Pause(instance.gameObject, "value");
				instance.audio.Pause();
			}
			else
			{
				iTween.Resume(instance.gameObject, "value");
				// Once the almost-complete step has replaced the loop with the end sound, resuming
				// must not restart the loop.
				if (!instance.almostCompleteCallbackSent) instance.audio.Play();
			}
		}
	}

	public static void	gotLightning(string complete, string almostComplete, GameObject target)
	{
		if (!instance.hasLightning)
		{
			// The loop is scheduled on the DSP clock to start 0.6 seconds before the start sound
			// ends, so the two overlap instead of leaving a gap.
			double when = AudioSettings.dspTime + instance.flashBeginSound.length - 0.6;
			instance.audio.loop = true;
			instance.audio.clip = instance.flashLoopSound;
			instance.audio.PlayScheduled(when);
			instance.audio.PlayOneShot(instance.flashBeginSound, Mathf.Min(AudioListener.volume, 1f));

			string curCharId = Configuration.currentCharacterId();
			Hashtable curCharData = (Hashtable)CharacterData.BUGS_DATA[curCharId];
			// A positive bonusFlash in the current character's data multiplies the duration; zero
			// or less falls back to 1.
			if ((int)curCharData["bonusFlash"] > 0)
				instance.flashBonus = (int)curCharData["bonusFlash"];
			else
				instance.flashBonus = 1;
			
			instance.almostCompleteCallbackSent = false;
			instance.hasLightning = true;
			instance.completeCallback = complete;
			instance.almostCompleteCallback = almostComplete;
			instance.callbackTarget = target;

			// Duration is (BASE + upgrade level × UPDATE) × bonus. With upgrade 2 and bonus 1 that
			// is (5 + 2) × 1 = 7, so the value climbs linearly from 1 to 7 over 7 seconds.
			iTween.ValueTo(instance.gameObject, new Hashtable(){{"name", "lightningCountdown"}, {"from", 1}, {"to", (BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME)) * instance.flashBonus}, {"time", (BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME)) * instance.flashBonus}, {"delay", 0}, {"easetype", "linear"}, {"oncomplete", "onLightningTimerComplete"}, {"oncompletetarget", instance.gameObject}, {"onupdate", "onLightningTimerUpdate"}, {"onupdatetarget", instance.gameObject}});
		}
	}

	private void	onLightningTimerUpdate(int val)

	{
		// Recomputes the total and fires when the value equals total minus 2, which is val 5 for a
		// total of 7; the flag stops a second send.
		if (val == (BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME)) * instance.flashBonus - 2 && !almostCompleteCallbackSent)
		{
			callbackTarget.SendMessage(almostCompleteCallback);
		
			almostCompleteCallbackSent = true;
			instance.audio.Stop();
			instance.audio.PlayOneShot(instance.flashEndSound, Mathf.Min(AudioListener.volume, 1f));
		}
	}
	
	/// <summary>
	/// Clearing hasLightning here lets gotLightning start a new countdown.
	/// </summary>
	private void	onLightningTimerComplete()
	{
		callbackTarget.SendMessage(completeCallback);
		instance.hasLightning = false;
		instance.audio.Stop();
	}
}
