using UnityEngine;

/*
	A place where the track gives way: the player who runs onto it without jumping falls.
*/

public class BridgeFall : MonoBehaviour
{
	// the way the player falls here
	public DeathType fallType = DeathType.FallForward;
	
	private bool playerInside;
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			playerInside = true;
			checkFall();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
			playerInside = false;
	}
	
	// a player who lands while still inside falls too
	private void Update()
	{
		if (playerInside)
			checkFall();
	}
	
	private void checkFall()
	{
		LevelController lvlCntScript = LevelController.instance;
		Character character = lvlCntScript.character.GetComponent<Character>();
		if (lvlCntScript.paused || character.dead || character.isJumping)
			return;
		
		playerInside = false;
		gameObject.collider.enabled = false;
		SoundManager.playBridgeCollapse();
		lvlCntScript.StartCoroutine(lvlCntScript.die(fallType));
	}
	
	public void reset()
	{
		playerInside = false;
		gameObject.collider.enabled = true;
	}
}
