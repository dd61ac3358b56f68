/*
 * Drives the main menu's popups through Play. Each test seeds Configuration or PlayerPrefs in the
 * before callback, taps buttons by their object names, and matches lines of the host's screen dump
 * of the form path: "text". Expected texts are built through Localizer and Utils.intToString from
 * the game's own data tables, so the assertions follow those tables rather than fixed strings.
 */
using System.Collections;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

// Jobs 12 to 15: the main menu and its screens, played through the host from the title.
public class MenuTests
{
	/// <summary>
	/// Formats a goal's display text. The goal's "target" from GoalsData, formatted by
	/// Utils.intToString, is the only argument given to the "goalName_&lt;id&gt;" text; the entry
	/// is expected to hold an int target.
	/// </summary>
	static string goalName(string id)
	{
		return Localizer.getString("goalName_" + id, new string[] { Utils.intToString((int)((Hashtable)GoalsData.GOALS_DATA[id])["target"]) });
	}

	[Fact]
	public void job12_completedGoalsAreResetThroughTheYesNoPopup()
	{
		// With goal1 and goal2 saved as passed, goal3 is the first current goal, the level reads 2
		// and the multiplier reads x2.
		using (Play p = new Play(before: () => { Configuration.passedGoal("goal1", true); Configuration.passedGoal("goal2", true); }))
		{
			p.Do("tap menuButton", "wait 1", "tap goalsButton", "wait 1");
			string screen = p.look();
			Assert.Contains("GoalsPopup(Clone)/currentGoalsScr0/goalName: \"" + goalName("goal3") + "\"", screen);
			Assert.Contains("GoalsPopup(Clone)/levelGroup/levelText: \"" + Localizer.getString("mainMenu_level", new[] { "2" }) + "\"", screen);
			Assert.Contains("GoalsPopup(Clone)/multiplierText: \"x2\"", screen);
			p.Do("tap completedGoalsButton", "wait 0.5");
			screen = p.look();
			Assert.Contains("CompletedGoalsPopup(Clone)/scroller/Goal(Clone)/goalName: \"" + goalName("goal1") + "\"", screen);
			Assert.Contains("CompletedGoalsPopup(Clone)/scroller/Goal(Clone)/goalName: \"" + goalName("goal2") + "\"", screen);
			Assert.Contains("CompletedGoalsPopup(Clone)/scroller/Goal(Clone)/tick", screen);
			// The reset goes through a yes/no popup; after yes, no Goal rows remain and goal1 is
			// no longer passed.
			p.Do("tap resetButton", "tap yesButton");
			Assert.DoesNotContain("Goal(Clone)", p.look());
			Assert.False(Configuration.passedGoal("goal1"));
			p.Do("tap closeButton", "wait 1");
			screen = p.look();
			// After the reset, the goals start over: goal1 leads again, the level reads 1 and the
			// multiplier reads x1.
			Assert.Contains("GoalsPopup(Clone)/currentGoalsScr0/goalName: \"" + goalName("goal1") + "\"", screen);
			Assert.Contains("GoalsPopup(Clone)/levelGroup/levelText: \"" + Localizer.getString("mainMenu_level", new[] { "1" }) + "\"", screen);
			Assert.Contains("GoalsPopup(Clone)/multiplierText: \"x1\"", screen);
			p.noExceptions();
		}
	}

	[Fact]
	public void job12_goalPassedInARunRaisesTheLevelOnTheMenu()
	{
		using (Play p = new Play(before: () => { Configuration.passedGoal("goal1", true); Configuration.passedGoal("goal2", true); }).run())
		{
			// A magnet picked up just ahead of the bug completes the goal in slot 2, which ticks,
			// while slot 0 stays unticked.
			Play.pickupAhead("Magnet", 0.4f);
			p.Do("wait 0.5", "tap pauseButton");
			string screen = p.look();
			Assert.Contains("PausePopup(Clone)/currentGoalsScr2/tick", screen);
			Assert.DoesNotContain("PausePopup(Clone)/currentGoalsScr0/tick", screen);
			// Home is confirmed through the yes popup. Back on the main menu, with a third goal
			// passed, the level still reads 2 and the level bar's x scale is 0.5.
			p.Do("tap homeButton", "tap yesButton", "wait 3", "tap menuButton", "wait 2");
			Assert.Contains("MainMenuPopup(Clone)/levelGroup/levelText: \"" + Localizer.getString("mainMenu_level", new[] { "2" }) + "\"", p.look());
			Assert.Equal(0.5f, Play.the<MainMenuPopup>().levelGroup.bar.transform.localScale.x, 3);
			p.noExceptions();
		}
	}

