/*
 * Checks that Configuration values saved in PlayerPrefs outlive a restart on the same data
 * directory. It also checks that a goal passed during a run is booked at the run's end and raises
 * the multiplier applied to both the end popup's score and the saved highest score.
 */
using UnityEngine;
using Xunit;

// The saved state (Configuration in PlayerPrefs) and the end-of-run bookkeeping.
public class SaveTests
{
	[Fact]
	public void savedStateSurvivesARestart()
	{
		using (Play p = new Play().run())
		{
			Play.pickupAhead("Melon", 0.4f);
			p.Do("wait 0.5");
			Assert.Equal(1, Configuration.melons());
			using (Play again = p.restart())
			{
				Assert.Equal(1, Configuration.melons());
				Assert.True(Configuration.tutorialPassed());
				Assert.Contains("titleScreen/playButton", again.look());
				again.noExceptions();
			}
		}
	}

	[Fact]
	public void aGoalPassedInARunIsBookedAndMultipliesTheShownAndTheSavedScore()
	{
		using (Play p = new Play(before: () => { Configuration.passedGoal("goal1", true); Configuration.lightnings(1); }).run())
		{
			// With goal1 passed, the current goals move on to goal2, goal3 and goal4. One turbo
			// plus seven seconds of running passes goal3 but not goal2.
			Assert.Equal(new[] { "goal2", "goal3", "goal4" }, GoalsData.CURRENT_GOAL_IDS);
			p.Do("tap lightningButton", "wait 7");
			p.obstacleAhead(0.6f);
			p.Do("wait 7.5");
			Assert.True(Configuration.passedGoal("goal3"));
			Assert.False(Configuration.passedGoal("goal2"));
			// The run's whole metres are added to the distance kept across runs.
			Assert.Equal((int)LevelController.instance.distancePassed, Configuration.distanceMultipleRuns());
			string screen = p.look();
			Assert.Contains("EndGamePopup(Clone)/multiplierText: \"x2\"", screen);
			Assert.Contains("EndGamePopup(Clone)/scoreText: \"" + Utils.intToString(Configuration.highestScore()) + "\"", screen);
			// the passed goal's texts fade out, the next goal's fade in
			p.Do("wait 3", "tap closeButton", "wait 6");
			screen = p.look();
			Assert.DoesNotContain(Localizer.getString("goalName_goal3"), screen);
			Assert.Contains("summaryGoals/currentGoalsScr2/goalName: \"" + Localizer.getString("goalName_goal5") + "\"", screen);
			Assert.All(Play.the<SummaryGoals>().currentGoalsScr, g => Assert.Equal(1f, g.goalName.Color.a));
			p.noExceptions();
		}
	}
}
