using System.Collections;
using Prime31;
using UnityEngine;
using Xunit;

// Plug-in stand-ins as the game's own code reaches them.
public class ServiceTests
{
	[Fact]
	public void purchaseGrantsTheProductOnlyWhenBillingSucceeds()
	{
		using (Play p = new Play())
		{
			int cherries = Configuration.cherries(), melons = Configuration.melons(), turbos = Configuration.lightnings();
			PurchaseOperations.instance.buyProduct("pack1", 1, null, null);
			p.Do("wait 0.5");
			Assert.Equal(cherries, Configuration.cherries());
			Assert.Equal(melons, Configuration.melons());
			Assert.False(Configuration.adsRemoved());

			GoogleIAB.succeedNextPurchaseForTest();
			PurchaseOperations.instance.buyProduct("pack1", 1, null, null);
			p.Do("wait 0.5");
			Hashtable pack = (Hashtable)ProductIds.PACKS_VALUES["pack1"];
			Assert.Equal(cherries + (int)pack["cherries"], Configuration.cherries());
			Assert.Equal(melons + (int)pack["melons"], Configuration.melons());
			Assert.Equal(turbos + (int)pack["turbos"], Configuration.lightnings());
			Assert.True(Configuration.adsRemoved());
			Assert.Contains("OkPopup(Clone)/textField", p.look());
			p.noExceptions();
		}
	}

	[Fact]
	public void introCameraFlightStartsTheRunWhenItsTweenEnds()
	{
		using (Play p = new Play())
		{
			p.Do("tap playButton", "wait 2.5");
			Assert.True(LevelController.instance.paused);
			Assert.False(LevelController.instance.gameHud.gameObject.activeSelf);
			p.Do("wait 1");
			Assert.False(LevelController.instance.paused);
			Assert.True(LevelController.instance.gameHud.gameObject.activeSelf);
			p.noExceptions();
		}
	}
}