	[Fact]
	public void job13_mainMenuShowsTheHeroMelonsAndLevelAndClosesToTheTitle()
	{
		// Seeds 7 melons and bug2 as the current character. The menu must show bug2's model and
		// data-table name, and no bug1 object.
		using (Play p = new Play(before: () => { Configuration.melons(7); Configuration.currentCharacterId("bug2"); }))
		{
			p.Do("tap menuButton", "wait 1");
			string screen = p.look();
			Assert.Contains("MainMenuPopup(Clone)/charName: \"" + ((Hashtable)CharacterData.BUGS_DATA["bug2"])["name"] + "\"", screen);
			Assert.Contains("MainMenuPopup(Clone)/bug2", screen);
			Assert.DoesNotContain("MainMenuPopup(Clone)/bug1", screen);
			Assert.Contains("MainMenuPopup(Clone)/melons/melonsText: \"7\"", screen);
			Assert.Contains("MainMenuPopup(Clone)/settingsButton/settingsText: \"" + Localizer.getString("mainMenu_settings") + "\"", screen);
			// Settings closes back to the main menu, and the menu's own close returns to the title
			// with no popup left active.
			p.Do("tap settingsButton", "tap closeButton", "wait 1", "tap closeButton");
			Assert.Contains("titleScreen/playButton", p.look());
			Assert.False(PopupManager.isPopupActive());
			p.Do("tap menuButton", "wait 1", "tap buyFruitsButton");
			Assert.NotNull(Play.the<StorePopup>());
			p.noExceptions();
		}
	}

	[Fact]
	public void job14_soundOffIsKeptAfterARestartAndTurnsBackOnWithTheMusic()
	{
		using (Play first = new Play())
		{
			// Turning the sound off mutes the AudioListener at once and swaps the button's child
			// to soundOff.
			first.Do("tap menuButton", "wait 1", "tap settingsButton", "tap soundOnOff");
			Assert.Contains("SettingsMenuPopup(Clone)/soundOnOff/soundOff", first.look());
			Assert.Equal(0f, AudioListener.volume);
			first.noExceptions();
			// restart quits and starts again on the same data directory without running any
			// seeding, so the volume of 0 can only come from the saved setting.
			using (Play p = first.restart())
			{
				Assert.Equal(0f, AudioListener.volume);
				p.Do("tap menuButton", "wait 1", "tap settingsButton");
				string screen = p.look();
				Assert.Contains("SettingsMenuPopup(Clone)/soundOnOff/soundOff", screen);
				Assert.DoesNotContain("soundOnOff/soundOn", screen);
				// Turning the sound back on saves it, restores the volume to 1 and restarts the
				// background music.
				p.Do("tap soundOnOff");
				Assert.True(Configuration.soundIsOn());
				Assert.Equal(1f, AudioListener.volume);
				Assert.True(BackgroundMusic.instance.audio.isPlaying);
				p.noExceptions();
			}
		}
	}

	[Fact]
	public void job15_statisticsShowTheSavedStatsAndTheLeaderboardTheHighestScore()
	{
		using (Play p = new Play(before: () =>
		{
			// Every statistics screen value is seeded. ratePressed is set to 1, the flag job22
			// sees saved once the rating popup is answered.
			Configuration.highestScore(987654); Configuration.longestRun(765); Configuration.mostCherries(210);
			Configuration.totalGames(12); Configuration.totalDistance(9876); Configuration.totalCherries(3456);
			PlayerPrefs.SetInt("ratePressed", 1);
		}))
		{
			p.Do("tap menuButton", "wait 1", "tap statisticsButton");
			string screen = p.look();
			Assert.Contains("highestScoreText: \"" + Utils.intToString(987654) + "\"", screen);
			Assert.Contains("longestRunText: \"" + Localizer.getString("statistics_longestRunMeters", new[] { "765" }) + "\"", screen);
			Assert.Contains("mostCherriesText: \"210\"", screen);
			Assert.Contains("totalGamesText: \"12\"", screen);
			Assert.Contains("totalDistanceText: \"" + Localizer.getString("statistics_totalDistanceMeters", new[] { Utils.intToString(9876) }) + "\"", screen);
			Assert.Contains("totalCherriesText: \"" + Utils.intToString(3456) + "\"", screen);
			// The leaderboard button also signs in. The single loaded score is the saved best, the
			// login reward becomes the only melons held, and an ok popup appears.
			p.Do("tap leaderboardButton");
			Assert.Equal(987654L, AchievementsAndScoresOperations.instance.loadedScores.Single().value);
			Assert.Equal(Configuration.LOGIN_REWARD, Configuration.melons());
			Assert.Contains("OkPopup(Clone)/textField", p.look());
			p.noExceptions();
		}
	}
}
