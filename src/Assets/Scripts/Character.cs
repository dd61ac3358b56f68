/*
 * Drives the bug's model: a jump lifts the model child along an arc for jumpTime and then puts it
 * back, and a remembered looping clip is restarted whenever the legacy Animation has stopped, so
 * one-shot clips such as jump or cherry fall back to running or idling. Callers set the loop with
 * startRotating or enableIdleAnim(true) and clear it with stopRotating, enableIdleAnim(false) or
 * playDieAnim, which also swaps the eyes and waits out the death clip.
 */
using System.Collections;
using UnityEngine;

/*
	The bug. LevelController moves this object along the path; the bug itself jumps its model,
	plays its animations and shows its shield, turbo engine and eyes.
*/

public class Character : MonoBehaviour
{
	// the model child that leaves the ground when jumping
	public GameObject model;
	// the legacy Animation holding the clips below
	public Animation bugAnimation;
	public GameObject shield;
	public GameObject engine;
	public GameObject eyes;
	public GameObject deadEyes;
	
	public float jumpHeight = 0.3f;
	public float jumpTime = 0.6f;
	
	public const string ANIM_START = "start";
	public const string ANIM_RUN = "run";
	public const string ANIM_JUMP = "jump";
	public const string ANIM_CHERRY = "cherry";
	public const string ANIM_LIGHTNING_BEGIN = "turboBegin";
	public const string ANIM_LIGHTNING_END = "turboEnd";
	public const string ANIM_DIE = "die";
	public const string ANIM_FALL = "fall";
	public const string ANIM_IDLE = "idle";
	
	[HideInInspector]
	public bool dead;
	[HideInInspector]
	public bool gotMagnet;
	[HideInInspector]
	public bool gotLightning;
	[HideInInspector]
	public bool isJumping;
	
	private float jumpTimer;
	private Vector3 modelPosition;
	// the looping clip to go back to when a single clip has ended
	private string loopAnim;
	
	private void Update()
	{
		if (isJumping)
		{
			jumpTimer += Time.deltaTime;
			// t runs from 0 at the take-off to 1 at the landing; the jump ends at 1, whatever the
			// frame length.
			float t = jumpTimer / jumpTime;
			// the height is jumpHeight * 4t(1-t), which peaks at t = 0.5: 0.3 * 4 * 0.25 = 0.3; at
			// t = 0.25 it is 0.3 * 4 * 0.1875 = 0.225.
			if (t >= 1)
				stopJump();
			else
				model.transform.localPosition = modelPosition + Vector3.up * (jumpHeight * 4 * t * (1 - t));
		}
		
		// the loop starts again only when nothing is playing and the loop's clip exists on the
		// Animation.
		if (loopAnim != null && !bugAnimation.isPlaying && bugAnimation[loopAnim] != null)
			playAnim(loopAnim, WrapMode.Loop);
	}
	
	private void playAnim(string name, WrapMode mode)
	{
		AnimationState state = bugAnimation[name];
		// the wrap mode is set only when the clip exists, but Play is called either way.
		if (state != null)
			state.wrapMode = mode;
		bugAnimation.Play(name);
	}
	
	private void stopJump()
	{
		if (!isJumping)
			return;
		isJumping = false;
		model.transform.localPosition = modelPosition;
	}
	
	public void jump()
	{
		// a second jump in the air and a jump after death are ignored; the model's resting
		// position is saved here and restored by stopJump.
		if (isJumping || dead)
			return;
		
		isJumping = true;
		jumpTimer = 0;
		modelPosition = model.transform.localPosition;
		playAnim(ANIM_JUMP, WrapMode.Once);
		SoundManager.playJump();
		SoundManager.playBugJump(Configuration.currentCharacterId());
	}
	
	public void startRotating()
	{
		loopAnim = ANIM_RUN;
		// during a jump the run clip is not started now; Update starts it once the jump clip has
		// ended.
		if (!isJumping)
			playAnim(ANIM_RUN, WrapMode.Loop);
	}
	
	public void stopRotating()
	{
		loopAnim = null;
		bugAnimation.Stop();
	}
	
	public void setupShield(bool status)
	{
		shield.SetActive(status);
	}
	
	public void setupEngine(bool status)
	{
		engine.SetActive(status);
	}
	
	public void playStartAnim()
	{
		playAnim(ANIM_START, WrapMode.Once);
	}
	
	public IEnumerator playDieAnim(DeathType dt)
	{
		stopJump();
		// clearing the loop keeps Update from restarting the run over the death clip.
		loopAnim = null;
		setupEngine(false);
		eyes.SetActive(false);
		deadEyes.SetActive(true);
		
		// only Collide uses the die clip; every other death type plays the fall clip.
		string anim = dt == DeathType.Collide ? ANIM_DIE : ANIM_FALL;
		playAnim(anim, WrapMode.ClampForever);
		
		AnimationState state = bugAnimation[anim];
		// the coroutine waits for the clip's length, or no time at all when the clip is missing.
		yield return new WaitForSeconds(state != null ? state.length : 0);
	}
	
	public void playCherryAnim()
	{
		// a cherry taken in the air does not cut the jump clip short.
		if (!isJumping)
			playAnim(ANIM_CHERRY, WrapMode.Once);
	}
	
	public void playLightningBeginAnim()
	{
		playAnim(ANIM_LIGHTNING_BEGIN, WrapMode.Once);
	}
	
	public void playLightningEndAnim()
	{
		playAnim(ANIM_LIGHTNING_END, WrapMode.Once);
	}
	
	public void restoreEyes()
	{
		eyes.SetActive(true);
		deadEyes.SetActive(false);
	}
	
	public void enableIdleAnim(bool status)
	{
		if (status)
		{
			loopAnim = ANIM_IDLE;
			playAnim(ANIM_IDLE, WrapMode.Loop);
		}
		else
		{
			loopAnim = null;
			bugAnimation.Stop();
		}
	}
}
