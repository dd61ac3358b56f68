/*
 * These tests drive the game through a Play host: each one seeds saved values in a before action,
 * sends tap and wait commands, then checks the screen text from look() and the values read back
 * from Configuration. Tests that start on the end screen share endScreen. In the purchase tests, a
 * store tap grants nothing unless GoogleIAB.succeedNextPurchaseForTest is called just before it.
 * Each test ends by checking noExceptions.
 */
using System.Collections;
using Prime31;
using UnityEngine;
using Xunit;

// Jobs 16, 17 and 20: the store, the upgrades and the in-app purchases, played through the host.
public class StoreTests
{
	// a run ended by an obstacle, the continue offer let go: the end screen
	static Play endScreen(System.Action before)
	{
		Play p = new Play(before: before).run();
		p.obstacleAhead(0.6f);
		// The wait gives the run time to hit the obstacle and let the continue offer lapse. The
		// next assert stops every caller early if the end screen never appears.
		p.Do("wait 7.5");
		Assert.Contains("EndGamePopup(Clone)/nextButton", p.look());
		return p;
	}

	[Fact]
	public void job16_storeFromTheMenuShowsTheProductsTheBalancesAndTheFreeOffers()
	{
		// The seeded 7 melons and 2 lightnings must show up in the store's counters, and
		// lightnings are shown as turbos.
		using (Play p = new Play(before: () => { Configuration.melons(7); Configuration.lightnings(2); }))
		{
			p.Do("tap menuButton", "wait 1", "tap buyFruitsButton", "wait 0.5");
			string store = p.look();
			Assert.Contains("scroller/cherries2/fruitsQuantityText: \"10,000 cherries\"", store);
			Assert.Contains("scroller/cherries2/description: \"+5,000 bonus!\"", store);
			Assert.Contains("scroller/melons1/fruitsQuantityText: \"30 melons\"", store);
			Assert.Contains("scroller/pack1/fruitsQuantityText: \"7,000 cherries, 40 melons, 10 turbos\"", store);
			Assert.Contains("rateRow/rateUsButtonText: \"Rate us\"", store);
			Assert.Contains("StorePopup(Clone)/melonsCount/melonsText: \"7\"", store);
			Assert.Contains("StorePopup(Clone)/turbosCount/turbosText: \"2\"", store);
			p.Do("tap freeButton", "wait 0.5");
			Assert.Contains("FreePopup(Clone)/offerwalls/tapJoyDesc: \"" + Localizer.getString("freePopup_tapjoyDesc") + "\"", p.look());
			// Closing the free popup must leave the store as the last screen, and closing the
			// store must leave the menu.
			p.Do("tap closeButton", "wait 0.5");
			Assert.DoesNotContain("FreePopup", p.look());
			Assert.Equal(FlurryEvents.SCREEN_STORE, Configuration.lastScreen());
			p.Do("tap closeButton", "wait 0.5");
			string menu = p.look();
			Assert.DoesNotContain("StorePopup", menu);
			Assert.Contains("MainMenuPopup(Clone)/buyFruitsButton", menu);
			Assert.Equal(FlurryEvents.SCREEN_MENU, Configuration.lastScreen());
			p.noExceptions();
		}
	}

	[Fact]
	public void job17_endScreenNextShowsTheUpgradesBuysATurboAndTriesAgain()
	{
		// 2000 cherries match the saveMeCost price of "2,000" shown on the upgrades screen.
		using (Play p = endScreen(() => Configuration.cherries(2000)))
		{
			p.Do("tap nextButton", "wait 0.5");
			string upgrades = p.look();
			Assert.Contains("UpgradesPopup(Clone)/scroller/magnetDuration/requiredLevel: \"Unlocks at level 4\"", upgrades);
			Assert.Contains("UpgradesPopup(Clone)/scroller/saveMeCost/priceText: \"2,000\"", upgrades);
			Assert.Contains("UpgradesPopup(Clone)/scroller/lightning/countText: \"0\"", upgrades);
			int cherries = Configuration.cherries();
			p.Do("tap lightningBuy");
			// A lightning costs the flat base price from PRICE_BASE, and its count goes from 0 to
			// 1.
			Assert.Equal(cherries - (int)Upgrades.PRICE_BASE[Upgrades.LIGHTNING], Configuration.cherries());
			Assert.Equal(1, Configuration.lightnings());
			Assert.Contains("UpgradesPopup(Clone)/scroller/lightning/countText: \"1\"", p.look());
			// After try again, the run must be unpaused with a live character. A longer distance
			// one second later shows the level is moving again.
			p.Do("tap tryAgainButton", "wait 4");
			Assert.DoesNotContain("UpgradesPopup", p.look());
			Assert.False(LevelController.instance.paused);
			Assert.False(Play.player.GetComponent<Character>().dead);
			float metres = LevelController.instance.distancePassed;
			p.Do("wait 1");
			Assert.True(LevelController.instance.distancePassed > metres);
			p.noExceptions();
		}
	}

