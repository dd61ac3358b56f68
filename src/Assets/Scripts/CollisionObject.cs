using UnityEngine;

/*
	An obstacle. Kills the player who runs into it without jumping, unless it is shieldable and
	the player has a shield or the turbo.
*/

public class CollisionObject : MonoBehaviour
{
	// set by Module on the obstacles it places
	public bool shieldable;
	
	private bool playerInside;
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			playerInside = true;
			checkHit();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
			playerInside = false;
	}
	
	// a player who lands while still inside is hit too
	private void Update()
	{
		if (playerInside)
			checkHit();
	}
	
	private void checkHit()
	{
		LevelController lvlCntScript = LevelController.instance;
		Character character = lvlCntScript.character.GetComponent<Character>();
		if (lvlCntScript.paused || character.dead || character.isJumping)
			return;
		
		playerInside = false;
		gameObject.collider.enabled = false;
		hit(lvlCntScript, character);
	}
	
	protected virtual void hit(LevelController lvlCntScript, Character character)
	{
		if (shieldable && (character.gotLightning || ShieldController.instance.hasShield))
			return;
		
		lvlCntScript.StartCoroutine(lvlCntScript.die(DeathType.Collide));
	}
	
	public void reset()
	{
		playerInside = false;
		gameObject.collider.enabled = true;
	}
}
