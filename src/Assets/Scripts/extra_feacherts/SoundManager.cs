/*
 * Plays the game's sound effects through one shared component. Awake stores the first SoundManager
 * in the static instance field. Every static play method then calls PlayOneShot on that instance's
 * audio source with one of the clips assigned in the inspector. Each volume is the lower of
 * AudioListener.volume and a per-sound cap of 1, 0.3 or 0.1, so quieter effects never go above
 * their cap. The bug methods pick a clip array by bug id and play a random element of it. The
 * methods read instance without a check, so this component's Awake must have run before any of
 * them is called.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake and read by every static method; a later SoundManager never replaces
	/// it.
	/// </summary>
	public static SoundManager instance;
	
	public AudioClip jumpSound;
	public AudioClip movementLeftRightSound;
	public AudioClip countDownSecondSound;
	public AudioClip countDownGoSound;
	public AudioClip buttonSound;
	public AudioClip buySound;
	public AudioClip upgradeSound;
	public AudioClip endGameSound;
	public AudioClip hitSound;
	public AudioClip fallSound;
	public AudioClip greenCherrySound;
	public AudioClip melonSound;
	public AudioClip magnetSound;
	public AudioClip bridgeCollapseSound;
	public AudioClip completedGoalSound;
	
	/// <summary>
	/// Per-bug clip pools, from which one random element is played each time. They default to empty
	/// arrays rather than null, and bug4 has no pool of its own, so it reuses the bug 1 arrays.
	/// </summary>
	public AudioClip[] BUG_1_JUMP_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_2_JUMP_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_3_JUMP_SOUNDS = new AudioClip[0];
	
	public AudioClip[] BUG_1_HIT_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_2_HIT_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_3_HIT_SOUNDS = new AudioClip[0];
	
	public AudioClip[] BUG_1_IDLE_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_2_IDLE_SOUNDS = new AudioClip[0];
	public AudioClip[] BUG_3_IDLE_SOUNDS = new AudioClip[0];
	
	void Awake ()
	{
		// Unity's implicit bool on Object is false for null or a destroyed object. So a second
		// SoundManager only prints a message and leaves the first one registered.
		if(instance) {
			print ("Only one instance of the SoundManager script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	public static void playJump()
	{
		// audio is the AudioSource on this GameObject. With AudioListener.volume at 0.6 the clip
		// plays at 0.6, and anything above 1 is clamped to 1.
		instance.audio.PlayOneShot(instance.jumpSound, Mathf.Min(AudioListener.volume, 1));
	}

	public static void playMovementLeftRight()
	{
		instance.audio.PlayOneShot(instance.movementLeftRightSound, Mathf.Min(AudioListener.volume, 1));
	}

	public static void playcountDownSecond()
	{

		// Capped at 0.3: a listener volume of 0.8 gives 0.3, while 0.2 stays 0.2.
		instance.audio.PlayOneShot(instance.countDownSecondSound, Mathf.Min(AudioListener.volume, 0.3f));
	}

	public static void playcountDownGo()
	{
		instance.audio.PlayOneShot(instance.countDownGoSound, Mathf.Min(AudioListener.volume, 0.3f));
    }
	
	public static void playButton()
	{
		instance.audio.PlayOneShot(instance.buttonSound, Mathf.Min(AudioListener.volume, 1));
	}

	public static void playBuy()
	{
		instance.audio.PlayOneShot(instance.buySound, Mathf.Min(AudioListener.volume, 1));
	}

	public static void playUpgrade()
	{
		instance.audio.PlayOneShot(instance.upgradeSound, Mathf.Min(AudioListener.volume, 1));
	}
	
	public static void playHit()
	{
		instance.audio.PlayOneShot(instance.hitSound, Mathf.Min(AudioListener.volume, 1));
	}
	
	public static void playFall()
	{
		instance.audio.PlayOneShot(instance.fallSound, Mathf.Min(AudioListener.volume, 1));
	}
	
	public static void playGreenCherry()
	{
		// The pickup sounds are capped at 0.1, the quietest group here.
		instance.audio.PlayOneShot(instance.greenCherrySound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	public static void playMelon()
	{
		instance.audio.PlayOneShot(instance.melonSound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	public static void playMagnet()
	{
		instance.audio.PlayOneShot(instance.magnetSound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	/// <summary>
	/// playShield, playMist and playDrunk all reuse magnetSound at the same 0.1 cap.
	/// </summary>
	public static void playShield()
	{
		instance.audio.PlayOneShot(instance.magnetSound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	public static void playMist()
	{
		instance.audio.PlayOneShot(instance.magnetSound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	public static void playDrunk()
	{
		instance.audio.PlayOneShot(instance.magnetSound, Mathf.Min(AudioListener.volume, 0.1f));
	}
	
	public static void playEndGame()
	{
		instance.audio.PlayOneShot(instance.endGameSound, Mathf.Min(AudioListener.volume, 1f));
	}
	
	public static void playBridgeCollapse()
	{
		instance.audio.PlayOneShot(instance.bridgeCollapseSound, Mathf.Min(AudioListener.volume, 1f));
	}
	
	public static void playCompletedGoal()
	{
		instance.audio.PlayOneShot(instance.completedGoalSound, Mathf.Min(AudioListener.volume, 1f));
	}
	
	
	public static void playBugJump(string bugId)
	{
		// Random.Range with ints excludes the upper bound, so r runs from 0 to 99. The r < 20 test
		// passes 20 of those 100 values, so a sound plays on about one call in five.
		int r = Random.Range(0, 100);
		if(r < 20) { //1 from 5 times is sound
			AudioClip[] clips = new AudioClip[0];
			// bug4 maps to the bug 1 pool, and any other id leaves clips as the empty array.
			switch(bugId) {
				case "bug1":
					clips = instance.BUG_1_JUMP_SOUNDS;
					break;
				case "bug2":
					clips = instance.BUG_2_JUMP_SOUNDS;
					break;
				case "bug3":
					clips = instance.BUG_3_JUMP_SOUNDS;
					break;
				case "bug4":
					clips = instance.BUG_1_JUMP_SOUNDS;
					break;
			}
	
			// The integer Range gives an index from 0 to Length - 1; with three clips that is 0, 1
			// or 2.
			int i = Random.Range(0, clips.Length);
			instance.audio.PlayOneShot(clips[i], Mathf.Min(AudioListener.volume, 0.3f));
		}
	}
	
	public static void playBugHit(string bugId)
	{
		AudioClip[] clips = new AudioClip[0];
		switch(bugId) {
			case "bug1":
				clips = instance.BUG_1_HIT_SOUNDS;
				break;
			case "bug2":
				clips = instance.BUG_2_HIT_SOUNDS;
				break;
			case "bug3":
				clips = instance.BUG_3_HIT_SOUNDS;
				break;
			case "bug4":
				clips = instance.BUG_1_HIT_SOUNDS;
				break;
		}

		int i = Random.Range(0, clips.Length);
		instance.audio.PlayOneShot(clips[i], Mathf.Min(AudioListener.volume, 0.3f));
	}
	
	public static void playBugIdle(string bugId)
	{
		AudioClip[] clips = new AudioClip[0];
		switch(bugId) {
			case "bug1":
				clips = instance.BUG_1_IDLE_SOUNDS;
				break;
			case "bug2":
				clips = instance.BUG_2_IDLE_SOUNDS;
				break;
			case "bug3":
				clips = instance.BUG_3_IDLE_SOUNDS;
				break;
			case "bug4":
				clips = instance.BUG_1_IDLE_SOUNDS;
				break;
		}
	
		int i = Random.Range(0, clips.Length);
		instance.audio.PlayOneShot(clips[i], Mathf.Min(AudioListener.volume, 0.3f));
	}
	
	/// <summary>
	/// Uses the same jump pools as playBugJump but without the one-in-five gate, so it plays on
	/// every call.
	/// </summary>
	public static void playBugHappy(string bugId)
	{
		AudioClip[] clips = new AudioClip[0];
		switch(bugId) {
			case "bug1":
				clips = instance.BUG_1_JUMP_SOUNDS;
				break;
			case "bug2":
				clips = instance.BUG_2_JUMP_SOUNDS;
				break;
			case "bug3":
				clips = instance.BUG_3_JUMP_SOUNDS;
				break;
			case "bug4":
				clips = instance.BUG_1_JUMP_SOUNDS;
				break;
		}

		int i = Random.Range(0, clips.Length);
		instance.audio.PlayOneShot(clips[i], Mathf.Min(AudioListener.volume, 0.3f));
	}
}
