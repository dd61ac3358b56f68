/*
 * Runs the same countdown as the lightning timer, without sound. gotMagnet starts an iTween value
 * tween from 1 to the magnet duration. Its update callback sends the almost-complete message once
 * near the end, and its complete callback sends the final message and clears hasMagnet. Every
 * static method goes through the instance set in Awake.
 */
using UnityEngine;
using System.Collections;

public class MagnetController : MonoBehaviour
{
	public static int			BASE_MAGNET_TIME = 8;
	public static int			UPDATE_MAGNET_TIME = 2;
	public static MagnetController instance;

	private string				completeCallback;
	private string				almostCompleteCallback;
	private GameObject			callbackTarget;
	private bool				almostCompleteCallbackSent = false;
	public bool					hasMagnet = false;
	private int 				magnetBonus = 1;

	void Awake()
	{
		if (instance)
		{
			print("Only one instance of the MagnetController script in a scene is allowed");
			return;
		}

		instance = this;
	}

	public static void	stopMagnet()
	{
		if (instance.hasMagnet)
		{
			instance.hasMagnet = false;
			instance.almostCompleteCallbackSent = false;
			iTween.Stop(instance.gameObject);
		}
	}

	public static void	pauseMagnet(bool status)
	{
		if (instance.hasMagnet)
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

	public static void	gotMagnet(string complete, string almostComplete, GameObject target)
	{
		if (!instance.hasMagnet)
		{
			string curCharId = Configuration.currentCharacterId();
			Hashtable curCharData = (Hashtable)CharacterData.BUGS_DATA[curCharId];
			// A positive bonusMagnet from the current character's data multiplies the duration;
			// otherwise the multiplier is 1.
			if ((int)curCharData["bonusMagnet"] > 0)
				instance.magnetBonus = (int)curCharData["bonusMagnet"];
			else
				instance.magnetBonus = 1;

			instance.almostCompleteCallbackSent = false;
			instance.hasMagnet = true;
			instance.completeCallback = complete;
			instance.almostCompleteCallback = almostComplete;
			instance.callbackTarget = target;
			// With upgrade level 1 and bonus 1 the duration is (8 + 1 × 2) × 1 = 10, so the value
			// runs from 1 to 10 over 10 seconds.
			iTween.ValueTo(instance.gameObject, new Hashtable(){{"name", "magnetCountdown"}, {"from", 1}, {"to", (BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME)) * instance.magnetBonus}, {"time", (BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME)) * instance.magnetBonus}, {"delay", 0}, {"easetype", "linear"}, {"oncomplete", "onMagnetTimerComplete"}, {"oncompletetarget", instance.gameObject}, {"onupdate", "onMagnetTimerUpdate"}, {"onupdatetarget", instance.gameObject}});
		}
	}

	private void	onMagnetTimerUpdate(int val)
	{
		// Fires when the value equals duration minus 2, which is 8 for a duration of 10; the flag
		// keeps it to one message per magnet.
		if (val == (BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME)) * instance.magnetBonus - 2 && !almostCompleteCallbackSent)
		{
			callbackTarget.SendMessage(almostCompleteCallback);
			almostCompleteCallbackSent = true;
		}
	}
	
	private void	onMagnetTimerComplete()
	{
		callbackTarget.SendMessage(completeCallback);
		instance.hasMagnet = false;
	}
}
