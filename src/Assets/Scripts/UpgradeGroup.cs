/*
 * Runs one upgrade row in a shop, keyed by id. Start checks the player's level against the level
 * the id requires. If the level is too low, the row shows only a localized required-level notice.
 * Otherwise it loads the stored upgrade count, prices the next step and registers the buy button.
 * A press spends cherries, raises the stored count, reprices the row, refreshes the text and bars,
 * plays an effect and logs analytics; with too few cherries it opens the store popup, handing it
 * onStoreClosed, which logs whether the cherry balance grew.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class UpgradeGroup : MonoBehaviour {
	
	public string id;
	
	public CCText priceText;
	public CCText description;
	public GameObject buyButton;
	public UpgradeBarPiece[] bars;
	public GameObject priceIcon;
	public GameObject maxIcon;
	public CCText requiredLevel;
	
	public VerticalScroller scroller;
	public ParticleEmitter upgradeEffect;
	
	/// <summary>
	/// Number of steps bought for id, reread from Configuration after each change so it matches the
	/// stored value.
	/// </summary>
	private int upgradesCount;
	/// <summary>
	/// Set to bars.Length, so each bar piece stands for one upgrade step.
	/// </summary>
	private int maxUpgrades;
	private int basePrice;
	private int price;

	/// <summary>
	/// Cherry balance taken just before the store opens; onStoreClosed compares against it to tell
	/// whether cherries were bought.
	/// </summary>
	public int currentCherries; // used to analytics
	
	void Start() {
		int requiredLvl = (int) Upgrades.REQUIRED_LEVEL[id];
		bool enoughLvl = LevelUtils.getRealLevel() >= requiredLvl;
		
		if(enoughLvl) {
			basePrice = (int) Upgrades.PRICE_BASE[id];
			maxUpgrades = bars.Length;
			upgradesCount = Configuration.upgrade(id);
			// Price of the next step, computed from the base price and the number of steps already
			// bought.
			price = Upgrades.calcPrice(basePrice, upgradesCount);
			
			updatePriceDescriptionAndBuyButton();
			updateBar();
			// Only unlocked rows register the button, so a locked row never reaches
			// onBuyUpgradePressed.
			InteractionUtils.addObject(buyButton, "onBuyUpgradePressed", this.gameObject, Utils.getCamera("HudCam"));
		} else {
			// diasble other stuff
			foreach(UpgradeBarPiece b in bars) {
				b.gameObject.SetActive(false);
			}
			priceText.gameObject.SetActive(false);
			buyButton.SetActive(false);
			priceIcon.SetActive(false);
			description.gameObject.SetActive(false);
			requiredLevel.gameObject.SetActive(true);
			
			requiredLevel.Font = FontLocalizer.getFont();
			requiredLevel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
			requiredLevel.Text = Localizer.getString("upgradeDesc_requiredLevel", new string[]{requiredLvl.ToString()});
		}
	}
	
	private void updatePriceDescriptionAndBuyButton() {
		// At the cap, the price, button and price icon are hidden and the max icon is shown, since
		// no further step can be bought.
		if(upgradesCount >= maxUpgrades) {
			priceText.gameObject.SetActive(false);
			buyButton.SetActive(false);
			priceIcon.SetActive(false);
			maxIcon.SetActive(true);
		} else {
			priceText.Text = Utils.intToString(price);
		}

		description.Font = FontLocalizer.getFont();
		description.renderer.materials = new Material[] {FontLocalizer.getSmooth()};

		// Each listed id fills its localized description with that effect's per-step amount; any
		// other id leaves the description text as it was.
		switch (id) {
			case "magnetDuration":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{MagnetController.UPDATE_MAGNET_TIME.ToString()});
				break;
			case "saveMeCost":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{PowerUp.UPDATE_SAVE_ME_COST.ToString()});
				break;
			case "lightningDuration":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{LightningController.UPDATE_LIGHTNING_TIME.ToString()});
				break;
			case "greenCherryAmount":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{PowerUp.BASE_GREEN_CHERRY_AMOUNT.ToString()});
				break;
			case "yellowCherryStart":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{PowerUp.UPDATE_DISTANCE_BEFORE_YELLOW.ToString()});
				break;
			case "yellowCherryAmount":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT.ToString()});
				break;
			case "drunkDurationDecrease":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{DrunkController.UPDATE_DRUNK_DECREASE_TIME.ToString()});
				break;
			case "mistDurationDecrease":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{MistController.UPDATE_MIST_DECREASE_TIME.ToString()});
				break;
			case "turboRechargeDecrease":
				description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString(), new string[]{LightningController.UPDATE_TURBO_RECHARGE_TIME.ToString()});
				break;
		}
	}
	
	private void updateBar() {
		// Lights the first upgradesCount pieces and never turns one off, so this relies on the
		// count only growing.
		for(int i=0; i<upgradesCount; i++) {
			bars[i].enable(true);
		}
	}
	
	private void onBuyUpgradePressed() {
		// Ignores a tap that ends a scroll drag.
		if(scroller.isMoved()) {
			return;
		}
		
		if(Configuration.cherries() >= price) {
			SoundManager.playUpgrade();
			Configuration.cherries(Configuration.cherries() - price);
			Configuration.upgrade(id, Configuration.upgrade(id) + 1);
			// Rereads the saved count so the field matches what was just stored.
			upgradesCount = Configuration.upgrade(id);
			
			price = Upgrades.calcPrice(basePrice, upgradesCount);
			
			updatePriceDescriptionAndBuyButton();
			updateBar();
			
			// upgrade effect
			upgradeEffect.gameObject.transform.position = bars[upgradesCount - 1].gameObject.transform.position;
			upgradeEffect.Emit();
			
			// event total upgrades made
			Dictionary<string, string> param = new Dictionary<string, string>();
			// Reports the new level of this upgrade under its id.
			param[id] = upgradesCount.ToString();
			FlurryAnalytics.logEvent(FlurryEvents.UPGRADES_MADE, param, false);
			
			// event upgrades
			Dictionary<string, string> paramUpg = new Dictionary<string, string>();
			paramUpg[FlurryEvents.BY_SESSION] = FlurryEvents.USED;
			FlurryAnalytics.logEvent(FlurryEvents.UPGRADES[id].ToString(), paramUpg, false);
			
		} else {
			currentCherries = Configuration.cherries();
			
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			PopupManager.instance.showStorePopup("onStoreClosed", this.gameObject, false);
		}
	}
	
	public void onStoreClosed() {
		print("onStoreClosed");
		Configuration.lastScreen(FlurryEvents.SCREEN_UPGRADES);
		
		// event upgrades
		Dictionary<string, string> param = new Dictionary<string, string>();
		// Against the balance saved before the store opened, a higher balance is logged as
		// purchased and an equal or lower one as not purchased.
		if(Configuration.cherries() > currentCherries) {
			param[FlurryEvents.BY_SESSION] = FlurryEvents.PURCHASED;
		} else {
			param[FlurryEvents.BY_SESSION] = FlurryEvents.NOT_PURCHASED;
		}
		FlurryAnalytics.logEvent(FlurryEvents.UPGRADES[id].ToString(), param, false);
		
		// Resets the saved balance so a later store visit compares against the current amount.
		currentCherries = Configuration.cherries();
	}
	
	void OnDestroy() {
		// Unregisters the buy button; for a locked row it was never added.
		InteractionUtils.removeObject(buyButton);
	}
}
