/*
 * Plays runs end to end through Play. Most tests start a returning player's run, place pickups,
 * cherries or obstacles a set distance ahead of the bug along its forward line, and wait game
 * seconds through the host. They then check LevelController, Configuration and the screen dump.
 * Deaths, zone changes and daily letters are reached by letting the bug run unsteered with
 * runUntil. Every test calls noExceptions before it ends, so any exception logged during the run
 * fails it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 11: the start and a run, played through the host as a player would.
public class RunTests
{
	[Fact]
	public void job1_startLoadsTheGameAndShowsTheTitle()
	{
		using (Play p = new Play())
		{
			string screen = p.look();
			foreach (string button in new[] { "playButton", "menuButton", "chooseBugButton", "coinButton", "friendsButton" })
				Assert.Contains("titleScreen/" + button, screen);
			Assert.Equal("OK", Localizer.getString("popup_ok"));
			// Three of the current goal slots are filled.
			Assert.Equal(3, GoalsData.CURRENT_GOAL_IDS.Count(g => g != null));
			Assert.Equal(CONNECTION_STATE.SUCCESS, ServerTime.instance.conState);
			Assert.NotEmpty(AdsManager.AD_PROVIDERS_LIST);
			Assert.NotNull(((Hashtable)CharacterData.BUGS_DATA["bug1"])["bonusFlash"]);
			// The GPULoader object must be gone once the title is showing.
			Assert.Null(GameObject.Find("GPULoader"));
			p.noExceptions();
		}
	}

	[Fact]
	public void job2_runCountsDistanceAndScoreOnTheHud()
	{
		using (Play p = new Play().run())
		{
			p.Do("wait 5");
			LevelController level = LevelController.instance;
			Assert.True(level.distancePassed > 15);
			string screen = p.look();
			// The HUD shows metres as the whole part of distancePassed, and the score as metres
			// plus two per cherry. For example, 20.7 m and 3 cherries read "20m" and 26.
			Assert.Contains("metersLabel: \"" + (int)level.distancePassed + "m\"", screen);
			Assert.Contains("scoreLabel: \"" + Utils.intToString((int)level.distancePassed + 2 * level.cherries) + "\"", screen);
			Assert.DoesNotContain("GameHUD/friendScore", screen);
			p.noExceptions();
		}
	}

	[Fact]
	public void job2_passingASavedBestOver1000ShowsTheNewHighscoreBanner()
	{
		// The saved best is 1001. Setting 500 cherries adds 1000 to the HUD score on top of the
		// metres run, so the score passes the best within a second and the NEW HIGHSCORE letters
		// must show.
		using (Play p = new Play(before: () => Configuration.highestScore(1001)).run())
		{
			LevelController.instance.cherries = 500;
			p.Do("wait 1");
			string screen = p.look();
			Assert.Contains("highScoreLetters0: \"NEW\"", screen);
			Assert.Contains("highScoreLetters1: \"HIGHSCORE\"", screen);
			p.noExceptions();
		}
	}

	[Fact]
	public void job2_firstRunIsTheTutorial()
	{
		// With returningPlayer false and no before, the constructor skips seeding. In the fresh
		// data directory tutorialPassed stays unset, so the first run is the tutorial.
		using (Play p = new Play(returningPlayer: false).run())
		{
			p.Do("wait 4");
			Assert.Contains("TutorialText: \"" + Localizer.getString("tutorial_tutorial") + "\"", p.look());
			// No metres are counted while the tutorial runs.
			Assert.Equal(0, (int)LevelController.instance.distancePassed);
			p.Do("wait 6");
			Assert.True(Configuration.tutorialPassed());
			// Finishing the tutorial saves it as passed and pays one melon.
			Assert.Equal(1, Configuration.melons());
			p.noExceptions();
		}
	}

	[Fact]
	public void job3_swipesChangeLaneAndJump()
	{
		using (Play p = new Play().run())
		{
			// Lanes are numbered 0 to 2. A run starts in 1, each swipe moves one lane, so two
			// lefts from 2 end in 0.
			Assert.Equal(1, LevelController.getCurrentPath());
			p.Do("swipe right", "wait 0.5");
			Assert.Equal(2, LevelController.getCurrentPath());
			p.Do("swipe left", "swipe left", "wait 0.5");
			Assert.Equal(0, LevelController.getCurrentPath());
			p.Do("swipe up");
			Assert.True(Play.player.GetComponent<Character>().isJumping);
			p.Do("wait 1");
			Assert.False(Play.player.GetComponent<Character>().isJumping);
			p.noExceptions();
		}
	}

	/// <summary>
	/// Takes count red cherries from the pool and lays them on the bug's forward line, from metres
	/// ahead at spacing apart and 0.1 up, like pickups. For example, 11 from 0.5 by 0.4 reach 0.5 +
	/// 10 × 0.4 = 4.5 m ahead.
	/// </summary>
	static GameObject[] cherriesAhead(int count, float from, float spacing)
	{
		Transform bug = Play.player.transform;
		return Enumerable.Range(0, count).Select(i => CherryPool.instance.getRedCherry(bug.position + bug.forward * (from + i * spacing) + Vector3.up * 0.1f, bug.rotation)).ToArray();
	}

	[Fact]
	public void job4_cherriesMelonsAndCombos()
	{
		using (Play p = new Play().run())
		{
			LevelController level = LevelController.instance;
			int before = level.cherries;
			GameObject[] row = cherriesAhead(11, 0.5f, 0.4f);
			p.Do("wait 1.5");
			// A collected cherry has its collider disabled. All eleven must be collected, while
			// the count is checked with a margin of one, and at least one combo must be recorded.
			Assert.All(row, c => Assert.False(c.collider.enabled));
			Assert.True(level.cherries >= before + 10);
			Assert.True(level.maxCombos >= 1);
			Assert.Contains("cherriesLabel: \"" + Utils.intToString(level.cherries) + "\"", p.look());
			int melons = Configuration.melons();
			Play.pickupAhead("Melon", 0.5f);
			p.Do("wait 0.5");
			Assert.Equal(melons + 1, Configuration.melons());
			// A melon is counted both in the saved total and in the run's own tally.
			Assert.Equal(1, level.melons);
			p.noExceptions();
		}
	}

	[Fact]
	public void job5_magnetPullsCherriesFromOtherLanes()
	{
		using (Play p = new Play().run())
		{
			LevelController level = LevelController.instance;
			GameObject magnet = Play.pickupAhead("Magnet", 0.4f);
			ActivateTrailParticles trail = magnet.GetComponent<PowerUp>().trailsGet;
			// Waits in 0.05 s steps, at most ten, until the magnet object is destroyed; a
			// destroyed Unity object tests false. By then the trail must have been detached from
			// it.
			for (int i = 0; i < 10 && magnet; i++) p.Do("wait 0.05");
			Assert.True(trail && trail.transform.parent == null);
			Assert.True(Play.player.GetComponent<Character>().gotMagnet);
			Assert.Contains("GameHUD/magnetIcon", p.look());
			Transform bug = Play.player.transform;
			// The cherry is placed 2 m ahead and half a metre to the side, off the bug's line, so
			// only the magnet can bring it in.
			GameObject aside = CherryPool.instance.getRedCherry(bug.position + bug.forward * 2f + bug.right * 0.5f + Vector3.up * 0.1f, bug.rotation);
			p.Do("wait 1");
			Assert.False(aside.collider.enabled);
			// The detached trail is destroyed within that second.
			Assert.False(trail);
			p.noExceptions();
		}
	}

	[Fact]
	public void job5_shieldKeepsTheBugRunningThroughAnObstacle()
	{
		using (Play p = new Play().run())
		{
			Play.pickupAhead("Shield", 0.4f);
			p.Do("wait 0.3");
			Assert.True(ShieldController.instance.hasShield);
			// obstacleAhead marks the obstacle's collision objects shieldable, so the shield
			// decides the outcome.
			p.obstacleAhead(0.6f);
			p.Do("wait 1");
			Assert.False(Play.player.GetComponent<Character>().dead);
			Assert.False(LevelController.instance.paused);
			p.noExceptions();
		}
	}

	[Fact]
	public void job5_turboButtonSpendsATurboAndSpeedsUp()
	{
		using (Play p = new Play(before: () => Configuration.lightnings(1)).run())
		{
			Vector3 start = Play.player.transform.position;
			p.Do("wait 1");
			// The distance covered in one second at normal speed is the baseline for the turbo
			// second below.
			float normal = Vector3.Distance(start, Play.player.transform.position);
			p.Do("tap lightningButton");
			Assert.True(Play.player.GetComponent<Character>().gotLightning);
			Assert.Equal(0, Configuration.lightnings());
			Assert.Equal(1, LevelController.instance.usedFlashes);
			p.Do("wait 0.5");
			// While turbo is on, the camera's field of view is 90.
			Assert.Equal(90f, Camera.main.fieldOfView);
			start = Play.player.transform.position;
			p.Do("wait 1");
			// A second of turbo must cover more than 2 m beyond the baseline.
			Assert.True(Vector3.Distance(start, Play.player.transform.position) > normal + 2);
			p.noExceptions();
		}
	}

	[Fact]
	public void job6_mistAndDrunkPowerDowns()
	{
		using (Play p = new Play().run())
		{
			Play.pickupAhead("Mist", 0.4f);
			p.Do("wait 2.5");
			Assert.True(MistController.instance.hasMist);
			// The screen dump reports the fog distance; mist brings it down to 4.0 m.
			Assert.Contains(", fog ends at 4.0 m", p.look());
			Play.pickupAhead("Drunken", 0.4f);
			p.Do("wait 0.5");
			Assert.True(DrunkController.instance.hasDrunk);
			// Drunk moves the camera's field of view away from 60.
			Assert.NotEqual(60f, Camera.main.fieldOfView);
			// Drunk reverses swipes: from the middle lane, a left swipe ends in lane 2.
			p.Do("swipe left", "wait 0.3");
			Assert.Equal(2, LevelController.getCurrentPath());
			p.noExceptions();
		}
	}

	[Fact]
	public void job9_anUnsteeredRunHitsAnObstacleAndMelonsSaveTheBug()
	{
		using (Play p = new Play(before: () => Configuration.melons(3)).run())
		{
			// No swipes are sent, so the bug runs straight until an obstacle kills it, within
			// runUntil's limit of 120 waits.
			p.runUntil(() => Play.dead);
			Assert.True(Play.dead);
			// At least one CollisionObject has its collider disabled after the hit.
			Assert.Contains(Object.FindObjectsOfType<CollisionObject>(), o => !o.collider.enabled);
			p.Do("wait 1");
			// The first save costs one melon, shown as x1, and paying it brings the bug back into
			// an unpaused run.
			Assert.Contains("requiredMelonsText: \"x1\"", p.look());
			int melons = Configuration.melons();
			p.Do("tap saveMeButton");
			Assert.Equal(melons - 1, Configuration.melons());
			p.Do("wait 2");
			Assert.False(Play.player.GetComponent<Character>().dead);
			Assert.False(LevelController.instance.paused);
			Assert.Equal(1, LevelController.instance.saveMeUsed);
			Assert.Equal(1, LevelController.instance.usedMelons);
			p.noExceptions();
		}
	}

	[Fact]
	public void job9_aVideoWatchedAtTheFirstDeathContinuesTheRun()
	{
		// No melons are seeded. Play's constructor resets watchVideoCounter, so the video offer is
		// available at the first death. After the video, the popup offers only continue, and the
		// volume is back at 1.
		using (Play p = new Play().run())
		{
			p.runUntil(() => Play.dead);
			int melons = Configuration.melons();
			p.Do("wait 1.5", "tap watchVideo");
			string screen = p.look();
			Assert.Contains("ContinuePopup(Clone)/continueButton", screen);
			Assert.DoesNotContain("saveMeButton", screen);
			Assert.Equal(1f, AudioListener.volume);
			p.Do("tap continueButton", "wait 2");
			Assert.False(Play.dead);
			Assert.False(LevelController.instance.paused);
			// Continuing after a video costs no melons.
			Assert.Equal(melons, Configuration.melons());
			p.noExceptions();
		}
	}

	[Fact]
	public void job10_endOfRunSavesStatsOpensTheBoxesAndShowsTheScore()
	{
		using (Play p = new Play().run())
		{
			Play.pickupAhead("MysteryBox", 0.4f);
			p.Do("wait 3");
			LevelController level = LevelController.instance;
			Assert.Equal(1, level.treasureBoxes);
			// The saved total expected after the run is the saved cherries before the end plus the
			// run's cherries.
			int cherries = Configuration.cherries() + level.cherries;
			// The obstacle ends the run, and the 7.5 s wait covers the end-of-run bookkeeping and
			// popups.
			p.obstacleAhead(0.6f);
			p.Do("wait 7.5");
			Assert.Equal(1, Configuration.totalGames());
			Assert.Equal((int)level.distancePassed, Configuration.longestRun());
			Assert.Equal(cherries, Configuration.cherries());
			Assert.Contains("TreasureBoxPopup(Clone)/background", p.look());
			// Two background taps, three seconds apart, take the box popup away, leaving the end
			// popup with LevelUtils.score of the run's metres and cherries.
			p.Do("tap background", "wait 3", "tap background", "wait 1");
			string screen = p.look();
			Assert.DoesNotContain("TreasureBoxPopup", screen);
			Assert.Contains("EndGamePopup(Clone)/scoreText: \"" + Utils.intToString(LevelUtils.score((int)level.distancePassed, level.cherries)) + "\"", screen);
			p.noExceptions();
		}
	}

	[Fact]
	public void job11_pauseResumeAndQuitToTheTitle()
	{
		using (Play p = new Play().run())
		{
			p.Do("tap pauseButton");
			Assert.True(LevelController.instance.paused);
			// Pausing stops time fully, with a timeScale of 0.
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("PausePopup(Clone)/resumeButton", p.look());
			p.Do("tap resumeButton", "wait 3");
			Assert.False(LevelController.instance.paused);
			Assert.Equal(1, Time.timeScale);
			p.Do("tap pauseButton", "tap homeButton");
			Assert.Contains("YesNoPopup(Clone)/yesButton", p.look());
			p.Do("tap yesButton", "wait 3");
			Assert.Contains("titleScreen/playButton", p.look());
			// After quitting to the title, the level controller stays paused.
			Assert.True(LevelController.instance.paused);
			p.noExceptions();
		}
	}

	[Fact]
	public void job7_caveUnlocksAtLevelThreeAndItsTriggerTurnsTheZone()
	{
		using (Play p = new Play(before: () => { foreach (string g in new[] { "goal1", "goal2", "goal3", "goal4" }) Configuration.passedGoal(g, true); }).run())
		{
			// With four goals saved as passed, the real level is 3, which unlocks the cave. A run
			// still starts on grass, and about 30 s of running, over 100 m, moves it into the cave
			// with the cave's fog colour and 10.0 m fog.
			Assert.Equal(3, LevelUtils.getRealLevel());
			Assert.True(ZoneController.instance.isZoneUnlocked(ZONE_TYPE.CAVE));
			Assert.Equal(ZONE_TYPE.GRASS, ZoneController.instance.currentZone);
			p.Do("wait 30");
			Assert.True(LevelController.instance.distancePassed > 100);
			Assert.Equal(ZONE_TYPE.CAVE, ZoneController.instance.currentZone);
			Assert.Equal(ZoneController.instance.caveFogColor.ToString(), RenderSettings.fogColor.ToString());
			Assert.Contains(", zone CAVE, fog ends at 10.0 m", p.look());
			p.noExceptions();
		}
	}

	[Fact]
	public void job8_theDayWordShowsAtEachRunsStartAndTheTrackLettersCompleteIt()
	{
		Play p = new Play();
		try
		{
			// got is the number of letters already collected. Each pass plays one run, collects
			// the next letter and restarts on the same saved state, until the word is complete.
			// The letters tile shows the first got letters, each followed by a space, and it is
			// absent while got is 0.
			for (int got = 0; ; got++)
			{
				p.run();
				// The word is taken from the word index DailyChallengeSystem holds for this start.
				string word = DailyChallengeSystem.WORDS_LIST[DailyChallengeSystem.instance.currentWordIndex].ToUpper();
				string screen = p.look();
				Assert.Contains("LetterTiles/word: \"" + string.Join(" ", word.ToCharArray()), screen);
				Assert.Equal(got > 0, screen.Contains("LetterTiles/letters: \"" + string.Join(" ", word.Substring(0, got).ToCharArray()) + " \""));
				p.runUntil(() => Configuration.currentLetter() > got);
				Assert.Equal(got + 1, Configuration.currentLetter());
				if (got + 1 == word.Length)
				{
					p.Do("wait 0.3");
					// Completing the word pays DCS_LETER_AWARD per letter in cherries. For
					// example, a 5-letter word with an award of 10 gives at least 50 cherries and
					// the banner reads "+50".
					Assert.True(LevelController.instance.cherries >= word.Length * DailyChallengeSystem.DCS_LETER_AWARD);
					Assert.Contains("dailyChallengeCompletedBonus/bonus: \"+" + Utils.intToString(word.Length * DailyChallengeSystem.DCS_LETER_AWARD) + "\"", p.look());
					p.noExceptions();
					return;
				}
				// The restarted program keeps the saved currentLetter, so the next run looks for
				// the following letter.
				p = p.restart();
			}
		}
		finally { p.Dispose(); }
	}

	[Fact]
	public void job9_aGapInTheTrackDropsTheBugEvenWithTheShield()
	{
		using (Play p = new Play().run())
		{
			Play.pickupAhead("Shield", 0.4f);
			p.Do("wait 0.3");
			// Takes the first bridgeFall piece of one module prefab and puts it one metre ahead.
			// The shield does not save the bug. After 1.2 s more it has fallen below -0.5, and the
			// save-me popup shows.
			GameObject gap = ((GameObject)Resources.Load("Modules/module_g1_02")).GetComponent<Module>().bridgeFall[0].gameObject;
			Transform bug = Play.player.transform;
			Object.Instantiate(gap, bug.position + bug.forward, bug.rotation);
			p.Do("wait 0.5");
			Assert.True(bug.GetComponent<Character>().dead);
			p.Do("wait 1.2");
			Assert.True(bug.position.y < -0.5f);
			Assert.Contains("ContinuePopup(Clone)/mainContainer/saveMeButton", p.look());
			p.noExceptions();
		}
	}
}
