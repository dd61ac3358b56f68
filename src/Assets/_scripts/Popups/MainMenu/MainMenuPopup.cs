/*
 * Main menu popup that localizes its labels, shows the current character and its name, and wires
 * each button to a handler through InteractionUtils on the HUD camera. Most buttons open another
 * popup through PopupManager with this object as the callback target. The matching ...Closed
 * handler restores the menu as the last screen and replays the MenuAnimation on this object.
 * Closing, by the button or by Escape, sends closedCallback to callbackTarget and removes the
 * popup. OnDestroy unregisters every button registered in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class MainMenuPopup : MonoBehaviour {
	public string closedCallback;
	public GameObject callbackTarget;
	
	#region UI variables
	public GameObject closeButton, getMoreButton,
		buyFruitsButton, shareButton, settingsButton, goalsButton, statisticsButton;
	
	public CCText charName;
	public GameObject bug1, bug2, bug3;
	
	public CCText menuText, buyFruitsText, shareText, settingsText, goalsText, statisticsText, getMoreText;

	#endregion
	
	public LevelGroup levelGroup;
	
	private void Start() {
		// Escape in Update acts only while the menu is the last recorded screen, so it is ignored
		// while a popup that records its own screen, as LoginPopup does, is open.
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		
		menuText.Font = FontLocalizer.getFont();
		menuText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		menuText.Text = Localizer.getString("mainMenu_menu");
		
		buyFruitsText.Font = FontLocalizer.getFont();
		buyFruitsText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.White)};	
		buyFruitsText.Text = Localizer.getString("mainMenu_buyFruits");

		shareText.Font = FontLocalizer.getFont();
		shareText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.White)};	
		shareText.Text = Localizer.getString("mainMenu_share");

		settingsText.Font = FontLocalizer.getFont();
		settingsText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.White)};	
		settingsText.Text = Localizer.getString("mainMenu_settings");

		goalsText.Font = FontLocalizer.getFont();
		goalsText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.White)};	
		goalsText.Text = Localizer.getString("mainMenu_goals");

		statisticsText.Font = FontLocalizer.getFont();
		statisticsText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.White)};	
		statisticsText.Text = Localizer.getString("mainMenu_statistics");
		
		getMoreText.Font = FontLocalizer.getFont();
		getMoreText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		getMoreText.Text = Localizer.getString("settingsPopup_getMore");

		InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(settingsButton, "onSettingsPressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(statisticsButton, "onStatisticsPressed", gameObject, Utils.getCamera("HudCam"));		
		InteractionUtils.addObject(buyFruitsButton, "onStorePressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(goalsButton, "onGoalsPressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(shareButton, "onSharePressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(getMoreButton, "onGetMorePressed", gameObject, Utils.getCamera("HudCam"));
		
		createCharacter();
	}
	
	private void createCharacter() {
		// The id selects the data entry that supplies the name and, for bug1 to bug3, which of the
		// three character objects is switched on; any other id switches none on but still reads
		// the name.
		string charId = Configuration.currentCharacterId();
		Hashtable charData = (Hashtable)CharacterData.BUGS_DATA[charId];

		switch(charId) {
		case "bug1":
			bug1.SetActive(true);
			break;
		case "bug2":
			bug2.SetActive(true);
			break;
		case "bug3":
			bug3.SetActive(true);
			break;
		}
									
		charName.Text = (string)charData["name"];
	}
	
	public void onClosePressed() {
		// Restores the main screen id before closing, so the Escape check in this class no longer
		// matches.
		Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback);
		PopupManager.instance.removePopup(gameObject);
	}
	
	public void onSettingsPressed() {
		SoundManager.playButton();
		// The HUD camera is handed to PopupManager before each child popup is shown.
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showSettingsPopup("onSettingsClosed", gameObject);
	}
	
	public void onStatisticsPressed() {
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showStatisticsPopup("onStatisticsClosed", gameObject);
    }
	
	public void onStorePressed() {
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showStorePopup("onStoreClosed", gameObject, false);
	}
	
	public void onGoalsPressed() {
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showGoalsPopup("onGoalsClosed", gameObject);
	}
	
	public void onSharePressed() {
		SoundManager.playButton();
		// The app name is passed as the share subject, and the body is the GOOGLE_LINK value, a
		// space, and then the localized menu share message with the app name filled in.
		NativeShareAndroid.ShareText(Configuration.APP_NAME, Configuration.GOOGLE_LINK + " " + 
				Localizer.getString("shareMsg_mainMenu", new string[] { Configuration.APP_NAME }));
		
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		// Logged with the fixed value "Count" under SHARE_MENU, so each share tap adds one event.
		param1.Add(FlurryEvents.SHARE_MENU, "Count");
		FlurryAnalytics.logEvent(FlurryEvents.SHARE_CLICK, param1, false);
	}
	
	public void onGetMorePressed() {
		print("onGetMorePressed");
		EtceteraAndroid.showCustomWebView("http://www.studio.example/mobile-games/googleplay/", true, false);			
	}
	
	public void onSettingsClosed() {
		// Each close handler sets the menu back as the last screen so that Escape closes the menu
		// again, then restarts the MenuAnimation, which must be on this same object.
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		
		MenuAnimation ma = gameObject.GetComponent<MenuAnimation>();
		ma.startAnimation();		
	}
	
	public void onStatisticsClosed() {
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		
		MenuAnimation ma = gameObject.GetComponent<MenuAnimation>();
		ma.startAnimation();		
	}
	
	public void onStoreClosed() {
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		
		MenuAnimation ma = gameObject.GetComponent<MenuAnimation>();
		ma.startAnimation();
	}
	
	public void onGoalsClosed() {
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		// Closing the goals popup also re-runs levelGroup.setupLevel; it is the only close path
		// that refreshes the level group.
		levelGroup.setupLevel();
		
		MenuAnimation ma = gameObject.GetComponent<MenuAnimation>();
		ma.startAnimation();
	}
	
	private void Update() {
		// Checked every frame, and Escape goes through onClosePressed, so it plays the button
		// sound and notifies the opener just as the close button does.
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_MENU) {
			onClosePressed();
		}
	}
	
	private void OnDestroy() {
		// Unregisters the same seven buttons that Start registered.
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(settingsButton);
		InteractionUtils.removeObject(statisticsButton);
		InteractionUtils.removeObject(buyFruitsButton);
		InteractionUtils.removeObject(goalsButton);
		InteractionUtils.removeObject(shareButton);
		InteractionUtils.removeObject(getMoreButton);
	}
}
