/*
 * Shows the store popup: a localized heading, a close button, a free-offer button and a vertical
 * scroller. Start records the store screen, styles the heading and registers both buttons on
 * HudCam. The free button freezes the scroller and opens the free popup with onFreeClosed as its
 * callback. That callback unfreezes the scroller and records the store screen again, so Escape
 * closes the store once more.
 */
using UnityEngine;
using Prime31;

public class StorePopup : MonoBehaviour {
	
	public string closedCallback;
	public GameObject callbackTarget;
	
	public GameObject closeButton;
	public GameObject freeButton;
	public VerticalScroller scroller;
	[HideInInspector]
	public bool scrollToMelons = false;
	
	public CCText buyFruitsText;
	
	void Start () {
		Configuration.lastScreen(FlurryEvents.SCREEN_STORE);

		buyFruitsText.Font = FontLocalizer.getFont();
		buyFruitsText.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		buyFruitsText.Text = Localizer.getString("buyFruits_buyFruits");
		
		InteractionUtils.addObject(closeButton, "onClosePressed", this.gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(freeButton, "onFreePressed", this.gameObject, Utils.getCamera("HudCam"));
		
		if(scrollToMelons) {
			scroller.initialPosY = 15f;
		}
	}
	
	public void onClosePressed(){
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback);
		PopupManager.instance.removePopup(this.gameObject);
	}
	
	public void onFreePressed(){
		scroller.stopIt(true);
		
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showFreePopup(false, "onFreeClosed", this.gameObject);
	}
	
	public void onFreeClosed() {
		scroller.stopIt(false);
		Configuration.lastScreen(FlurryEvents.SCREEN_STORE);
	}
	
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_STORE) {
			onClosePressed();
		} 
	}
	
	void OnDestroy() {
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(freeButton);
	}
}