	[Fact]
	public void job17_anUpgradeTakesItsPriceOrOpensTheStoreWhenCherriesAreShort()
	{
		// Starting at level 1, the first buy is expected to cost calcPrice(2000, 1). The cherries
		// left after it must fall short of the next step, so the second tap opens the store and
		// charges nothing.
		using (Play p = endScreen(() => { Configuration.cherries(9000); Configuration.upgrade(Upgrades.SAVE_ME_COST, 1); }))
		{
			p.Do("tap nextButton", "wait 0.5");
			int cherries = Configuration.cherries();
			p.Do("tap saveMeCostBuy");
			Assert.Equal(2, Configuration.upgrade(Upgrades.SAVE_ME_COST));
			Assert.Equal(cherries - Upgrades.calcPrice(2000, 1), Configuration.cherries());
			string upgrades = p.look();
			Assert.Contains("saveMeCost/bars1/enabledGo", upgrades);
			Assert.DoesNotContain("saveMeCost/bars2/enabledGo", upgrades);
			// The shown price moves on to the next level's cost, calcPrice(2000, 2).
			Assert.Contains("saveMeCost/priceText: \"" + Utils.intToString(Upgrades.calcPrice(2000, 2)) + "\"", upgrades);
			Assert.DoesNotContain("StorePopup", upgrades);
			cherries = Configuration.cherries();
			p.Do("tap saveMeCostBuy", "wait 0.5");
			Assert.Equal(2, Configuration.upgrade(Upgrades.SAVE_ME_COST));
			Assert.Equal(cherries, Configuration.cherries());
			Assert.Contains("StorePopup(Clone)/scroller/cherries1", p.look());
			p.Do("tap closeButton", "wait 0.5");
			Assert.DoesNotContain("StorePopup", p.look());
			Assert.Equal(FlurryEvents.SCREEN_UPGRADES, Configuration.lastScreen());
			p.noExceptions();
		}
	}

	[Fact]
	public void job17_theLastLevelOfAnUpgradeHidesItsBuyButton()
	{
		// One level short of MAX_UPGRADES, with enough cherries, the single buy reaches the top
		// level. The max icon then replaces the buy button and the price.
		using (Play p = endScreen(() => { Configuration.cherries(200000); Configuration.upgrade(Upgrades.SAVE_ME_COST, Upgrades.MAX_UPGRADES - 1); }))
		{
			p.Do("tap nextButton", "wait 0.5", "tap saveMeCostBuy");
			Assert.Equal(Upgrades.MAX_UPGRADES, Configuration.upgrade(Upgrades.SAVE_ME_COST));
			string upgrades = p.look();
			Assert.Contains("saveMeCost/maxIcon", upgrades);
			Assert.DoesNotContain("saveMeCostBuy", upgrades);
			Assert.DoesNotContain("saveMeCost/priceText", upgrades);
			p.noExceptions();
		}
	}

	[Fact]
	public void job20_aStorePurchaseGrantsNothingUnpaidAndTheMelonsOnlyWhenPaid()
	{
		using (Play p = endScreen(() => Configuration.melons(5)))
		{
			// This first tap has no success set up, so the melons stay at 5 and no confirmation
			// popup appears.
			p.Do("tap melonsButton", "wait 0.5", "tap melons1", "wait 0.5");
			Assert.Equal(5, Configuration.melons());
			Assert.False(Configuration.adsRemoved());
			Assert.DoesNotContain("OkPopup", p.look());
			GoogleIAB.succeedNextPurchaseForTest();
			p.Do("tap melons1", "wait 0.5");
			// A paid melons1 purchase adds 30 melons (5 + 30 = 35) and also removes ads.
			Assert.Equal(35, Configuration.melons());
			Assert.True(Configuration.adsRemoved());
			string screen = p.look();
			Assert.Contains("OkPopup(Clone)/textField: \"You got 30 melons! You now have 35 melons.\"", screen);
			Assert.Contains("StorePopup(Clone)/melonsCount/melonsText: \"35\"", screen);
			// The success flag serves only one purchase, so the tap after it grants nothing.
			p.Do("tap okButton", "wait 0.5", "tap melons1", "wait 0.5");
			Assert.Equal(35, Configuration.melons());
			p.noExceptions();
		}
	}

	[Fact]
	public void job20_aPaidPackGrantsItsCherriesMelonsAndTurbos()
	{
		// There is no before action, so the balances must equal the pack's cherries, melons and
		// turbos exactly.
		using (Play p = new Play())
		{
			p.Do("tap menuButton", "wait 1", "tap buyFruitsButton", "wait 0.5");
			GoogleIAB.succeedNextPurchaseForTest();
			Assert.Equal("", p.Do("tap pack1", "wait 0.5"));
			Hashtable pack = (Hashtable)ProductIds.PACKS_VALUES["pack1"];
			Assert.Equal((int)pack["cherries"], Configuration.cherries());
			Assert.Equal((int)pack["melons"], Configuration.melons());
			Assert.Equal((int)pack["turbos"], Configuration.lightnings());
			p.noExceptions();
		}
	}
}
