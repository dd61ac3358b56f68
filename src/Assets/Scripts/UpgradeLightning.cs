/*
 * Sells turbos one at a time for cherries inside a scrolling upgrade list. Start shows the owned
 * count, plus the price and description looked up by id, and registers the buy button on HudCam. A
 * purchase deducts the price, adds one turbo, refreshes the count, emits particles at the count
 * and logs an analytics event. With too few cherries, the store popup opens instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class UpgradeLightning : MonoBehaviour {
	
	public string id;
	
	public CCText priceText;
	public CCText description;
	public GameObject buyButton;
	public CCText countText;
	
	public ParticleEmitter upgradeEffect;
	public VerticalScroller scroller;
	
	void Start() {
		updateCount();
		// id must be a key in both PRICE_BASE and DESCRIPTION, whose values are cast or converted
		// here.
		priceText.Text = Utils.intToString((int) Upgrades.PRICE_BASE[id]);
		
		description.Font = FontLocalizer.getFont();
		description.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		description.Text = Localizer.getString(Upgrades.DESCRIPTION[id].ToString());
		
		InteractionUtils.addObject(buyButton, "onBuyUpgradePressed", this.gameObject, Utils.getCamera("HudCam"));
	}
	
	private void updateCount() {
		countText.Text = Utils.intToString(Configuration.lightnings());
	}
	
	private void onBuyUpgradePressed() {
		// A tap while the scroller has moved counts as a drag and is ignored.
		if(scroller.isMoved()) {
			return;
		}
		
		// Uses >=, so an equal balance can buy: 50 cherries against a price of 50 leaves 0.
		if(Configuration.cherries() >= (int) Upgrades.PRICE_BASE[id]) {
			SoundManager.playUpgrade();
			Configuration.cherries(Configuration.cherries() - (int)Upgrades.PRICE_BASE[id]);
			Configuration.lightnings(Configuration.lightnings() + 1);
			updateCount();
			// upgrade effect
			upgradeEffect.gameObject.transform.position = countText.gameObject.transform.position;
			upgradeEffect.Emit();
			
			// event turbos bought
			Dictionary<string, string> param = new Dictionary<string, string>();
			param[FlurryEvents.TURBO_BOUGHT] = "Count";
			FlurryAnalytics.logEvent(FlurryEvents.TURBO_BOUGHT, param, false);
		} else {
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			PopupManager.instance.showStorePopup("onStoreClosed", this.gameObject, false);
		}
	}
	
	public void onStoreClosed() {
		print("onStoreClosed");
		// Records the upgrades screen again once the store popup closes.
		Configuration.lastScreen(FlurryEvents.SCREEN_UPGRADES);
	}
	
	void OnDestroy() {
		InteractionUtils.removeObject(buyButton);
	}
}
