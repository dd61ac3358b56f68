// The store, the upgrades and the free offers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		const float ROW = 0.75f; // the height of a scroller's row

		static void storeScreens()
		{
			// the store: title, close and free offers on top, the balances, then the scroller of products and the rate row
			StorePopup store = popup<StorePopup>("storePopupPrefab");
			GameObject storeGo = store.gameObject;
			store.buyFruitsText.transform.localPosition = new Vector3(0, 4.4f, 0);
			store.closeButton.transform.localPosition = new Vector3(2.4f, 4.4f, 0);
			store.freeButton.transform.localPosition = new Vector3(-2.4f, 4.4f, 0);
			MelonsUpdate melons = Blank.child(storeGo, "melonsCount", new Vector3(-1.2f, 3.7f, 0), false).AddComponent<MelonsUpdate>();
			Blank.fill(melons).melonsText.Font = ScriptableObject.CreateInstance<CCFont>();
			LightningCount turbos = Blank.child(storeGo, "turbosCount", new Vector3(1.2f, 3.7f, 0), false).AddComponent<LightningCount>();
			Blank.fill(turbos).text.name = "turbosText";
			store.scroller.transform.localPosition = new Vector3(0, 3f, 0);
			UnityEngine.Object.DestroyImmediate(store.scroller.collider); // the list is dragged anywhere; its rows take the taps
			// every product the rows can show (the scratch cards are sold on the scratch card); the melons rows begin
			// where the list scrolled to its end shows them first (scrollToMelons)
			string[] products = ProductIds.VALUES.Keys.Cast<string>().Concat(ProductIds.PACKS_VALUES.Keys.Cast<string>())
				.Where(id => id != ScratchData.CARDS_1).OrderBy(id => id, StringComparer.Ordinal).ToArray();
			for (int i = 0; i < products.Length; i++)
			{
				GameObject row = Blank.child(store.scroller.gameObject, products[i], new Vector3(0, -i * ROW, 0), true);
				row.GetComponent<BoxCollider>().size = new Vector3(4.5f, ROW - 0.1f, 0.05f);
				FruitsBuyQuantity product = row.AddComponent<FruitsBuyQuantity>();
				product.id = products[i];
				product.scroller = store.scroller;
				Blank.fill(product);
				product.fruitsQuantityText.transform.localPosition = new Vector3(-1f, 0.12f, -0.01f);
				product.description.transform.localPosition = new Vector3(-1f, -0.15f, -0.01f);
			}
			GameObject rate = Blank.child(store.scroller.gameObject, "rateRow", new Vector3(0, -products.Length * ROW, 0), false);
			Blank.fill(rate.AddComponent<RateButton>());
			store.scroller.visibleHeight = (products.Length - products.Count(id => id.StartsWith("melons"))) * ROW;

			// the upgrades: one row per upgrade and the turbo row; the summary's buttons at the bottom
			UpgradesPopup upgrades = popup<UpgradesPopup>("upgradesPopupPrefab");
			upgrades.upgradesText.transform.localPosition = new Vector3(0, 4.4f, 0);
			upgrades.closeButton.transform.localPosition = new Vector3(2.4f, 4.4f, 0);
			GameObject[] buttons = { upgrades.tryAgainButton, upgrades.homeButton, upgrades.heroesButton };
			for (int i = 0; i < buttons.Length; i++) buttons[i].transform.localPosition = new Vector3(-1.6f + i * 1.6f, -4.3f, 0);
			upgrades.tryAgainText.transform.parent = upgrades.tryAgainButton.transform;
			upgrades.heroesText.transform.parent = upgrades.heroesButton.transform;
			upgrades.tryAgainText.transform.localPosition = upgrades.heroesText.transform.localPosition = new Vector3(0, -0.5f, -0.01f);
			upgrades.scroller.transform.localPosition = new Vector3(0, 3.3f, 0);
			UnityEngine.Object.DestroyImmediate(upgrades.scroller.collider);
			upgrades.scroller.visibleHeight = (Upgrades.UPGRADE_IDS.Length + 1) * ROW;
			for (int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++)
			{
				string id = Upgrades.UPGRADE_IDS[i];
				UpgradeGroup group = Blank.child(upgrades.scroller.gameObject, id, new Vector3(0, -i * ROW, 0), false).AddComponent<UpgradeGroup>();
				group.id = id;
				group.scroller = upgrades.scroller;
				Blank.fill(group);
				group.buyButton.name = id + "Buy";
				group.maxIcon.SetActive(false);
				group.requiredLevel.gameObject.SetActive(false);
				foreach (UpgradeBarPiece bar in group.bars) bar.enabledGo.SetActive(false);
			}
			UpgradeLightning lightning = Blank.child(upgrades.scroller.gameObject, Upgrades.LIGHTNING, new Vector3(0, -Upgrades.UPGRADE_IDS.Length * ROW, 0), false).AddComponent<UpgradeLightning>();
			lightning.id = Upgrades.LIGHTNING;
			lightning.scroller = upgrades.scroller;
			Blank.fill(lightning).buyButton.name = Upgrades.LIGHTNING + "Buy";

			// the free offers: the offer walls, or (for rate) the rate options
			FreePopup free = popup<FreePopup>("freePopupPrefab");
			free.titleText.transform.localPosition = new Vector3(0, 4.4f, 0);
			free.closeButton.transform.localPosition = new Vector3(2.4f, 4.4f, 0);
			free.closeText.transform.parent = free.closeButton.transform;
			free.closeText.transform.localPosition = new Vector3(0, -0.5f, -0.01f);
			foreach (GameObject group in new[] { free.offerwalls, free.rateOptions }) group.transform.localPosition = new Vector3(0, 1f, 0);
			free.tapJoyDesc.transform.parent = free.tapjoyButton.transform.parent = free.offerwalls.transform;
			free.rateButton.transform.parent = free.rateOptions.transform;
			free.tapJoyDesc.transform.localPosition = new Vector3(0, 0.6f, -0.01f);
			free.tapjoyButton.transform.localPosition = free.rateButton.transform.localPosition = new Vector3(0, 0, -0.01f);
			free.rateOptions.SetActive(false);
		}
	}
}
