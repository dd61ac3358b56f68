/*
 * Builds one track segment. Awake batches its static renderers, prepares three lanes of paths and
 * fruit paths, and records their waypoints relative to the module. init runs after the module is
 * placed: it moves those waypoints to the new position and randomly fills the segment with
 * cherries, obstacles and at most one of a power-up, power-down or letter tile. What gets placed
 * depends on the distance reached and on what earlier modules held, both passed in by the level
 * controller. OnDestroy deactivates the pooled cherries and destroys the other spawned objects,
 * and reset restores child state for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Module : MonoBehaviour
{
	private const int			MIN_CHERRY = 5;
	private const int			MAX_CHERRY = 10;

	public bool					startingModule = false;
	public bool					isLastOfZone = false;
	public string[]				possibleNextModules;
	public string[]				possibleNextModules2;
	public string[]				possibleEasyNextModules;
	public string[]				possibleEasyNextModules2;
	public string				transitionNextModule;
	public string				restartModule;
	[HideInInspector]
	public GameObject			nextModulePosition;
	private Path[]				paths;
	public GameObject[]			pathObj;
	private FruitPath[]			fruitPaths;
	public GameObject[]			fruitObj;
	private Hashtable			nextModuleCallback;
	private GameObject[]		cherries;
	private PathNode[]			pathNodes;
	public GameObject			obstaclePositionsObj;
	public GameObject[]			obstaclesPrefabs;
	private GameObject[]		obstacles;
	public static int			SHOULD_PLACE_POWER_UP = 60;
	public GameObject[]			powerUpPositionObj;
	private GameObject			powerUp;
	public static int			SHOULD_PLACE_POWER_DOWN = 70;
	public GameObject[]			powerDownPositionObj;
	private GameObject			powerDown;
	private GameObject			letterTile;
	private float				currentDistance;
	private bool				previousModuleHasPowerUp;
	private bool				previousModuleHasPowerDown;
	private float				lastPowerUpDistance;
	private float				lastPowerDownDistance;
	private float				lastLetterTileDistance;
	public PathTaken[]			pathTaken;
	public CollisionObject[]	collisionObject;
	public BridgeFall[]			bridgeFall;
	private LevelController		levelControllerScript;
	public ZONE_TYPE			nextZone = ZONE_TYPE.NONE;
	private Vector3 			oldPos;
	private Vector3 			currentPos;
	private Vector3 			diff;
	private const string		TUTORIAL_FIRST_MODULE = "moduleTutorial_1";
	private const int			OBSTACLE_DISTANCE_0 = 300;
	private const int			OBSTACLE_DISTANCE_1 = 600;
	private const int			OBSTACLE_DISTANCE_2 = 900;

	public void					Awake()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		List<GameObject> batched = new List<GameObject>();

		foreach (Renderer r in renderers)
		{
			// Renderers tagged ignoreBatch are left out of the static combine under this module's
			// root.
			if (r.gameObject.tag != "ignoreBatch")
				batched.Add(r.gameObject);
		}

		StaticBatchingUtility.Combine(batched.ToArray(), gameObject);

		// Until the tutorial is passed, the starting module leads into the tutorial's first module
		// in both the normal and the easy lists.
		if (startingModule && !Configuration.tutorialPassed())
		{
			print("TUTORIAL NEXT");
			possibleNextModules[0] = TUTORIAL_FIRST_MODULE;
			possibleEasyNextModules[0] = TUTORIAL_FIRST_MODULE;
		}

		// Three lanes are assumed: pathObj needs at least three entries, each carrying a Path.
		paths = new Path[3];
		for (int i = 0; i < 3; i++)
		{
			Path p = pathObj[i].GetComponent<Path>();
			paths[i] = p;
			p.initPath();
		}

		// fruitObj is either empty, meaning no cherries, or holds at least three lanes with a
		// FruitPath each.
		if (fruitObj.Length != 0)
		{
			fruitPaths = new FruitPath[3];
			for (int i = 0; i < 3; i++)
			{
				FruitPath fp = fruitObj[i].GetComponent<FruitPath>();
				fruitPaths[i] = fp;
				fp.createAllPathPoints();
			}
		}

		generateNodes();
	}

	public string				getTransitionModule()
	{
		// The last module of a zone links to the transition variant for the next zone by appending
		// that zone's suffix.
		if (isLastOfZone)
			return (transitionNextModule + ZoneController.ZONE_SUFFIX[nextZone]);

		return (transitionNextModule);
	}

	/// <summary>
	/// Resets child trigger objects and re-chooses the starting module's first follower, since
	/// Awake may have set it to the tutorial module.
	/// </summary>
	public void					reset()
	{
		for (int i = 0; i < pathTaken.Length; i++)
		{
			pathTaken[i].reset();
		}

		for (int i = 0; i < collisionObject.Length; i++)
		{
			collisionObject[i].reset();
		}

		for (int i = 0; i < bridgeFall.Length; i++)
		{
			bridgeFall[i].reset();
		}

		if (startingModule)
		{
			if (!Configuration.tutorialPassed())
			{
				possibleNextModules[0] = TUTORIAL_FIRST_MODULE;
				possibleEasyNextModules[0] = TUTORIAL_FIRST_MODULE;
			}
			else
			{
				possibleNextModules[0] = "module_g1_01";
				possibleEasyNextModules[0] = "module_g1_01";
			}
		}
	}

	/// <summary>
	/// Must follow Awake and the module's move into place, because updateNodes reads the current
	/// transform.
	/// </summary>
	public void					init(LevelController lvlControllerScr, float curDistance, bool prevModuleHasPowerUp, bool prevModuleHasPowerDown, float lPowerUpDistance, float lPowerDownDistance, float lLetterTileDistance)
	{
		levelControllerScript = lvlControllerScr;
		currentDistance = curDistance;
		previousModuleHasPowerUp = prevModuleHasPowerUp;
		previousModuleHasPowerDown = prevModuleHasPowerDown;
		lastPowerUpDistance = lPowerUpDistance;
		lastPowerDownDistance = lPowerDownDistance;
		lastLetterTileDistance = lLetterTileDistance;

		currentPos = gameObject.transform.position;
		diff = currentPos - oldPos;

		updateNodes();

		if (fruitObj.Length != 0)
		{
			generateFruits();
		}

		if (obstaclePositionsObj != null)
		{
			generateObstacles();
		}

		// Power-up, power-down and letter tile exclude one another: a power-down is tried only
		// without a power-up, and a letter tile only when neither was placed.
		generatePowerUps();

		if (powerUp == null)
		{
			generatePowerDowns();
			if (powerDown == null)
			{
				generateLetterTile();
			}
		}
	}

	public bool					hasPowerUp()
	{
		return (powerUp != null);
	}

	public bool					hasPowerDown()
	{
		return (powerDown != null);
	}

	public PathNode[]			getPathNodes()
	{
		return (pathNodes);
	}

	private void				generateNodes()
	{
		// One PathNode per waypoint index, each grouping the three lanes' waypoints at that index.
		pathNodes = new PathNode[Path.PATH_WAYPOINTS];

		for (int i = 0; i < Path.PATH_WAYPOINTS; i++)
		{
			PathNode pn = new PathNode();
			PathWaypoint[] waypoints = new PathWaypoint[3];

			for (int j = 0; j < 3; j++)
			{
				waypoints[j] = paths[j].getWaypoint(i);
				// Each waypoint is stored in module-local space so it can be re-projected after
				// the module moves.
				waypoints[j].invOldPos = transform.InverseTransformPoint(waypoints[j].position);
			}
			pn.setNode(waypoints);
			pathNodes[i] = pn;
		}
	}

	private void				updateNodes()
	{
		for (int i = 0; i < Path.PATH_WAYPOINTS; i++)
		{
			PathNode pn = pathNodes[i];
			PathWaypoint[] waypoints = pathNodes[i].getNode();

			for (int j = 0; j < 3; j++)
			{
				// Converts the stored local point with the module's current transform, so the
				// waypoints follow the module to wherever it was placed.
				waypoints[j].position = transform.TransformPoint(waypoints[j].invOldPos);
				waypoints[j].invOldPos = transform.InverseTransformPoint(waypoints[j].position);
			}
			pn.setNode(waypoints);
			pathNodes[i] = pn;
		}
	}

	private void				generateFruits()
	{
		// Lane 0's fruit point count sets the slot count, and the other lanes are indexed with the
		// same slots.
		cherries = new GameObject[fruitPaths[0].getFruitPoints().Length];
		int idx = 0;

		// Each pass picks a lane, a run of 5 to 10 slots and a coin flip. The run advances idx
		// whether or not it places cherries, so a failed flip leaves a gap. With 23 slots and
		// three runs of 10, the amounts are 10, 10 and 3.
		do
		{
			int randPath = Random.Range(0, fruitPaths.Length);
			int randNbCherry = Random.Range(MIN_CHERRY, MAX_CHERRY + 1);
			bool isCherry = (Random.Range(0, 2) == 1);

			for (int amount = Mathf.Min(fruitPaths[0].getFruitPoints().Length - idx, randNbCherry), i = 0; i < amount; i++)
			{
				// Null or dummy points in the chosen lane get no cherry but still use up a slot.
				if (isCherry && fruitPaths[randPath].getFruitPoints()[idx] != null && !fruitPaths[randPath].getFruitPoints()[idx].isDummy)
				{
					bool isYellow = (Random.Range(0, 2) == 1);
					GameObject cherry;

					// A yellow cherry needs a coin flip and a distance past the yellow threshold;
					// each yellowCherryStart upgrade lowers that threshold by
					// UPDATE_DISTANCE_BEFORE_YELLOW.
					if (isYellow && currentDistance > Configuration.DISTANCE_BEFORE_YELLOW - (Configuration.upgrade("yellowCherryStart") * PowerUp.UPDATE_DISTANCE_BEFORE_YELLOW))
					{
						// A jitter of up to 0.01 on x and z offsets each cherry from its point.
						cherry = CherryPool.instance.getYellowCherry(fruitPaths[randPath].getFruitPoints()[idx].getPosition() + new Vector3(Random.Range(-0.01f, 0.01f), 0f, Random.Range(-0.01f, 0.01f)), fruitPaths[randPath].getFruitPoints()[idx].getRotation());
					}
					else
					{
						cherry = CherryPool.instance.getRedCherry(fruitPaths[randPath].getFruitPoints()[idx].getPosition() + new Vector3(Random.Range(-0.01f, 0.01f), 0f, Random.Range(-0.01f, 0.01f)), fruitPaths[randPath].getFruitPoints()[idx].getRotation());
					}
					cherry.SetActive(true);
					cherries[idx] = cherry;
				}
				
				idx++;
			}
		} while (idx < fruitPaths[0].getFruitPoints().Length);
	}

	private void				generateObstacles()
	{
		obstacles = new GameObject[obstaclePositionsObj.transform.childCount];
		int min = 0;
		int max = 0;

		// Obstacle count by distance: below 300 none, 300 to 599 zero or one, 600 to 899 zero to
		// two, 900 and above one or two. At distance 700, Random.Range(0, 3) gives 0, 1 or 2,
		// because its int upper bound is exclusive.
		if (currentDistance < OBSTACLE_DISTANCE_0)
		{
			min = 0;
			max = 0;
		}
		else if (currentDistance >= OBSTACLE_DISTANCE_0 && currentDistance < OBSTACLE_DISTANCE_1)
		{
			min = 0;
			max = 1;
		}
		else if (currentDistance >= OBSTACLE_DISTANCE_1 && currentDistance < OBSTACLE_DISTANCE_2)
		{
			min = 0;
			max = 2;
		}
		else
		{
			min = 1;
			max = 2;
		}

		int randObstacleNumber = Random.Range(min, max + 1);

		// The count is capped at the number of spots, and obstacles fill the first spots in child
		// order.
		randObstacleNumber = Mathf.Min(randObstacleNumber, obstaclePositionsObj.transform.childCount);
		int cptObstacle = 0;

		foreach(Transform child in obstaclePositionsObj.transform)
		{
			if (randObstacleNumber > 0 && obstaclesPrefabs.Length > 0)
			{
				int randObstacleIdx = Random.Range(0, obstaclesPrefabs.Length);

				GameObject go = Instantiate(obstaclesPrefabs[randObstacleIdx], child.position, child.rotation) as GameObject;
				CollisionObject[] cos = go.GetComponentsInChildren<CollisionObject>();
				foreach (CollisionObject co in cos)
				{
					// Every spawned obstacle's collision objects are marked shieldable.
					co.shieldable = true;
				}
				obstacles[cptObstacle] = go;
				randObstacleNumber--;
				cptObstacle++;
			}
		}
	}

	private void				generatePowerUps()
	{
		// A power-up needs the distance past the first threshold and enough distance since the
		// last one. It also needs no power-up in the previous module and at least one spot.
		if (currentDistance > Configuration.DISTANCE_BEFORE_FIRST_POWERUP && currentDistance - lastPowerUpDistance >= Configuration.DISTANCE_BEFORE_NEXT_POWERUP && !previousModuleHasPowerUp && powerUpPositionObj.Length > 0)
		{
			// Values 0 to 60 out of 0 to 99 pass, so the chance is 61 in 100.
			bool shouldPlace = (Random.Range(0, 100) <= SHOULD_PLACE_POWER_UP);

			if (shouldPlace)
			{
				int randPosition = Random.Range(0, powerUpPositionObj.Length);
				// Each of the six kinds is equally likely, and the spot is drawn at random from
				// powerUpPositionObj.
				string[] everyPowerUp = new string[6]{"melon", "magnet", "greenCherry", "flash", "shield", "mysteryBox"};
				int randIdx = Random.Range(0, everyPowerUp.Length);
				string randPowerUpName = everyPowerUp[randIdx];

				switch (randPowerUpName)
				{
					case "greenCherry":
						powerUp = Instantiate(Prefabs.instance.greenCherryPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "flash":
						powerUp = Instantiate(Prefabs.instance.flashPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "magnet":
						powerUp = Instantiate(Prefabs.instance.magnetPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "melon":
						powerUp = Instantiate(Prefabs.instance.melonPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "shield":
						powerUp = Instantiate(Prefabs.instance.shieldPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "mysteryBox":
						powerUp = Instantiate(Prefabs.instance.mysteryBoxPrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
						break;
				}
			}
		}
	}

	private void				generatePowerDowns()
	{
		// Follows the same rules as power-ups, using the power-down thresholds and flags.
		if (currentDistance > Configuration.DISTANCE_BEFORE_FIRST_POWERDOWN && currentDistance - lastPowerDownDistance >= Configuration.DISTANCE_BEFORE_NEXT_POWERDOWN && !previousModuleHasPowerDown && powerDownPositionObj.Length > 0)
		{
			// With SHOULD_PLACE_POWER_DOWN at 70, 71 of the 100 values pass.
			bool shouldPlace = (Random.Range(0, 100) <= SHOULD_PLACE_POWER_DOWN);

			if (shouldPlace)
			{
				int randPosition = Random.Range(0, powerDownPositionObj.Length);
				string[] everyPowerDown = new string[2]{"mist", "drunken"};
				int randIdx = Random.Range(0, everyPowerDown.Length);
				string randPowerDownName = everyPowerDown[randIdx];

				switch (randPowerDownName)
				{
					case "mist":
						powerDown = Instantiate(Prefabs.instance.mistPrefab, powerDownPositionObj[randPosition].transform.position, powerDownPositionObj[randPosition].transform.rotation) as GameObject;
						break;
					case "drunken":
						powerDown = Instantiate(Prefabs.instance.drunkenPrefab, powerDownPositionObj[randPosition].transform.position, powerDownPositionObj[randPosition].transform.rotation) as GameObject;
						break;
				}
			}
		}
	}

	private void				generateLetterTile()
	{
		// An index of -1 means there is no current word, so no tile is placed.
		if (DailyChallengeSystem.instance.currentWordIndex != -1)
		{
			string currentWord = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex];
			bool hasFinished = (Configuration.currentLetter() >= currentWord.Length);
			
			// A tile needs letters of the word left, enough distance since the last tile and
			// neither a power-up nor a power-down in the previous module. It reuses the power-up
			// spots.
			if (!hasFinished && currentDistance > Configuration.DISTANCE_BEFORE_FIRST_LETTERTILE && currentDistance - lastLetterTileDistance >= Configuration.DISTANCE_BEFORE_NEXT_LETTERTILE && !previousModuleHasPowerDown && !previousModuleHasPowerUp && powerUpPositionObj.Length > 0)
			{
				int randPosition = Random.Range(0, powerUpPositionObj.Length);
				letterTile = Instantiate(Prefabs.instance.letterTilePrefab, powerUpPositionObj[randPosition].transform.position, powerUpPositionObj[randPosition].transform.rotation) as GameObject;
				// Tells the level controller that a tile was placed.
				levelControllerScript.gotLetterTile();
			}
		}
	}

	public void					setCreateNextModuleCallback(string function, GameObject go)
	{
		nextModuleCallback = new Hashtable();
		nextModuleCallback["function"] = function;
		nextModuleCallback["target"] = go;
	}

	/// <summary>
	/// The position is stored first because createNextModule runs inside this call.
	/// </summary>
	public void					setNextModulePosition(GameObject nmp, PathTaken.Branch branch)
	{
		nextModulePosition = nmp;
		LevelController.instance.createNextModule(branch);
	}

	public void					OnDestroy()
	{
		if (cherries != null)
		{
			// The cherries came from CherryPool, so they are deactivated rather than destroyed.
			for (int i = 0; i < cherries.Length; i++)
			{
				if (cherries[i] != null)
				{
					cherries[i].SetActive(false);
				}
			}
			cherries = null;
		}

		if (obstacles != null)
		{
			for (int i = 0; i < obstacles.Length; i++)
			{
				if (obstacles[i] != null)
				{
					Destroy(obstacles[i]);
				}
			}
			obstacles = null;
		}

		if (powerUp != null)
			Destroy(powerUp);

		if (powerDown != null)
			Destroy(powerDown);

		if (letterTile != null)
			Destroy(letterTile);
	}
}
