using UnityEngine;
using Xunit;

// Jobs 18 and 19: the hero chooser and the scratch card, played through the host as a player would.
public class HeroTests
{
	// enough passed goals for level 5, the level Sparky (bug3, 50 melons) asks for
	static void level5() { for (int i = 1; i <= 8; i++) Configuration.passedGoal("goal" + i, true); }

	/// <summary>
	/// These tests drive the game through the Play host the way a player would: a before action
	/// seeds saved Configuration state, Do sends text steps such as taps, swipes, waits and
	/// scratches, and look returns a text dump of the screen to match against. The results are
	/// checked twice, against the on-screen text built with Localizer strings and against
	/// Configuration values read back directly. Every test ends with noExceptions.
	/// </summary>
	[Fact]
	public void job18_heroChosenOnTheEndScreenRunsTheNextRun()
	{
		using (Play p = new Play(before: () => Configuration.unlockedCharacter(CharacterData.BUG_2, true)).run())
		{
			// The steps assume the run reaches a screen with nextButton within 7.5 seconds, and
			// that one swipe left in the chooser shows Zippy. The select tap then sets BUG_2, the
			// hero unlocked in before.
			p.obstacleAhead(0.6f);
			p.Do("wait 7.5", "tap nextButton", "tap heroesButton", "swipe left", "wait 0.5");
			string screen = p.look();
			Assert.Contains("HeroChooserPopup(Clone)/charName: \"Zippy\"", screen);
			Assert.Contains("selectHeroText: \"" + Localizer.getString("chooseHero_select") + "\"", screen);
			p.Do("tap selectHeroButton");
			Assert.Equal(CharacterData.BUG_2, Configuration.currentCharacterId());
			Assert.Contains("selectHeroText: \"" + Localizer.getString("chooseHero_selected") + "\"", p.look());
			// The chosen hero must carry into the run that tryAgain starts: the popup is gone, the
			// game is not paused and the current character is still BUG_2.
			p.Do("tap tryAgainButton", "wait 4");
			Assert.DoesNotContain("HeroChooserPopup", p.look());
			Assert.False(LevelController.instance.paused);
			Assert.Equal(CharacterData.BUG_2, Configuration.currentCharacterId());
			p.noExceptions();
		}
	}

	[Fact]
	public void job18_unlockingAHeroWithMelonsSpendsThemAndSelectsIt()
	{
		using (Play p = new Play(before: () => { Configuration.melons(60); level5(); }))
		{
			// bug2Icon is tapped first and bug3Icon second, each followed by a 1.5 second wait, so
			// the chooser settles on Sparky before the screen is read.
			p.Do("tap chooseBugButton", "tap bug2Icon", "wait 1.5", "tap bug3Icon", "wait 1.5");
			string screen = p.look();
			Assert.Contains("charName: \"Sparky\"", screen);
			Assert.Contains("unlockButton/priceText: \"50\"", screen);
			p.Do("tap unlockButton");
			// 60 melons minus the price of 50 shown on the button leaves 10.
			Assert.Equal(10, Configuration.melons());
			Assert.True(Configuration.unlockedCharacter(CharacterData.BUG_3));
			p.Do("tap selectHeroButton");
			Assert.Equal(CharacterData.BUG_3, Configuration.currentCharacterId());
			Assert.Contains("selectHeroText: \"" + Localizer.getString("chooseHero_selected") + "\"", p.look());
			p.Do("tap closeButton");
			Assert.Contains("titleScreen/chooseBugButton", p.look());
			p.noExceptions();
		}
	}

	[Fact]
	public void aHeroAboveThePlayersLevelIsNotSoldEvenWithMelonsEnough()
	{
		// level5 is not called here, so the level-5 requirement is not met. The unlock tap must
		// leave all 60 melons, leave BUG_3 locked and not open StorePopup.
		using (Play p = new Play(before: () => Configuration.melons(60)))
		{
			p.Do("tap chooseBugButton", "tap bug3Icon", "wait 1.5");
			Assert.Contains("levelRequired: \"" + Localizer.getString("chooseHero_requiredLevel", new[] { "5" }) + "\"", p.look());
			p.Do("tap unlockButton");
			Assert.Equal(60, Configuration.melons());
			Assert.False(Configuration.unlockedCharacter(CharacterData.BUG_3));
			Assert.DoesNotContain("StorePopup", p.look());
			p.noExceptions();
		}
	}

	[Fact]
	public void job19_aScratchedCardShowsItsPrizeInConfigurationAndMoreCardsAreUnpaid()
	{
		// after a long run of lost cards the lose-streak bonus makes the next card a sure win
		using (Play p = new Play(before: () => Configuration.scratchCardLoseStreak(400)))
		{
			// The balances are recorded before scratching so that the prize can be read as the
			// difference afterwards.
			int cherries = Configuration.cherries(), melons = Configuration.melons(), turbos = Configuration.lightnings();
			p.Do("tap coinButton");
			Assert.Contains("cardsCountText: \"" + Localizer.getString("scratchCard_cardsCount", new[] { "1" }) + "\"", p.look());
			string screen = "";
			// The card is scratched at most three times, 3.5 seconds each, and the loop stops as
			// soon as OkPopup shows.
			for (int i = 0; i < 3 && !screen.Contains("OkPopup"); i++)
			{
				p.Do("scratch card", "wait 3.5");
				screen = p.look();
			}
			// Cherries are checked first, then melons, and lightnings are assumed otherwise. For
			// example, cherries going from 100 to 150 expects scratchCard_winCherries filled with
			// "50".
			string prize = Configuration.cherries() > cherries ? Localizer.getString("scratchCard_winCherries", new[] { (Configuration.cherries() - cherries).ToString() })
				: Configuration.melons() > melons ? Localizer.getString("scratchCard_winMelons", new[] { (Configuration.melons() - melons).ToString() })
				: Localizer.getString("scratchCard_winLightnings", new[] { (Configuration.lightnings() - turbos).ToString() });
			Assert.Contains("OkPopup(Clone)/textField: \"" + prize + "\"", screen);
			// A win resets the lose streak to 0 and uses up the single free card.
			Assert.Equal(0, Configuration.scratchCardLoseStreak());
			Assert.Equal(0, Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.FREE]));

			p.Do("tap okButton", "wait 2.5");
			Assert.Contains("YesNoPopup(Clone)/textField: \"" + Localizer.getString("scratchCard_buyCards") + "\"", p.look());
			// Accepting the offer and tapping buyCardsButton leaves the scratch popup open with no
			// paid cards added.
			p.Do("tap yesButton", "wait 1", "tap buyCardsButton", "wait 1");
			Assert.Contains("ScratchPopup(Clone)/cardDarkCollider", p.look());
			Assert.Equal(0, Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.PAID]));
			p.noExceptions();
		}
	}

	[Fact]
	public void theFreeScratchCardComesOnceADay()
	{
		using (Play p = new Play())
		{
			// Opening the scratch screen and backing out leaves the free card unused. After the
			// restart it still counts 1, so a second free card was not added.
			p.Do("tap coinButton", "tap backButton");
			Assert.Equal(1, Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.FREE]));
			using (Play again = p.restart())
			{
				again.Do("tap coinButton");
				Assert.Contains("cardsCountText: \"" + Localizer.getString("scratchCard_cardsCount", new[] { "1" }) + "\"", again.look());
				again.noExceptions();
			}
			p.noExceptions();
		}
	}
}
