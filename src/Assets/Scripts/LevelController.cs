/*
 * Runs an endless-runner level as a scene singleton: it keeps a queue of path nodes from the
 * current and next track modules and moves the character along one of three lanes each frame. When
 * the current module's waypoints run out, the queued next module takes over. Further modules come
 * from ModulePool through a callback that each module triggers. Pickups change the run's counters
 * and start timed effects whose speed, field-of-view and camera-distance changes are tweened by
 * iTween. Death opens a coroutine that offers a paid continue (resetLevel) or ends the run (goal
 * checks, saved stats, end popup, tryAgain).
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class LevelController : MonoBehaviour
{
	
	/// <summary>
	/// Number of path nodes dropped from the front of the queue on a lane change, so the character
	/// cuts diagonally to the node three ahead in the new lane.
	/// </summary>
	private const int SKIP = 3;
	/// <summary>
	/// Added to the base speed each time a module-type change is reached, capped at
	/// Configuration.MAX_SPEED.
	/// </summary>
	private const float SPEED_CHANGE = 0.2f;
	/// <summary>
	/// Set by the first Awake only; static helpers such as getCurrentPath read lane state through
	/// it.
	/// </summary>
	public static LevelController instance;
	public GameObject loadingScreen;
	public CameraFlollow cameraScript;
	public GameObject startingModule;
	public GameObject character;
	private Character characterScript;
	private Transform characterTransform;
	public GameHud gameHud;
	public ComboAnimation comboScript;
	/// <summary>
	/// currentModule owns the nodes being walked; nextModule is the module created ahead through
	/// the createNextModule callback and becomes current in prepareForNextModule.
	/// </summary>
	private Module currentModule,nextModule;
	/// <summary>
	/// Waypoints left before the end of the current module. It is raised by a module's node count
	/// when that module becomes current, lowered by one per node passed, and lowered by the number
	/// of nodes dropped on a lane change. Zero or less means the end of the module.
	/// </summary>
	private int currentWaypointIndex;
	[HideInInspector]
	public float distancePassed;
	/// <summary>
	/// Front-first queue of nodes still ahead of the character. Index 0 is the next target, and
	/// each node holds one position per lane.
	/// </summary>
	private List<PathNode> pathNodes;
	[HideInInspector]
	public int cherries;
	[HideInInspector]
	public int redCherries;
	[HideInInspector]
	public int greenCherries;
	[HideInInspector]
	public int magnets;
	[HideInInspector]
	public int usedMelons;
	[HideInInspector]
	public int usedFlashes;
	
	/// <summary>
	/// Distance run since the last cherry. It is folded into maxDistanceNoCherries on pickup, pause
	/// and goal processing.
	/// </summary>
	private float distanceNoCherries;
	[HideInInspector]
	public float maxDistanceNoCherries;
	/// <summary>
	/// Distances at which the last power-up, power-down and letter tile were taken, handed to each
	/// new module's init.
	/// </summary>
	private float lastPowerUpDistance;
	private float lastPowerDownDistance;
	private float lastLetterTileDistance;
	
	/// <summary>
	/// Deaths this run; it drives the continue price and grows by one each time the continue popup
	/// is shown.
	/// </summary>
	private int deaths;
	/// <summary>
	/// Time of the last red or yellow cherry; pickups less than 0.3 s apart extend cherriesInARow.
	/// </summary>
	private float lastCherryTime;
	private int cherriesInARow;
	private float lastComboTime;
	private int combosInARow;
	
	[HideInInspector]
	public int maxCombos;
	[HideInInspector]
	public int saveMeUsed;
	[HideInInspector]
	public int melons;
	[HideInInspector]
	public int treasureBoxes;
	[HideInInspector]
	public bool gotHighScore;
	
	
	[HideInInspector]
	public bool		paused		= true;
	/// <summary>
	/// Lane index 0 (left), 1 (centre) or 2 (right), used to pick the position from each node.
	/// </summary>
	private int currentPath = 1;
	
	/// <summary>
	/// Distance at which the next transition module is inserted. It moves forward by
	/// MODULE_TYPE_CHANGE_DISTANCE each time it is reached.
	/// </summary>
	private int distanceForNextTypeModule = Configuration.MODULE_TYPE_CHANGE_DISTANCE;
	
	[HideInInspector]
	public int multiplier = 1;
	
	/// <summary>
	/// Base speed, which only grows with module-type changes and is reset per run.
	/// </summary>
	private float speed = Configuration.MIN_START_SPEED;
	/// <summary>
	/// Speed actually used for movement in Update. Lightning, drunk and restart tweens write it
	/// through onLightningSpeedUpdate, and it returns to speed when they finish.
	/// </summary>
	private float modifiedSpeed = Configuration.MIN_START_SPEED;
	private string debugModuleName;

	/// <summary>
	/// Keeps the first instance. A later one prints a warning and returns without taking over the
	/// static reference.
	/// </summary>
	private void Awake()
	{	
		if(instance)
		{
			print("Only one instance of the LevelController script in a scene is allowed");
			return;
		}
		instance = this;
		useGUILayout = false;
	}

	private void Start()
	{
		// Time.timeScale is global and pause(true) sets it to 0, so it is restored before the
		// level starts.
		Time.timeScale = 1;
		init();
		createStartingModule();
	}
	
	public static int getCurrentPath()
	{
		return instance.currentPath;
	}
	
	/// <summary>
	/// Plays the intro camera flight. The camera is parented to a temporary "CameraChair" object
	/// that iTween moves along the named path while looking at a point just above the character.
	/// onBeginLevelCameraComplete then hands control to the game.
	/// </summary>
	public void playBeginLevelCameraAnim()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_IN_GAME);
		GameObject go = new GameObject();
		go.name = "CameraChair";
		go.transform.position = cameraScript.gameObject.transform.position;
		go.transform.rotation = cameraScript.gameObject.transform.rotation;
		// Moving the parent instead of the camera keeps the camera's local offset during the
		// flight.
		cameraScript.gameObject.transform.parent = go.transform;
		
		
		Vector3 lookPos = characterTransform.position + new Vector3(0, 0.255f, 0);
		iTween.MoveTo(go, iTween.Hash("path",iTweenPath.GetPath("IntroToGameCameraPath"),"movetopath",false,"orienttopath",false,"time",3,"delay",0,"easetype","easeInCubic","looktarget",lookPos, "looktime", (float)0,"oncomplete","onBeginLevelCameraComplete","oncompletetarget",gameObject));
		characterScript.playStartAnim();
	}
	
	/// <summary>
	/// Called by iTween when the intro path ends. It detaches the camera, destroys the temporary
	/// chair, tells the HUD the game started and begins movement.
	/// </summary>
	private void onBeginLevelCameraComplete()
	{
		GameObject go = cameraScript.gameObject.transform.parent.gameObject;
		cameraScript.transform.parent = null;
		Destroy(go);
		
		gameHud.gameStarted();
		startMoving();
	}
	
	/// <summary>
	/// Invoked by a module when the next one is needed, with the branch taken. It picks a module
	/// from the pool, places it at the current module's nextModulePosition, initialises it with the
	/// current pickup distances and appends its path nodes to the queue behind the current ones.
	/// </summary>
	public void createNextModule(PathTaken.Branch branch)
	{
	
		Module module = null;
		// Example: with a change distance of D, the first transition module is used once
		// distancePassed reaches D, the next at 2D, and so on.
		if(distancePassed >= distanceForNextTypeModule)
		{
			distanceForNextTypeModule += Configuration.MODULE_TYPE_CHANGE_DISTANCE;
			int transitionIndex = ModulePool.indexInPool(currentModule.getTransitionModule());
			// A transition module is used only if its name is found in the pool.
			if(transitionIndex != -1)
				module = ModulePool.getFromPool(transitionIndex);
			speed += SPEED_CHANGE;
			if(speed > Configuration.MAX_SPEED)
				speed = Configuration.MAX_SPEED;
			// While lightning or drunk is active, modifiedSpeed is owned by their tweens.
			// drunkenComplete and lightningAlmostComplete tween back to the raised speed later.
			if(!characterScript.gotLightning && !DrunkController.instance.hasDrunk)
				modifiedSpeed = speed;
		}
		else
		{
			int index;
			// The candidate list depends on the player's level (easy lists at or below EASY_MODE)
			// and on the branch. Random picks repeat until one is found in the pool, so each list
			// needs at least one pooled name.
			do{
				if(Configuration.playerLevel() > Configuration.EASY_MODE)
				{
					if(branch == PathTaken.Branch.Normal)
					{
						int randomModule = UnityEngine.Random.Range(0,currentModule.possibleNextModules.Length);
						index = ModulePool.indexInPool(currentModule.possibleNextModules[randomModule]);
					}
					else
					{
						int randomModule = UnityEngine.Random.Range(0,currentModule.possibleNextModules2.Length);
						index = ModulePool.indexInPool(currentModule.possibleNextModules2[randomModule]);
					}
				}
				else
				{
					if(branch == PathTaken.Branch.Normal)
					{
						int randomModule = UnityEngine.Random.Range(0,currentModule.possibleEasyNextModules.Length);
						index = ModulePool.indexInPool(currentModule.possibleEasyNextModules[randomModule]);
					}
					else
					{
						int randomModule = UnityEngine.Random.Range(0,currentModule.possibleEasyNextModules2.Length);
						index = ModulePool.indexInPool(currentModule.possibleEasyNextModules2[randomModule]);
					}
				}
			}while(index == -1);
			module = ModulePool.getFromPool(index);
		}
		// Snapping to the previous module's exit anchor makes the tracks join seamlessly.
		module.transform.position = currentModule.nextModulePosition.transform.position;
		module.transform.rotation = currentModule.nextModulePosition.transform.rotation;
		module.gameObject.SetActive(true);
		
		nextModule = module;
		nextModule.reset();
		
		// Whether the outgoing module has a power-up or power-down is passed on along with the
		// last pickup distances.
		nextModule.init(this, distancePassed, currentModule.hasPowerUp(), currentModule.hasPowerDown(), lastPowerUpDistance, lastPowerDownDistance, lastLetterTileDistance);
		
		addMoreNodes(nextModule.getPathNodes());
	}
	
	
	/// <summary>
	/// Pauses or resumes the run. Time.timeScale freezes the frame-based motion, and the effect
	/// controllers are paused separately. On resume, the score multiplier is re-read from
	/// LevelUtils.
	/// </summary>
	public void pause(bool status)
	{	
		// Records the current no-cherry streak before a pause.
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		paused = status;
		GameObject titleMainScript = GameObject.Find("TitleMainScript");
		TitleMain titleMain		= titleMainScript.GetComponent<TitleMain>();
		if(paused)
		{
			Time.timeScale = 0;
			LightningController.pauseLightning(true);
			MagnetController.pauseMagnet(true);
			MistController.pauseMist(true);
			DrunkController.pauseDrunk(true);
			characterScript.stopRotating();
		}
		else
		{
			Time.timeScale = 1;
			LightningController.pauseLightning(false);
			MagnetController.pauseMagnet(false);
			MistController.pauseMist(false);
			DrunkController.pauseDrunk(false);
			characterScript.startRotating();
			multiplier = LevelUtils.multiplier(); 
		}
	
	}
	
	/// <summary>
	/// Coroutine run on death. It stops all power-ups and movement, starts the death animation and
	/// a type-specific sound and motion, then after one real second either offers a continue or,
	/// before the tutorial is passed, restarts the level directly.
	/// </summary>
	public IEnumerator die(DeathType dt)
	{
		
		// Setting paused and dead stops Update from moving the character and makes swipes ignored.
		paused = true;
		characterScript.dead = true;
		characterScript.gotMagnet = false;
		characterScript.gotLightning = false;
		characterScript.setupShield(false);
		gameHud.enableMagnet(false);
		gameHud.enableLightning(false);
		gameHud.CancelInvoke();
		gameHud.resetTurbo(true);
		MagnetController.stopMagnet();
		LightningController.stopLightning();
		DrunkController.stopDrunk();
		ShieldController.stopShield();
		
		characterScript.stopRotating();	
		StartCoroutine(characterScript.playDieAnim(dt));
		
		cameraScript.setFollowing(false);
		
		switch(dt)
		{
			case DeathType.Collide:
				SoundManager.playHit();
				SoundManager.playBugHit(Configuration.currentCharacterId());
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y",0.05f,"time",0.2f,"easetype","linear"));
				break;
			case DeathType.FallForward:
				SoundManager.playFall();
				// Fall durations shrink as speed grows. For example, at speed 4 a forward fall
				// lasts 2.4 - 0.4 = 2.0 s, and a side fall 2.2 - 0.8 = 1.4 s.
				iTween.MoveTo(character, iTween.Hash("y",characterTransform.position.y - 2,"time",2.4f - (speed / 10),"easetype","linear"));
				break;
			case DeathType.FallLeft:
				SoundManager.playFall();
				Vector3 leftMove = characterTransform.forward * 1 - characterTransform.up * 2 - characterTransform.right * 0.5f + characterTransform.position;
				iTween.MoveTo(character, iTween.Hash("position",leftMove,"time",2.2f - (speed / 5),"easetype","linear"));
				break;
			case DeathType.FallRight:
				SoundManager.playFall();
				Vector3 rightMove = characterTransform.forward * 1 - characterTransform.up * 2 + characterTransform.right * 0.5f + characterTransform.position;
				iTween.MoveTo(character, iTween.Hash("position",rightMove,"time",2.2f - (speed / 5),"easetype","linear"));
				break;
		}
		if(Configuration.tutorialPassed())
		{
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			// The price starts at deaths + 1, is capped at 256 and lowered by the saveMeCost
			// upgrade level times UPDATE_SAVE_ME_COST. It is shown as at least 1, so a first death
			// with no upgrade costs 1.
			int price = deaths + 1;
			price = Mathf.Min(price, 256) - Configuration.upgrade("saveMeCost")*PowerUp.UPDATE_SAVE_ME_COST;
			yield return new WaitForSeconds(1);
			PopupManager.instance.showContinuePopup(Mathf.Max(1,price), "onContinueYes","onContinueNo",gameObject, true);
			// Incremented after the popup is shown, so onContinueYes, which uses deaths directly,
			// charges the same price that was shown.
			deaths ++;
		}
		else
		{
			yield return new WaitForSeconds(1);
			PopupManager.instance.clearPopups();
			resetLevel();
		}
	}
	
	/// <summary>
	/// Popup callback for accepting a continue. It restarts at the death point and adds the price
	/// to usedMelons for the "use melons" goals.
	/// </summary>
	public void onContinueYes()
	{
		resetLevel();
		int price = Mathf.Max(1,Mathf.Min(deaths, 256) - Configuration.upgrade("saveMeCost")*PowerUp.UPDATE_SAVE_ME_COST);
		usedMelons += price;
		saveMeUsed++;
	}
	
	/// <summary>
	/// Popup callback for declining. Goals are checked and stats saved before the treasure-box or
	/// end-game popup appears.
	/// </summary>
	public void onContinueNo()
	{
		MistController.stopMist();
		processGoals();
		saveEndGameStats();
		if(treasureBoxes > 0)
		{
			PopupManager.instance.showTreasureBoxPopup(treasureBoxes, "onTreasureBoxClosed", this.gameObject);
		} 
		else
		{
			showEndGamePopup();
		}
	}
	
	private void onTreasureBoxClosed()
	{
		print("onTreasureBoxClosed");
		showEndGamePopup();
	}
	
	private void showEndGamePopup()
	{
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showEndGamePopup(this, "tryAgain", gameObject);
		BackgroundMusic.instance.stopMusic();
	}
	
	
	/// <summary>
	/// Callback from the end-game popup. It zeroes every per-run counter, stops all effects,
	/// returns the live modules to the pool and rebuilds the run from the starting module at the
	/// origin. Movement resumes at once, without the intro camera.
	/// </summary>
	private void tryAgain()
	{
		print("tryAgain");
		updateCharacter();
		
		cherries = 0;
		redCherries = 0;
		greenCherries = 0;
		magnets = 0;
		usedMelons = 0;
		usedFlashes = 0;
		
		distanceNoCherries = 0;
		maxDistanceNoCherries = 0;
		lastPowerUpDistance = 0;
		lastPowerDownDistance = 0;
		lastLetterTileDistance = 0;
		
		deaths = 0;
		lastCherryTime = 0;
		cherriesInARow = 0;
		lastComboTime = 0;
		combosInARow = 0;
		
		maxCombos = 0;
		saveMeUsed = 0;
		melons = 0;
		multiplier = 1;
		treasureBoxes = 0;
		gotHighScore = false;
		
		distancePassed = 0;
		distanceForNextTypeModule = Configuration.MODULE_TYPE_CHANGE_DISTANCE;
		characterScript.gotMagnet = false;
		characterScript.gotLightning = false;
		gameHud.resetHud();
		BackgroundMusic.instance.startPlayMusic();
		MagnetController.stopMagnet();
		LightningController.stopLightning();
		MistController.stopMist();
		ShieldController.stopShield();
		DrunkController.stopDrunk();
		comboScript.SpawnComboAtRandomPosition(0);
		
		pathNodes = new List<PathNode>();
		currentWaypointIndex = 0;
		currentPath = 1;
		if(Configuration.tutorialPassed())
		{
			speed = Configuration.MIN_START_SPEED;
			modifiedSpeed = speed;
		}
		else
		{
			speed = Configuration.MIN_START_SPEED_TUTORIAL;
			modifiedSpeed = speed;
		}
		// Stops any pending die coroutine so it cannot reopen a popup after the reset.
		StopAllCoroutines();
		
		if( currentModule != null )
		{
			currentModule.OnDestroy();
			ModulePool.doReturnToPool(currentModule);
		}
		if( nextModule != null )
		{
			nextModule.OnDestroy();
			ModulePool.doReturnToPool(nextModule);
		}
		// The starting module is reused in place, at the origin facing 90 degrees, rather than
		// taken from the pool.
		startingModule.transform.position = new Vector3(0,0,0);
		startingModule.transform.rotation = Quaternion.Euler(0,90,0);
		startingModule.SetActive(true);
		currentModule = startingModule.GetComponent<Module>();
		currentModule.reset();
		currentModule.init(this, distancePassed, false, false, lastPowerUpDistance, lastPowerDownDistance, lastLetterTileDistance);
		currentModule.setCreateNextModuleCallback("createNextModule", gameObject);
		// The counter is set to the starting module's node count because the queue was just
		// emptied.
		currentWaypointIndex += currentModule.getPathNodes().Length;
		addMoreNodes(currentModule.getPathNodes());
		
		iTween.Stop(character);
		
		// The character is placed on the first node of its current lane, which is the centre lane
		// after the reset.
		characterTransform.position = pathNodes[0].getNode()[currentPath].position;
		characterTransform.rotation = Quaternion.Euler(0,180,0);
		cameraScript.alignCamera();
		cameraScript.gameObject.camera.fieldOfView = 60;
		cameraScript.distance = 1;
		cameraScript.setFollowing(true);
		characterScript.restoreEyes();
		characterScript.startRotating();
		multiplier = LevelUtils.multiplier();
		paused = false;
		characterScript.dead = false;
		ZoneController.instance.resetAll();
	}
	
	/// <summary>
	/// Adds this run's totals to the saved stats and updates the records. The score comes from
	/// LevelUtils.score with the truncated distance and the cherry count.
	/// </summary>
	private void saveEndGameStats()
	{
		
		Configuration.cherries(Configuration.cherries() + cherries);
		int score = LevelUtils.score((int)distancePassed, cherries);
		if(score > Configuration.highestScore())
		{
			// gotHighScore is set only when the record being beaten was above 1000.
			if(Configuration.highestScore() > 1000)
				gotHighScore = true;
			Configuration.highestScore(score);
		}
		if((int)distancePassed > Configuration.longestRun())
			Configuration.longestRun((int)distancePassed);
		if(cherries > Configuration.mostCherries())
			Configuration.mostCherries(cherries);
		Configuration.totalGames(Configuration.totalGames()+1);
		Configuration.totalDistance(Configuration.totalDistance() + (int)distancePassed);
		Configuration.totalCherries(Configuration.totalCherries() + cherries);
	
	}
	
	/// <summary>
	/// Checks each current goal that is not yet passed against this run. Each goal's data table has
	/// "run", "action", "type" and "target" keys. Every passed goal is marked in Configuration and
	/// counted through LevelUtils.passedLevel.
	/// </summary>
	private void processGoals()
	{
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		int score = LevelUtils.score((int)distancePassed, cherries);
		for( int i=0; i<GoalsData.CURRENT_GOAL_IDS.Length; i++)
		{
			// Null slots in CURRENT_GOAL_IDS are skipped.
			if(GoalsData.CURRENT_GOAL_IDS[i] != null && !Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i]))
			{
				Hashtable goalData = GoalsData.GOALS_DATA[GoalsData.CURRENT_GOAL_IDS[i]] as Hashtable;
				
				if((string)goalData["run"] == "single")
				{
					switch((string)goalData["action"])
					{
						case "run":
							switch((string)goalData["type"])
							{
								case "meters":
									if((int)distancePassed >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
								case "meters_no_cherries":
									if((int)maxDistanceNoCherries >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
							}
							break;
						case "collect":
							switch((string)goalData["type"])
							{
								case "red_cherries":
									if(redCherries >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
								case "green_cherries":
									if(greenCherries >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
								case "magnets":
									if(magnets >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
							}
							break;
						case "use":
							switch((string)goalData["type"])
							{
								case "melons":
									if(usedMelons >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
								case "flashes":
									if(usedFlashes >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
									}
									break;
							}
							break;
						case "score":
							if(score >= (int)goalData["target"])
							{
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
								LevelUtils.passedLevel();
							}
							break;
						case "beat":
							if(score >= Configuration.highestScore())
							{
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
								LevelUtils.passedLevel();
							}
							break;
						case "combo":
							
							if(maxCombos >= (int)goalData["target"])
							{
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
								LevelUtils.passedLevel();
							}
							break;
					}
				}
				else if((string)goalData["run"] == "multiple")
				{
					// Multi-run goals add this run's value to a saved running total, pass when the
					// total reaches the target and then zero it. For example, runs of 2000 and
					// 3500 against a 5000 target pass on the second run.
					switch((string)goalData["action"])
					{
						case "run":
							Configuration.distanceMultipleRuns(Configuration.distanceMultipleRuns() + (int)distancePassed);
							if(Configuration.distanceMultipleRuns() >= (int)goalData["target"])
							{
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
								LevelUtils.passedLevel();
								Configuration.distanceMultipleRuns(0);
							}
							break;
						case "collect":
							switch((string)goalData["type"])
							{
								case "cherries":
									Configuration.cherriesMultipleRuns(Configuration.cherriesMultipleRuns() + cherries);
									if(Configuration.cherriesMultipleRuns() >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
										Configuration.cherriesMultipleRuns(0);
									}
									break;
								case "green_cherries":
									Configuration.greenCherriesMultipleRuns(Configuration.greenCherriesMultipleRuns() + greenCherries);
									if(Configuration.greenCherriesMultipleRuns() >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
										Configuration.greenCherriesMultipleRuns(0);
									}
									break;
								case "magnets":
									Configuration.magnetsMultipleRuns(Configuration.magnetsMultipleRuns() + magnets);
									if(Configuration.magnetsMultipleRuns() >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
										Configuration.magnetsMultipleRuns(0);
									}
									break;
							}
							break;
						case "use":
							switch((string)goalData["type"])
							{
								case "flashes":
									Configuration.flashesMultipleRuns(Configuration.flashesMultipleRuns() + usedFlashes);
									if(Configuration.flashesMultipleRuns() >= (int)goalData["target"])
									{
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
										LevelUtils.passedLevel();
										Configuration.flashesMultipleRuns(0);
									}
									break;
							}
							break;
						case "score":
							Configuration.scoreMultipleRuns(Configuration.scoreMultipleRuns() + score);
							if(Configuration.scoreMultipleRuns() >= (int)goalData["target"])
							{
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i] ,true);
								LevelUtils.passedLevel();
								Configuration.scoreMultipleRuns(0);
							}
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Continues after death. It stops the effects, empties the queue and takes from the pool the
	/// module named by the current module's restartModule. It places that module at (10,0,0), makes
	/// it lead back into the module the character died in, and starts the character 10 nodes into
	/// it with a speed ramp and a countdown.
	/// </summary>
	private void resetLevel()
	{
		characterScript.gotMagnet = false;
		characterScript.gotLightning = false;
		gameHud.enableMagnet(false);
		gameHud.enableLightning(false);
		gameHud.CancelInvoke();
		gameHud.resetTurbo(true);
		MagnetController.stopMagnet();
		LightningController.stopLightning();
		MistController.stopMist();
		ShieldController.stopShield();
		
		pathNodes = new List<PathNode>();
		currentWaypointIndex = 0;
		currentPath = 1;
		// Movement restarts slowly at 0.5 and eases up to the base speed over one second.
		modifiedSpeed = 0.5f;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", modifiedSpeed,"to", speed,"time", 1,"easetype", "easeInQuad","onupdate", "onLightningSpeedUpdate","onupdatetarget", gameObject));
		
		// Both names are read before currentModule is returned to the pool below. The "(Clone)"
		// suffix Unity adds to instantiated objects is removed.
		string restartModuleName = currentModule.name.Replace("(Clone)" ,string.Empty);
		string restartModule = currentModule.restartModule;
		
		StopAllCoroutines();
		if( currentModule != null )
		{
			currentModule.OnDestroy();
			ModulePool.doReturnToPool(currentModule);
		}
		if( nextModule != null )
		{
			nextModule.OnDestroy();
			ModulePool.doReturnToPool(nextModule);
		}
		
		// The restart module is looked up by name and is assumed to be in the pool.
		Module m = ModulePool.getFromPool(ModulePool.indexInPool(restartModule));
		m.transform.position = new Vector3(10,0,0);
		m.transform.rotation = Quaternion.identity;
		m.gameObject.SetActive(true);
		currentModule = m;
		currentModule.reset();
		// Overwriting the first candidate in both lists sends the run back into the module where
		// the death happened.
		currentModule.possibleNextModules[0] = restartModuleName;
		currentModule.possibleEasyNextModules[0] = restartModuleName;
		currentModule.init(this, distancePassed, false, false, lastPowerUpDistance, lastPowerDownDistance, lastLetterTileDistance);
		currentModule.setCreateNextModuleCallback("createNextModule", gameObject);
		currentWaypointIndex += currentModule.getPathNodes().Length;
		addMoreNodes(currentModule.getPathNodes());
		
		iTween.Stop(character);
		
		// Dropping the first 10 nodes, and the same amount from the counter, puts the character
		// partway into the restart module.
		currentWaypointIndex -= 10;
		
		// remove old nodes
		pathNodes.RemoveRange(0,10);
		
		characterTransform.position = pathNodes[0].getNode()[currentPath].position;
		characterTransform.rotation = Quaternion.Euler(0,90,0);
		cameraScript.alignCamera();
		cameraScript.gameObject.camera.fieldOfView = 60;
		cameraScript.distance = 1;
		cameraScript.setFollowing(true);
		characterScript.restoreEyes();
		characterScript.startRotating();
		multiplier = LevelUtils.multiplier();
		paused = false;
		characterScript.dead = false;
		gameHud.startCountDown();
	}
	
	/// <summary>
	/// Sets the start speed (a slower tutorial speed until the tutorial is passed), creates the
	/// empty node queue and caches the character components. Start runs it before
	/// createStartingModule.
	/// </summary>
	private void init()
	{
		if(Configuration.tutorialPassed())
		{
			speed = Configuration.MIN_START_SPEED;
			modifiedSpeed = speed;
		}
		else
		{
			speed = Configuration.MIN_START_SPEED_TUTORIAL;
			modifiedSpeed = speed;
		}
		pathNodes = new List<PathNode>();
		updateCharacter();
	}

	/// <summary>
	/// Caches the character's Character component and transform and points the camera at it. These
	/// caches must be set before any movement or pickup handling, and tryAgain refreshes them.
	/// </summary>
	public void updateCharacter()
	{
		cameraScript.setTarget(character);
		characterScript = character.GetComponent<Character>();
		characterTransform = character.transform;
	}
	
    /// <summary>
    /// Only initialises the starting module and registers the callback. Its nodes are queued later
    /// by startMoving.
    /// </summary>
    private void createStartingModule()
    {
	
		currentModule = startingModule.GetComponent<Module>();
		currentModule.reset();
		currentModule.init(this, distancePassed, false, false, lastPowerUpDistance, lastPowerDownDistance, lastLetterTileDistance);
		currentModule.setCreateNextModuleCallback("createNextModule", gameObject);
	
	}	
	
	/// <summary>
	/// A swipe moves one lane left. Without a swipe, it moves as far left as the lanes allow. A
	/// lane counts only if its node SKIP ahead is not a dummy.
	/// </summary>
	private void goLeft(bool swipe)
	{
		int currentPathTemp = currentPath;
		if(!swipe)
		{
			// Example: from lane 2 with lanes 1 and 0 real, the loop stops at lane 0. If lane 1 is
			// a dummy, the character stays in lane 2.
			while(currentPath > 0 && !pathNodes[SKIP].getNode()[currentPath - 1].isDummy)
				currentPath --;
		}
		else
		{
			if(currentPath - 1 >= 0 && !pathNodes[SKIP].getNode()[currentPath - 1].isDummy)
			{
				currentPath --;
			}
		}
		// The nodes are dropped only if the lane actually changed, so a blocked move costs no
		// waypoints.
		if(currentPathTemp != currentPath)
		{
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0,SKIP);
			SoundManager.playMovementLeftRight();
		}
		
	}
	
	/// <summary>
	/// Returns to the centre lane when its node SKIP ahead is real, with the same node drop as the
	/// side moves.
	/// </summary>
	private void goCenter()
	{
		int currentPathTemp = currentPath;
		if(!pathNodes[SKIP].getNode()[1].isDummy)
			currentPath = 1;
		if(currentPathTemp != currentPath)
		{
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0,SKIP);
			SoundManager.playMovementLeftRight();
		}
	}
	
	private void goRight(bool swipe)
	{
		int currentPathTemp = currentPath;
		if(!swipe)
		{
			while(currentPath < 2 && !pathNodes[SKIP].getNode()[currentPath + 1].isDummy)
				currentPath ++;
		}
		else
		{
			if(currentPath + 1 <= 2 && !pathNodes[SKIP].getNode()[currentPath + 1].isDummy)
			{
				currentPath ++;
			}
		}
		if(currentPathTemp != currentPath)
		{
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0,SKIP);
			SoundManager.playMovementLeftRight();
		}
	}

	/// <summary>
	/// True once the current module's waypoints are used up. Update then hands over to the next
	/// module.
	/// </summary>
	private bool atEndOfPath { get { return currentWaypointIndex <= 0;} }
	private float DistanceToNextWaypoint()
	{	
		return Vector3.Distance(characterTransform.position, pathNodes[0].getNode()[currentPath].position);
	}
	
	/// <summary>
	/// Handles swipe events from SwipeDetect only while running, alive and outside the editor.
	/// While drunk, left and right are swapped. An up swipe jumps and a down swipe does nothing.
	/// </summary>
	private void swipeDetected(SwipeDetect.SwipeDirection dir)
	{
		if(!paused && !characterScript.dead && !Application.isEditor)
		{
			switch(dir)
			{
				case SwipeDetect.SwipeDirection.Left:
					if(DrunkController.instance.hasDrunk)
						goRight(true);
					else
						goLeft(true);
					break;
				case SwipeDetect.SwipeDirection.Right:
					if(DrunkController.instance.hasDrunk)
						goLeft(true);
					else
						goRight(true);
					break;
				case SwipeDetect.SwipeDirection.Up:
					characterScript.jump();
					break;
				case SwipeDetect.SwipeDirection.Down:
					break;
			}				
		}
	}
	
	/// <summary>
	/// Starts play after the intro. It subscribes to swipes, queues the starting module's nodes,
	/// puts the character on the first node of its lane and starts its rotation.
	/// </summary>
	private void startMoving()
	{
		// OnDestroy removes this handler from the static event.
		SwipeDetect.swipeEvent += swipeDetected;
		paused = false;
		cameraScript.setFollowing(true);	
		currentWaypointIndex += currentModule.getPathNodes().Length;
		addMoreNodes(currentModule.getPathNodes());
		characterTransform.position = pathNodes[0].getNode()[currentPath].position;
		characterScript.startRotating();
		multiplier = LevelUtils.multiplier(); 	
	}
		
	/// <summary>
	/// Swaps in the queued next module once the current one's waypoints are used up, and returns
	/// the old module to the pool through a coroutine. Its nodes are already in the queue, so only
	/// the counter grows.
	/// </summary>
	private void prepareForNextModule()
	{
		Module oldModule = currentModule;
		currentModule = nextModule;
		currentModule.setCreateNextModuleCallback("createNextModule", gameObject);
		// If the current lane starts on a dummy node in the new module, lanes are tried in the
		// order 1, 2, 0, wrapping around, until a real one is found.
		while(pathNodes[0].getNode()[currentPath].isDummy)
		{
			currentPath ++;
			if(currentPath > 2)
				currentPath = 0;
		}
		
		// Adds the new module's node count to the counter, which may already be negative from the
		// frame that reached the end.
		currentWaypointIndex += currentModule.getPathNodes().Length;
		
		oldModule.OnDestroy();
		StartCoroutine(ModulePool.returnToPool(oldModule));
	}

	/// <summary>
	/// Moves the character each frame while running. The character moves modifiedSpeed times
	/// deltaTime along its lane, passing and dropping whole waypoints first. It then adds the run's
	/// distance, turns toward a node 10 ahead, and while lightning or a shield is active moves off
	/// lanes that turn dummy 20 nodes ahead.
	/// </summary>
	private void Update()
	{
		if(!paused && !characterScript.dead)
		{
				if(!atEndOfPath)
				{
					// Example: speed 2 and deltaTime 0.5 give 1 unit. With the next waypoint 0.4
					// away, the character snaps to it and moves 0.6 toward the following one.
					float distanceToTravel = modifiedSpeed * Time.deltaTime;
					float distanceToNextWaypoint = DistanceToNextWaypoint();
					Vector3 oldPosition = characterTransform.position;
					// Each passed node is removed, so index 0 always stays the next target.
					while(distanceToNextWaypoint < distanceToTravel && !atEndOfPath)
					{
						distanceToTravel -= distanceToNextWaypoint;
						
						characterTransform.position = pathNodes[0].getNode()[currentPath].position;
						currentWaypointIndex --;
						pathNodes.RemoveAt(0);
						distanceToNextWaypoint = DistanceToNextWaypoint();
						
					}
					if(atEndOfPath)
					{
						
					}
					else
						characterTransform.position += Vector3.Normalize(pathNodes[0].getNode()[currentPath].position - characterTransform.position) * distanceToTravel;
					
					// Distance and the no-cherry streak only count after the tutorial is passed,
					// and are measured as the actual distance moved this frame.
					if(Configuration.tutorialPassed())
					{
						distancePassed += Vector3.Distance(oldPosition, characterTransform.position);
						distanceNoCherries += Vector3.Distance(oldPosition, characterTransform.position);
						
						 gameHud.updateDistance(distancePassed);
					}
				
					// Reading index 10 needs at least 11 queued nodes. The y component is cleared
					// so the character only turns around the vertical axis.
					Vector3 lookVector = pathNodes[10].getNode()[currentPath].position - characterTransform.position;
					lookVector.y = 0;
					characterTransform.rotation = Quaternion.Slerp(characterTransform.rotation, Quaternion.LookRotation(lookVector), Time.deltaTime * 7);
					
					// Looking 20 nodes ahead, the character moves to the first real lane, trying
					// them in the order 1, 2, 0. If the lane changes, those 20 nodes are skipped
					// so it cuts across.
					if(characterScript.gotLightning || ShieldController.instance.hasShield)
					{
						int oldPath = currentPath;
						
						while(pathNodes[20].getNode()[currentPath].isDummy)
						{
							currentPath ++;
							if(currentPath > 2)
								currentPath = 0;
						}
						if(oldPath != currentPath)
						{
							currentWaypointIndex -= 20;
							pathNodes.RemoveRange(0,20);
						}
					}
				}
				else
				{
					prepareForNextModule();
				}
		}
	}

	/// <summary>
	/// Appends a module's nodes to the end of the queue in order.
	/// </summary>
	private void addMoreNodes(PathNode[] pn)
	{
		for( int i =0; i < pn.Length; i++)
		{
			pathNodes.Add(pn[i]);
		}
	}
	
	/// <summary>
	/// Called on a cherry pickup. It ends the no-cherry streak and adds to the counters. For red
	/// and yellow cherries it updates the quick-pickup streak and the combo chain.
	/// </summary>
	public void gotCherry(int amount, CherryType type)
	{
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		distanceNoCherries = 0;
		cherries += amount;
		gameHud.updateCherries(cherries);
		switch(type)
		{
			case CherryType.RED:
				redCherries += amount;
				characterScript.playCherryAnim();
				// A pickup within 0.3 s of the previous one extends the streak, and a slower one
				// resets it to 0.
				if(Time.time - lastCherryTime < 0.3)
				{
					cherriesInARow++;
					// Every 10th quick pickup in a row counts as a combo. For example, after one
					// slow pickup, ten more each under 0.3 s apart raise the streak to 10 and the
					// combo count by one.
					if(cherriesInARow % 10 == 0)
					{
						SoundManager.playBugHappy(Configuration.currentCharacterId());
						combosInARow++;
						lastComboTime = Time.time;
						comboScript.SpawnComboAtRandomPosition(combosInARow);
						if(combosInARow > maxCombos)
							maxCombos = combosInARow;
					}
				}
				else
					cherriesInARow = 0;
				
				lastCherryTime = Time.time;
				CherrySoundManager.playCherry(cherriesInARow);
				
				// The combo chain is cleared when more than 10 s have passed since the last combo,
				// checked on each red or yellow pickup.
				if(Time.time - lastComboTime > 10)
				{
					combosInARow = 0;
					comboScript.SpawnComboAtRandomPosition(combosInARow);
				}
				break;
			case CherryType.YELLOW:
				redCherries += amount;
				characterScript.playCherryAnim();
				if(Time.time - lastCherryTime < 0.3)
				{
					cherriesInARow++;
					if(cherriesInARow % 10 == 0)
					{
						SoundManager.playBugHappy(Configuration.currentCharacterId());
						combosInARow++;
						lastComboTime = Time.time;
						comboScript.SpawnComboAtRandomPosition(combosInARow);
						if(combosInARow > maxCombos)
							maxCombos = combosInARow;
					}
				}
				else
					cherriesInARow = 0;
				
				lastCherryTime = Time.time;
				CherrySoundManager.playCherry(cherriesInARow);
				
				if(Time.time - lastComboTime > 10)
				{
					combosInARow = 0;
					comboScript.SpawnComboAtRandomPosition(combosInARow);
				}
				break;
			// Green cherries add the amount to the red count as well, but the green count rises by
			// one whatever the amount.
			case CherryType.GREEN:
				greenCherries ++;
				redCherries += amount;
				SoundManager.playGreenCherry();
				SoundManager.playBugHappy(Configuration.currentCharacterId());
				break;
			
		}
		
	}
	/// <summary>
	/// Adds the melons both to this run and to the saved total at once.
	/// </summary>
	public void gotMelon(int amount)
	{
		melons += amount;
		SoundManager.playMelon();
		SoundManager.playBugHappy(Configuration.currentCharacterId());
		Configuration.melons(Configuration.melons() + amount);
	}
	/// <summary>
	/// These three record the distance of the last pickup of each kind, which later modules receive
	/// in init.
	/// </summary>
	public void gotPowerUp()
	{
		lastPowerUpDistance = distancePassed;
	}
	public void gotPowerDown()
	{
		lastPowerDownDistance = distancePassed;
	}
	public void gotLetterTile()
	{
		lastLetterTileDistance = distancePassed;
	}
	/// <summary>
	/// The magnet count rises on every pickup. The effect starts only when neither a magnet nor
	/// lightning is active, and MagnetController calls back into magnetAlmostComplete and
	/// magnetComplete.
	/// </summary>
	public void gotMagnet()
	{
		magnets ++;
		if(!characterScript.gotMagnet && !characterScript.gotLightning)
		{
			SoundManager.playMagnet();
			SoundManager.playBugHappy(Configuration.currentCharacterId());
			characterScript.gotMagnet = true;
			gameHud.enableMagnet(true);
			MagnetController.gotMagnet("magnetComplete","magnetAlmostComplete",gameObject);
		}
	}
	public void magnetComplete()
	{
		characterScript.gotMagnet = false;
		gameHud.enableMagnet(false);
	}
	public void magnetAlmostComplete()
	{
		gameHud.magnetStartBlink();
	}
	
	/// <summary>
	/// Starts lightning only when neither a magnet nor lightning is active and the character is
	/// alive. It cancels drunk and shield, uses up one saved lightning and tweens speed, field of
	/// view and camera distance over 0.5 s.
	/// </summary>
	public void gotLightning()
	{
		if(!characterScript.gotMagnet && !characterScript.gotLightning && !characterScript.dead)
		{
			DrunkController.stopDrunk();
			ShieldController.stopShield();
			characterScript.setupShield(false);
			modifiedSpeed = speed;
			Configuration.lightnings(Configuration.lightnings() - 1);
			usedFlashes ++;
			// modifiedSpeed runs from base speed to speed plus LightningController.SPEED_CHANGE,
			// and Update reads that value.
			iTween.ValueTo(gameObject, iTween.Hash("from", speed,"to", speed + LightningController.SPEED_CHANGE,"time", 0.5f,"easetype", "linear","onupdate", "onLightningSpeedUpdate","onupdatetarget", gameObject));
			iTween.ValueTo(gameObject, iTween.Hash("from", cameraScript.gameObject.camera.fieldOfView,"to", 90,"time", 0.5f,"easetype", "linear","onupdate", "onLightningFovUpdate","onupdatetarget", gameObject));
			iTween.ValueTo(gameObject, iTween.Hash("from", cameraScript.distance,"to", 0.6f,"time", 0.5f,"easetype", "linear","onupdate", "onLightningDistanceUpdate","onupdatetarget", gameObject));
			characterScript.playLightningBeginAnim();
			characterScript.setupEngine(true);
			characterScript.gotLightning = true;
			gameHud.enableLightning(true);
			LightningController.gotLightning("lightningComplete","lightningAlmostComplete",gameObject);
		}
	}
	
	/// <summary>
	/// The final callback. It clears the flag and refills the turbo meter. The speed and camera
	/// tweens back were started by lightningAlmostComplete.
	/// </summary>
	public void lightningComplete()
	{
		characterScript.gotLightning = false;
		gameHud.enableLightning(false);
		gameHud.fillTurbo();
	}
	
	/// <summary>
	/// Starts the wind-down: speed back to base, field of view down by CAMERA_FOV_CHANGE and camera
	/// distance back to 1, each over one second.
	/// </summary>
	public void lightningAlmostComplete()
	{
		characterScript.playLightningEndAnim();
		characterScript.setupEngine(false);
		iTween.ValueTo(gameObject, iTween.Hash("from", modifiedSpeed,"to", speed,"time", 1,"easetype", "linear","onupdate", "onLightningSpeedUpdate","onupdatetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", cameraScript.gameObject.camera.fieldOfView,"to", cameraScript.gameObject.camera.fieldOfView - LightningController.CAMERA_FOV_CHANGE,"time", 1,"easetype", "linear","onupdate", "onLightningFovUpdate","onupdatetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", cameraScript.distance,"to", 1f,"time", 1,"easetype", "linear","onupdate", "onLightningDistanceUpdate","onupdatetarget", gameObject));
		gameHud.lightningStartBlink();
	}
	
	
	/// <summary>
	/// Shared tween setter for lightning, drunk and restart, so the last tween started sets the
	/// movement speed.
	/// </summary>
	private void onLightningSpeedUpdate(float val)
	{
		modifiedSpeed = val;
	}
	private void onLightningFovUpdate(float val)
	{
		cameraScript.gameObject.camera.fieldOfView = val;
	}
	
	private void onLightningDistanceUpdate(float val)
	{
		cameraScript.distance = val;
	}
	
	
	public void gotMist()
	{
		SoundManager.playMist();
		MistController.gotMist("mistComplete", gameObject);	
	}
	
	public void mistComplete()
	{
	}

	/// <summary>
	/// Slows the run to DRUNK_SPEED over 0.5 s unless lightning or drunk is already active. Swipes
	/// are reversed in swipeDetected until DrunkController calls drunkenComplete.
	/// </summary>
	public void gotDrunken()
	{
		if(!characterScript.gotLightning && !DrunkController.instance.hasDrunk)
		{
			SoundManager.playDrunk();
			iTween.ValueTo(gameObject, iTween.Hash("from", speed,"to", DrunkController.DRUNK_SPEED,"time", 0.5f,"easetype", "linear","onupdate", "onLightningSpeedUpdate","onupdatetarget", gameObject));
			DrunkController.gotDrunk("drunkenComplete",gameObject);	
		}
	}
	
	/// <summary>
	/// Eases from whatever speed is current back to the base speed.
	/// </summary>
	public void drunkenComplete()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", modifiedSpeed,"to", speed,"time", 0.5f,"easetype", "linear","onupdate", "onLightningSpeedUpdate","onupdatetarget", gameObject));
	}
	
	/// <summary>
	/// Raises the shield unless lightning or a shield is already active. While it is up, Update
	/// steers around dummy lanes as it does for lightning.
	/// </summary>
	public void gotShield()
	{
		if(!characterScript.gotLightning && !ShieldController.instance.hasShield)
		{
			SoundManager.playShield();
			characterScript.setupShield(true);
			ShieldController.gotShield(characterScript.shield.renderer, "shieldComplete", "shieldAlmostComplete", gameObject);
		}
	}
	
	public void shieldAlmostComplete()
	{
		print("shieldAlmostComplete");
	}
	public void shieldComplete()
	{
		characterScript.setupShield(false);
	}
	
	/// <summary>
	/// Mutes all audio while the app is in the background and restores it from the sound setting on
	/// return. This is skipped while a video ad is playing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		print("Playing ad: " + Configuration.isPlayingVideoAd);
		if(!Configuration.isPlayingVideoAd)
		{
			if (pauseStatus)
			{
				AudioListener.volume = 0;
			}
			else
			{
				AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
			}
		}
	}
	
	/// <summary>
	/// Removes the handler from the static swipe event, which would otherwise keep calling this
	/// destroyed controller.
	/// </summary>
	public void OnDestroy()
	{
		SwipeDetect.swipeEvent -= swipeDetected;
	}
}
