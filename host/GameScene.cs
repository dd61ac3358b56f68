// GameScene as its scene file would build it: the objects the scripts find by name, one of each
// scene singleton, the inspector wiring, and the blank placeholder prefabs (popups, pickups,
// obstacles, track modules under Resources "Modules") the scripts instantiate or load.
// Missing art is a blank placeholder; the data files come from src/Assets/Data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		/// <summary>
		/// The HUD layer index, read once in register() before assets() runs, so every popup, goal
		/// row and friend row built during assets() and every hudObject from build() lands on that
		/// layer; Blank's children copy their parent's layer, so whole popup trees end up on it.
		/// </summary>
		static int hud;
		/// <summary>
		/// Built in assets() before modules() is called, because module() puts it as the single
		/// entry of every piece's obstaclesPrefabs.
		/// </summary>
		static GameObject obstaclePrefab;
		/// <summary>
		/// Keys are PopupManager field names: build() looks each one up with GetField and assigns
		/// the prefab, so a key must match a public field exactly; popup&lt;T&gt;() stores with the
		/// indexer, so a repeated field name keeps the last prefab.
		/// </summary>
		static readonly Dictionary<string, GameObject> popups = new Dictionary<string, GameObject>();
		/// <summary>
		/// Made inactive by modules() during register(); build() instantiates it, so build must not
		/// run before register.
		/// </summary>
		static GameObject startModulePrefab;
		/// <summary>
		/// Set only in build(); until then titleReady() sees a null object and returns false.
		/// </summary>
		static TitleMain title;

		/// <summary>
		/// Reads an embedded resource of this assembly by its manifest name; the using block
		/// disposes the stream once the whole text has been read.
		/// </summary>
		public static string data(string file)
		{
			using (Stream s = typeof(GameScene).Assembly.GetManifestResourceStream(file))
				return new StreamReader(s).ReadToEnd();
		}
		/// <summary>
		/// The asset takes the file name without its extension, e.g. "balance.xml" becomes a
		/// TextAsset named "balance".
		/// </summary>
		static TextAsset text(string file) { return new TextAsset(data(file)) { name = System.IO.Path.GetFileNameWithoutExtension(file) }; }

		public static void register()
		{
			// Must come before assets(), whose popups and rows read hud for their layer.
			hud = LayerMask.NameToLayer("HUD");
			// The flag stays set only while assets() runs; the finally block clears it even if
			// building a prefab throws.
			Engine.assetMode = true;
			try { assets(); }
			finally { Engine.assetMode = false; }
			// build is handed over as a callback, so the scene objects are made later and can use
			// the prefabs and resources already registered.
			Engine.registerScene(Scenes.GAME, build);
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is true when the title exists and either its
		/// title screen is active, or a LevelController exists and is not paused, or a popup is
		/// showing.
		/// </summary>
		public static bool titleReady() { return title && (title.titleScreen.activeInHierarchy || LevelController.instance && !LevelController.instance.paused || PopupManager.isPopupActive()); }

		/// <summary>
		/// The new object has no parent and the default layer; callers that need the HUD layer use
		/// hudObject instead.
		/// </summary>
		static T add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
		/// <summary>
		/// With no parent, position here is also its local position.
		/// </summary>
		static GameObject hudObject(string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.layer = hud;
			go.transform.position = position;
			return go;
		}
		/// <summary>
		/// Reuses an Animation already on the object. Each name becomes an empty clip stored under
		/// that same name, so a["jump"] finds it; "run" and "idle" last 1 second, every other clip
		/// 0.5.
		/// </summary>
		static Animation animations(GameObject go, params string[] clips)
		{
			Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = c == "run" || c == "idle" ? 1f : 0.5f }, c);
			return a;
		}

		// ---- the scene ----------------------------------------------------------------------
		static void build()
		{
			// cameras
			Camera main = add<Camera>("Main Camera");
			// The MainCamera tag is what Camera.main looks up.
			main.tag = "MainCamera";
			main.nearClipPlane = 0.05f;
			main.transform.position = new Vector3(1.5f, 0.5f, 0.6f);
			main.transform.LookAt(new Vector3(0, 0.2f, 0));
			CameraFlollow follow = main.gameObject.AddComponent<CameraFlollow>();
			Camera hudCam = add<Camera>("HudCam");
			hudCam.orthographic = true;
			// A higher depth renders later, so the orthographic HUD draws over the 3D view, and
			// the box camera at 11 draws over both.
			hudCam.depth = 10;
			hudCam.transform.position = new Vector3(0, 0, -20);
			hudCam.gameObject.AddComponent<HudCam>();
			Camera boxCam = add<Camera>("BoxCamera");
			boxCam.orthographic = true;
			boxCam.depth = 11;
			boxCam.transform.position = new Vector3(0, 0, -20);

			// the intro flight of the camera, ending behind the bug
			iTweenPath intro = add<iTweenPath>("IntroToGameCameraPath");
			// The nodes start at the main camera's current position, so the flight begins where
			// the camera already stands.
			intro.pathName = "IntroToGameCameraPath";
			intro.nodes = new List<Vector3> { main.transform.position, new Vector3(0.2f, 0.9f, 1.2f), new Vector3(-1.2f, 0.6f, 0) };

			// the bug
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			// The start module is instantiated with the same 90° turn about y, so its local z (the
			// track direction) lines up with the player's forward, world +x.
			player.transform.rotation = Quaternion.Euler(0, 90, 0);
			BoxCollider body = player.AddComponent<BoxCollider>();
			body.isTrigger = true;
			body.size = new Vector3(0.2f, 0.25f, 0.2f);
			// Centre y 0.12 is about half the 0.25 height, so the box sits on the ground instead
			// of straddling it.
			body.center = new Vector3(0, 0.12f, 0);
			// Unity sends trigger events only when one of the colliders has a Rigidbody; a
			// kinematic one keeps physics from moving the bug.
			player.AddComponent<Rigidbody>().isKinematic = true;
			Character character = player.AddComponent<Character>();
			character.model = new GameObject("model");
			character.model.transform.parent = player.transform;
			character.bugAnimation = animations(character.model, "start", "run", "jump", "cherry", "turboBegin", "turboEnd", "die", "fall", "idle");
			character.shield = new GameObject("shield");
			character.shield.transform.parent = player.transform;
			character.shield.AddComponent<MeshRenderer>();
			// Runs after model, bugAnimation and shield are set; fill leaves non-null single
			// fields alone and creates only the still-empty ones.
			Blank.fill(character);

			// the first track piece, as placed in the scene
			GameObject startModule = (GameObject)UnityEngine.Object.Instantiate(startModulePrefab, Vector3.zero, Quaternion.Euler(0, 90, 0));
			// Instantiate appends "(Clone)" to the name, so the prefab's name is put back.
			startModule.name = startModulePrefab.name;
			// module() leaves every piece inactive, so the scene's copy has to be switched on; the
			// prefab itself stays inactive.
			startModule.SetActive(true);

			// the HUD, shown when the run starts
			GameObject hudGo = hudObject("GameHUD", Vector3.zero);
			GameHud gameHud = hudGo.AddComponent<GameHud>();
			gameHud.boltOverlay = Blank.child(hudGo, "boltOverlay", new Vector3(1.2f, -4f, 0), false);
			gameHud.boltOverlay.AddComponent<MeshRenderer>();
			gameHud.boldEffect = Blank.child(hudGo, "boldEffect", new Vector3(1.2f, -4f, 0.01f), false);
			gameHud.boldEffect.AddComponent<ParticleEmitter>();
			// The next lines reach into countDownScr, newHighscoreScript, friendScore and
			// dailyChallengeCompletedBonus, so they depend on this fill having made those fields.
			Blank.fill(gameHud);
			gameHud.countDownScr.gameObject.SetActive(false);
			gameHud.newHighscoreScript.gameObject.SetActive(false);
			gameHud.friendScore.avatar.AddComponent<MeshRenderer>();
			gameHud.friendScore.gameObject.SetActive(false);
			Blank.fill(Blank.child(hudGo, "LetterTiles", new Vector3(0, 3.5f, 0.2f), false).AddComponent<LetterTiles>());
			gameHud.dailyChallengeCompletedBonus.cherry.SetActive(false);
			gameHud.dailyChallengeCompletedBonus.bonus.gameObject.SetActive(false);
			// Painted before the HUD is hidden: the final paint in build() goes through
			// FindObjectsOfType, which skips inactive objects.
			Blank.paint(new[] { hudGo });
			hudGo.SetActive(false);

			GameObject comboGo = hudObject("Combo", new Vector3(0, 0, 0.5f));
			ComboAnimation combo = comboGo.AddComponent<ComboAnimation>();
			combo.comboTextObject = Blank.child(comboGo, "comboText", new Vector3(0, 0, 0), false);
			combo.comboTextObject.AddComponent<CCText>();
			combo.comboSystem = Blank.child(comboGo, "comboSystem", Vector3.zero, false).AddComponent<ParticleSystem>();

			// singletons
			add<ModulePool>("ModulePool");
			add<Prefabs>("Prefabs");
			add<CherryPool>("CherryPool");
			PopupManager popupManager = add<PopupManager>("PopupManager");
			popupManager.hudCam = hudCam;
			// Copies every popup prefab from assets() into the PopupManager field named by its
			// key.
			foreach (var p in popups) typeof(PopupManager).GetField(p.Key).SetValue(popupManager, p.Value);
			GameObject input = new GameObject("Input");
			input.AddComponent<CursorUtils>();
			input.AddComponent<InteractionUtils>();
			input.AddComponent<SwipeDetect>().hudCam = hudCam;
			// The AudioSource is added to the SoundManager object before the manager is filled.
			Blank.fill(add<SoundManager>("SoundManager").gameObject.AddComponent<AudioSource>().GetComponent<SoundManager>());
			AudioSource music = add<AudioSource>("BackgroundMusic");
			music.clip = AudioClip.create("music", 60f);
			music.gameObject.AddComponent<BackgroundMusic>();
			Localizer localizer = add<Localizer>("Localizer");
			localizer.enXml = text("en.xml");
			// only the English file ships: it holds every language's place, as the default branch reads it
			foreach (var f in typeof(Localizer).GetFields().Where(f => f.FieldType == typeof(TextAsset))) f.SetValue(localizer, localizer.enXml);
			localizer.gameObject.AddComponent<LocalNotificationsOperations>();
			Blank.fill(add<FontLocalizer>("FontLocalizer"));
			add<ShieldController>("ShieldController");
			// The LightningController's object gets its AudioSource first, then the controller is
			// filled.
			Blank.fill(add<AudioSource>("LightningController").gameObject.AddComponent<LightningController>());
			add<MagnetController>("MagnetController");
			add<MistController>("MistController");
			// The drunk effect and the LevelController share the one CameraFlollow on the main
			// camera.
			add<DrunkController>("DrunkController").cameraScript = follow;
			GameObject sky = new GameObject("Sky");
			sky.AddComponent<MeshRenderer>();
			SkyCamera skyCamera = sky.AddComponent<SkyCamera>();
			skyCamera.mainCamTransform = main.transform;
			// The sky renderer and the zone controller hold the same MeshRenderer added two lines
			// up.
			skyCamera.skyRend = sky.renderer;
			ZoneController zones = add<ZoneController>("ZoneController");
			zones.skyRenderer = sky.renderer;
			zones.caveFogColor = new Color32(40, 30, 24, 255);
			zones.caveSkyColor = new Color32(60, 48, 40, 128);
			// the scene's fog, as the mist returns it to
			RenderSettings.fog = true;
			RenderSettings.fogStartDistance = 8;
			RenderSettings.fogEndDistance = 10;
			add<AudioSource>("CherrySoundManager").gameObject.AddComponent<CherrySoundManager>().cherrySound = AudioClip.create("cherry", 0.2f);
			add<BonusSystem>("BonusSystem");
			add<DailyChallengeSystem>("DailyChallengeSystem");
			add<ServerTime>("ServerTime");
			GPULoader gpu = add<GPULoader>("GPULoader");
			// The GPU camera is a child of the loader and disabled, so it does not render every
			// frame.
			gpu.gpuCam = Blank.child(gpu.gameObject, "gpuCam", Vector3.zero, false).AddComponent<Camera>();
			gpu.gpuCam.enabled = false;
			BalanceLoaderOperations balanceLoader = add<BalanceLoaderOperations>("BalanceLoaderOperations");
			balanceLoader.xmlData = text("balance.xml");
			GoalsOperations goalsLoader = add<GoalsOperations>("GoalsOperations");
			goalsLoader.xmlData = text("goals.xml");
			// Each XML asset is named after its file: "balance", "goals", "adMediation".
			add<AdMediationLoader>("AdMediationLoader").xmlData = text("adMediation.xml");
			add<AdsManager>("AdsManager");
			add<AchievementsAndScoresOperations>("AchievementsAndScoresOperations");
			add<FacebookOperations>("FacebookOperations");
			add<PurchaseOperations>("PurchaseOperations").hudCam = hudCam;
			add<TransactionOperations>("TransactionOperations").hudCam = hudCam;
			add<FlurryOperations>("FlurryOperations");
			add<CollectData>("CollectData");
			add<InternetConnectivity>("InternetConnectivity");
			add<JuliusDeeplinkReceiver>("JuliusDeeplinkReceiver");
			add<PushNotificationOperations>("PushNotificationOperations");
			add<SharingOperations>("SharingOperations");
			add<EtceteraOperations>("EtceteraOperations");
			add<ChartBoostOperations>("ChartBoostOperations");
			add<NativeXOperations>("NativeXOperations");
			add<TapjoyOperations>("TapjoyOperations");
			add<VungleOperations>("VungleOperations");
			add<PlayHavenOperations>("PlayHavenOperations");

			GameObject level = new GameObject("GameMainScript");
			LevelController levelController = level.AddComponent<LevelController>();
			levelController.cameraScript = follow;
			levelController.startingModule = startModule;
			levelController.character = player;
			levelController.gameHud = gameHud;
			levelController.comboScript = combo;
			// The HUD camera sits at z -20 looking along +z, so the loading screen at -15 (5 units
			// away) is in front of the title at -1 and the HUD at 0.
			levelController.loadingScreen = hudObject("loadingScreen", new Vector3(0, 0, -15));
			levelController.loadingScreen.SetActive(false);
			// The HUD and the level controller refer to each other.
			gameHud.levelController = levelController;


			// the title
			GameObject titleGo = hudObject("TitleMainScript", new Vector3(0, 0, -1));
			title = titleGo.AddComponent<TitleMain>();
			title.titleScreen = Blank.child(titleGo, "titleScreen", Vector3.zero, false);
			string[] buttons = { "playButton", "menuButton", "chooseBugButton", "coinButton", "friendsButton" };
			for (int i = 0; i < buttons.Length; i++)
				typeof(TitleMain).GetField(buttons[i]).SetValue(title, Blank.child(title.titleScreen, buttons[i], new Vector3(i % 2 == 0 ? -1 : 1, 2 - i * 1.2f, 0), true));

			hudObject("TutorialText", new Vector3(0, 2.5f, 0.2f)).AddComponent<CCText>();
			title.localizer = localizer;
			title.balanceLoader = balanceLoader;
			title.goalsLoader = goalsLoader;
			// Runs last, so any renderer added during build() still lacking a material gets a
			// blank one.
			Blank.paint(UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject));
		}

		// ---- prefabs and resources ----------------------------------------------------------
		static void assets()
		{
			foreach (string c in new[] { "red_cherry", "yellow_cherry" })
			{
				GameObject go = pickup(c);
				go.AddComponent<Cherry>().type = c == "red_cherry" ? CherryType.RED : CherryType.YELLOW;
				go.AddComponent<MeshRenderer>();
				// Registered under its own name, the key a later Resources.Load uses.
				Resources.add(c, go);
			}
			var powerUps = new Dictionary<string, PowerUp.PowerUpType>
			{
				{ "GreenCherry", PowerUp.PowerUpType.GREEN_CHERRY }, { "Magnet", PowerUp.PowerUpType.MAGNET }, { "Melon", PowerUp.PowerUpType.MELON },
				{ "Flash", PowerUp.PowerUpType.FLASH }, { "Mist", PowerUp.PowerUpType.MIST }, { "Drunken", PowerUp.PowerUpType.DRUNKEN },
				{ "Shield", PowerUp.PowerUpType.SHIELD }, { "MysteryBox", PowerUp.PowerUpType.MYSTERY_BOX },
			};
			foreach (var p in powerUps)
			{
				GameObject go = pickup(p.Key);
				PowerUp powerUp = go.AddComponent<PowerUp>();
				powerUp.powerUpType = p.Value;
				// The Melon made here is loaded by name in modules(), so this loop has to run
				// before modules().
				trails(go, powerUp);
				Resources.add(p.Key, go);
			}
			GameObject tile = pickup("LetterTile");
			LetterTile letterTile = tile.AddComponent<LetterTile>();
			trails(tile, letterTile);
			Resources.add("LetterTile", tile);

			// Not registered in Resources, so assets() paints it explicitly along with the popups.
			obstaclePrefab = new GameObject("obstacle");
			BoxCollider box = obstaclePrefab.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.3f, 0.3f, 0.15f);
			box.center = new Vector3(0, 0.15f, 0);
			obstaclePrefab.AddComponent<CollisionObject>();

			// Order matters: modules() needs obstaclePrefab and the Melon resource made above.
			modules();
			popupPrefabs();
			Blank.paint(Resources.LoadAll("", typeof(GameObject)).Cast<GameObject>().Concat(popups.Values).Concat(new[] { obstaclePrefab }));
		}

		/// <summary>
		/// A 0.2 cube trigger with no renderer and the default layer; each caller adds its own
		/// script.
		/// </summary>
		static GameObject pickup(string name)
		{
			GameObject go = new GameObject(name);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(0.2f, 0.2f, 0.2f);
			return go;
		}
		// the pickup's particles, and its trail effect of six sparks played when it is picked up
		static void trails(GameObject go, Component pickup)
		{
			// This child is named "trailsGet", the same as the field it fills on the pickup.
			GameObject trail = new GameObject("trailsGet");
			trail.transform.parent = go.transform;
			Blank.fill(trail.AddComponent<TrailSplineEffect>());
			// Both PowerUp and LetterTile are expected to have a public field named trailsGet;
			// GetField finds it by that name.
			pickup.GetType().GetField("trailsGet").SetValue(pickup, trail.AddComponent<ActivateTrailParticles>());
			// particleGet is left empty, and trailsGet is already set, so fill leaves it alone.
			Blank.fill(pickup, "particleGet");
		}

		// track pieces 10 m long with three lanes 0.5 m apart along local z
		static readonly float[] lanes = { -0.5f, 0, 0.5f };
		const float LENGTH = 10f;
		static GameObject module(string name, string[] next, string restart, string transition, bool gap, bool lastOfZone, ZONE_TYPE nextZone, bool middleObstacle = false)
		{
			GameObject root = new GameObject(name);
			Module m = root.AddComponent<Module>();
			// Each list gets its own copy, so editing one does not change the others or the
			// grass/cave arrays shared by every piece.
			m.possibleNextModules = (string[])next.Clone();
			m.possibleEasyNextModules = (string[])next.Clone();
			m.possibleNextModules2 = (string[])next.Clone();
			m.possibleEasyNextModules2 = (string[])next.Clone();
			m.restartModule = restart;
			m.transitionNextModule = transition;
			m.isLastOfZone = lastOfZone;
			m.nextZone = nextZone;
			// These children keep the default layer and sit at the given local position.
			Func<string, Vector3, GameObject> child = (n, p) => { GameObject c = new GameObject(n); c.transform.parent = root.transform; c.transform.localPosition = p; return c; };

			m.pathObj = new GameObject[3];
			m.fruitObj = new GameObject[3];
			for (int l = 0; l < 3; l++)
			{
				GameObject path = child("path" + l, Vector3.zero);
				path.AddComponent<Path>();
				for (int i = 0; i <= 5; i++)
				{
					GameObject point = new GameObject("point" + i);
					point.transform.parent = path.transform;
					// Six points at z 0, 2, 4, 6, 8, 10 (i × 10 / 5) along each lane.
					point.transform.localPosition = new Vector3(lanes[l], 0, i * LENGTH / 5);
					// In a gap piece only lane 0 (x -0.5) has dummy points, at z 4 and 6, around
					// the hole.
					point.AddComponent<PathPoint>().isDummy = gap && l == 0 && (i == 2 || i == 3);
				}
				GameObject fruits = child("fruits" + l, Vector3.zero);
				fruits.AddComponent<FruitPath>();
				for (int i = 0; i < 10; i++)
				{
					GameObject point = new GameObject("fruit" + i);
					point.transform.parent = fruits.transform;
					point.transform.localPosition = new Vector3(lanes[l], 0.1f, 0.5f + i);
					// Ten fruits at z 0.5 to 9.5; in a gap piece the ones at z 3.5 to 6.5 on lane
					// 0 are dummies.
					point.AddComponent<FruitPoint>().isDummy = gap && l == 0 && i >= 3 && i <= 6;
				}
				m.pathObj[l] = path;
				m.fruitObj[l] = fruits;
			}
			m.obstaclePositionsObj = child("obstaclePositions", Vector3.zero);
			// Two obstacles at x ±0.5 at z 7, or three with the middle lane added.
			foreach (float x in middleObstacle ? new[] { 0, -0.5f, 0.5f } : new[] { -0.5f, 0.5f }) { GameObject p = new GameObject("obstacle"); p.transform.parent = m.obstaclePositionsObj.transform; p.transform.localPosition = new Vector3(x, 0, 7); }
			m.obstaclesPrefabs = new[] { obstaclePrefab };
			m.powerUpPositionObj = new[] { child("powerUpPosition", new Vector3(0, 0.1f, 5)) };
			m.powerDownPositionObj = new[] { child("powerDownPosition", new Vector3(0.5f, 0.1f, 8.5f)) };
			// Placed at z 10, the far end of the piece.
			GameObject nextPosition = child("nextModulePosition", new Vector3(0, 0, LENGTH));
			GameObject branch = child("branch", new Vector3(0, 0.1f, 3));
			BoxCollider trigger = branch.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			// Two units wide, covering all three lanes (-0.5 to 0.5) as a thin trigger at z 3.
			trigger.size = new Vector3(2, 0.5f, 0.3f);
			PathTaken taken = branch.AddComponent<PathTaken>();
			taken.nextModulePosition = nextPosition;
			m.pathTaken = new[] { taken };
			// Left as empty arrays, not null; a gap piece replaces bridgeFall below.
			m.collisionObject = new CollisionObject[0];
			m.bridgeFall = new BridgeFall[0];
			if (gap)
			{
				GameObject hole = child("bridgeFall", new Vector3(lanes[0], 0.1f, 5));
				BoxCollider c = hole.AddComponent<BoxCollider>();
				c.isTrigger = true;
				// Centred at z 5 with depth 1.6, the hole trigger spans z 4.2 to 5.8 on lane 0.
				c.size = new Vector3(0.3f, 0.3f, 1.6f);
				BridgeFall fall = hole.AddComponent<BridgeFall>();
				fall.fallType = DeathType.FallLeft;
				m.bridgeFall = new[] { fall };
			}
			// Pieces stay inactive as prefabs; build() activates its instance itself.
			root.SetActive(false);
			return root;
		}
		/// <summary>
		/// Stored under "Modules/" plus the piece's name; next-module lists name pieces this way.
		/// </summary>
		static void pooled(GameObject module) { Resources.add("Modules/" + module.name, module); }

		static void modules()
		{
			string[] grass = { "module_g1_01", "module_g1_02", "module_g1_03" }, cave = { "module_c1_01", "module_c1_02", "module_c1_03" };
			startModulePrefab = module("moduleStart", new[] { "module_g1_01" }, "moduleRestart", "moduleTransition_grass", false, false, ZONE_TYPE.NONE);
			// The start piece is pooled as well as instantiated by build().
			startModulePrefab.GetComponent<Module>().startingModule = true;
			pooled(startModulePrefab);
			pooled(module("moduleRestart", new[] { "module_g1_01" }, "moduleRestart", "moduleTransition_grass", false, false, ZONE_TYPE.NONE));
			for (int i = 0; i < 3; i++)
			{
				// The middle piece of each zone (i == 1) is the gap piece and has no middle
				// obstacle; the others get three obstacles, e.g. module_g1_01 at x 0, -0.5, 0.5.
				pooled(module(grass[i], grass, "moduleRestart", "moduleTransition_", i == 1, true, ZONE_TYPE.CAVE, i != 1));
				pooled(module(cave[i], cave, "moduleRestart", "moduleTransition_", i == 1, true, ZONE_TYPE.GRASS, i != 1));
			}
			foreach (ZONE_TYPE zone in new[] { ZONE_TYPE.GRASS, ZONE_TYPE.CAVE })
			{
				GameObject t = module("moduleTransition_" + (zone == ZONE_TYPE.GRASS ? "grass" : "cave"), zone == ZONE_TYPE.GRASS ? grass : cave, "moduleRestart", "moduleTransition_grass", false, false, ZONE_TYPE.NONE);
				// The ZoneChanged trigger sits 2 units into the transition piece.
				zoneTrigger(t, "zoneChanged", 2).AddComponent<ZoneChanged>().zone = zone;
				pooled(t);
			}
			// the tutorial: hints on the way, then its end marks the tutorial passed
			GameObject t1 = module("moduleTutorial_1", new[] { "moduleTutorial_2" }, "moduleRestart", "moduleTransition_grass", false, false, ZONE_TYPE.NONE);
			GameObject t2 = module("moduleTutorial_2", grass, "moduleRestart", "moduleTransition_grass", false, false, ZONE_TYPE.NONE);
			zoneTrigger(t1, "welcome", 1).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.WELCOME;
			zoneTrigger(t1, "goLeft", 4).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.GO_LEFT;
			zoneTrigger(t1, "goRight", 8).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.GO_RIGHT;
			zoneTrigger(t2, "jump", 1).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.JUMP;
			zoneTrigger(t2, "melon", 4).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.MELON;
			// Needs the Melon registered by assets() before modules() runs.
			GameObject melon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Melon"));
			melon.transform.parent = t2.transform;
			melon.transform.localPosition = new Vector3(0, 0.1f, 6);
			// Hints fire at z 1, 4 and 8 of each tutorial piece; the melon at z 6 comes after the
			// melon hint at z 4.
			zoneTrigger(t2, "ending", 8).AddComponent<TutorialTextShow>().tutorialId = TutorialParts.ENDING;
			pooled(t1);
			pooled(t2);
		}
		static GameObject zoneTrigger(GameObject module, string name, float z)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = module.transform;
			go.transform.localPosition = new Vector3(0, 0.1f, z);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			// Same size as the branch trigger in module(), covering all three lanes.
			c.size = new Vector3(2, 0.5f, 0.3f);
			return go;
		}

		// every popup PopupManager holds: its component and blank labels and buttons
		static void popupPrefabs()
		{
			// Each of these registers its popups through popup<T>() as well.
			menuScreens();
			storeScreens();
			heroScreens();
			friendScreens();
			// PauseGoals is added and filled before the PausePopup itself.
			popup<PausePopup>("pausePopupPrefab", typeof(PauseGoals));
			ContinuePopup continuePopup = popup<ContinuePopup>("continuePopupPrefab");
			continuePopup.continueButton.SetActive(false);
			continuePopup.watchVideoText.transform.parent = continuePopup.watchVideo.transform;
			// Made while the popup root has no parent, so it gets the large 0.7 collider, which it
			// keeps after being moved into mainContainer below.
			GameObject like = Blank.child(continuePopup.gameObject, "likeButton", new Vector3(-1.2f, -3.2f, 0), true);
			// fill returns the typed component, so popup can be set on its result.
			Blank.fill(like.AddComponent<LikeButton>()).popup = continuePopup;
			GameObject plusOne = Blank.child(continuePopup.gameObject, "plusOneButton", new Vector3(1.2f, -3.2f, 0), true);
			Blank.fill(plusOne.AddComponent<PlusOneButton>()).popup = continuePopup;
			// the offers sit in mainContainer, which a watched video hides for the continue button
			foreach (Transform t in new[] { continuePopup.requiredMelonsText.transform, continuePopup.saveMeText.transform, continuePopup.freeText.transform, continuePopup.saveMeButton.transform, continuePopup.watchVideo.transform, like.transform, plusOne.transform })
				t.parent = continuePopup.mainContainer.transform;
			popup<YesNoPopup>("yesNoPopupPrefab");
			// the summary's goal texts fade out and in with their CCTextProperties when a goal is replaced
			foreach (Goal goal in popup<EndGamePopup>("endGamePopupPrefab").summaryGoals.currentGoalsScr)
				foreach (CCText text in new[] { goal.goalName, goal.goalDescrtiption }) text.gameObject.AddComponent<CCTextProperties>();
			popup<OkPopup>("okPopupPrefab");
			TreasureBoxPopup boxes = popup<TreasureBoxPopup>("treasureBoxPopupPrefab");
			Animation open = animations(boxes.box, "Open");
			// Setting the default clip means a plain Play() runs "Open".
			open.clip = open["Open"].clip;
			foreach (GameObject bonus in new[] { boxes.cherry, boxes.melon, boxes.turbo }) bonus.SetActive(false);
			boxes.background.transform.localPosition = new Vector3(0, 0, 0.5f);
			// This depends on fill having given the background a box collider; it is enlarged here
			// to 5 by 9.
			boxes.background.GetComponent<BoxCollider>().size = new Vector3(5, 9, 0.05f);
		}
		static T popup<T>(string field, params Type[] more) where T : MonoBehaviour
		{
			// The root is named after the type and has no parent, so fill lays its children out on
			// the top-level grid.
			GameObject go = new GameObject(typeof(T).Name);
			go.layer = hud;
			T p = go.AddComponent<T>();
			go.AddComponent<AudioSource>().clip = AudioClip.create(typeof(T).Name, 5f);
			// Extra components are filled before the popup's own script.
			foreach (Type t in more) Blank.fill(go.AddComponent(t));
			Blank.fill(p);
			// The field name becomes the key build() uses to wire PopupManager.
			popups[field] = go;
			return p;
		}
	}
}
