using UnityEngine;

/*
	Idle of a hero model: loops "idle" on this object's Animation and now and then plays one of the
	other idle clips.
*/

public class CharRandomIdleAnim : MonoBehaviour
{
	public string charId;
	public string[] randomAnims = new string[] { "idle1", "idle2", "idle3" };
	public float minDelay = 3;
	public float maxDelay = 6;
	
	private bool idle;
	
	public void enable(bool status)
	{
		idle = status;
		CancelInvoke("playRandomAnim");
		if (status)
		{
			playIdle();
			Invoke("playRandomAnim", Random.Range(minDelay, maxDelay));
		}
		else
		{
			animation.Stop();
		}
	}
	
	private void playIdle()
	{
		AnimationState state = animation["idle"];
		if (state != null)
			state.wrapMode = WrapMode.Loop;
		animation.Play("idle");
	}
	
	private void playRandomAnim()
	{
		string anim = randomAnims[Random.Range(0, randomAnims.Length)];
		AnimationState state = animation[anim];
		if (state != null)
			state.wrapMode = WrapMode.Once;
		animation.Play(anim);
		Invoke("playRandomAnim", (state != null ? state.length : 0) + Random.Range(minDelay, maxDelay));
	}
	
	private void Update()
	{
		if (idle && !animation.isPlaying && animation["idle"] != null)
			playIdle();
	}
}
