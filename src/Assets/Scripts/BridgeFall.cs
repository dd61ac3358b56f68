using UnityEngine;

/*
	A place where the track gives way: the player who runs onto it without jumping falls,
	shield or turbo alike (LevelController steers those away from gaps).
*/

public class BridgeFall : CollisionObject
{
	// the way the player falls here
	public DeathType fallType = DeathType.FallForward;
	
	protected override void hit(LevelController lvlCntScript, Character character)
	{
		SoundManager.playBridgeCollapse();
		lvlCntScript.StartCoroutine(lvlCntScript.die(fallType));
	}
}
