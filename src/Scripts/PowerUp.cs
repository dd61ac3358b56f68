using UnityEngine;

/*
	Represents a powerup. Used to do special things when coming in contact with the player
*/

public class PowerUp : MonoBehaviour
{

	// All powerups are in this enum
	public enum PowerUpType {
		GREEN_CHERRY,
		MAGNET,
		MELON,
		FLASH,
		MIST,
		DRUNKEN,
		SHIELD,
		MYSTERY_BOX
	};
	
	// The type of this powerup (set in inspector)
	public PowerUpType powerUpType;
	
	// strings for powerup types
	public const string GREEN_CHERRY = "greenCherry";
	public const string MAGNET = "magnet";
	public const string MELON = "melon";
	public const string FLASH = "flash";
	public const string MIST = "mist";
	public const string DRUNKEN = "drunken";
	public const string SHIELD = "shield";
	public const string MYSTERY_BOX = "mysteryBox";

	// The base cherry amount of a green cherry
	public static int BASE_GREEN_CHERRY_AMOUNT = 20;

	// constants related to power up balance
	public static int UPDATE_DISTANCE_BEFORE_YELLOW = 100;
	public static int UPDATE_YELLOW_CHERRY_AMOUNT = 1;
	public static int UPDATE_SAVE_ME_COST = 1;

	
	// Particles for a powerup
	public ParticleEmitter particleStay;
	public ParticleEmitter particleGet;
	public ActivateTrailParticles trailsGet;
	
	// constructor, seems like this isnt needed
	public PowerUp(){
	}
	
	// Called when a trigger's collider enters this trigger's collider
	public void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player") {
			
			gameObject.collider.enabled = false;
			particleStay.emit = false;
			
			// do the particle stuff
			if (particleGet != null) {
				particleGet.transform.parent = null;
				particleGet.Emit();
			} else if (trailsGet != null) {
				trailsGet.transform.parent = null;
				trailsGet.BeginSplineParticles();
			}
			
		    GameObject mainGameObject = GameObject.Find("GameMainScript");
            LevelController lvlCntScript = mainGameObject.GetComponent<LevelController>();
			
			if (Configuration.vibration()) {
				Handheld.Vibrate();
			}
			
			switch (powerUpType) {
				
				case PowerUpType.GREEN_CHERRY:
					lvlCntScript.gotCherry(BASE_GREEN_CHERRY_AMOUNT * (Configuration.upgrade("greenCherryAmount") + 1), CherryType.GREEN);
					lvlCntScript.gotPowerUp();
					break;
				
				case PowerUpType.FLASH:
					Configuration.lightnings(Configuration.lightnings() + 1);
					lvlCntScript.gotPowerUp();
					break;
				
				case PowerUpType.MAGNET:
					lvlCntScript.gotMagnet();
					lvlCntScript.gotPowerUp();
					break;
					
				case PowerUpType.MELON:
					lvlCntScript.gotMelon(1);
					lvlCntScript.gotPowerUp();
					break;
				
				case PowerUpType.MIST:
					lvlCntScript.gotMist();
					lvlCntScript.gotPowerDown();
					break;
					
				case PowerUpType.DRUNKEN:
					lvlCntScript.gotDrunken();
					lvlCntScript.gotPowerDown();
					break;
					
				case PowerUpType.SHIELD:
					lvlCntScript.gotShield();
					lvlCntScript.gotPowerUp();
					break;
					
				case PowerUpType.MYSTERY_BOX: 
					lvlCntScript.treasureBoxes++;
					lvlCntScript.gotPowerUp();
					break;
					
			}
			
			Destroy(gameObject);
		}
	}
}
