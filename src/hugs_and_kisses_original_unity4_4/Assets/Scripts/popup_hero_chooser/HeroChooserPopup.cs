/*
 * Drives the hero selection popup. SlidingIcons raises changeBigHero each time a hero icon settles
 * in the centre, and the handler stores that id and refreshes the name, bonus list, select button
 * and unlock controls from CharacterData.BUGS_DATA. Unlocking spends melons or cherries through
 * Configuration, and choosing a hero saves it and raises changeHero. Opening the upgrades, store
 * or goals popups hides this one through deactivatePopup, and their close callbacks undo it with
 * reactivatePopup and restore lastScreen. The fromSummary flag must be set before Start: it swaps
 * the close and upgrades controls for home, try-again and end-game goals buttons.
 */
using Prime31;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class HeroChooserPopup : MonoBehaviour
{
	/// <summary>
	/// Message name that onTryAgainPressed sends to tryAgainCallbackTarget; the try-again button is
	/// only registered in the summary layout.
	/// </summary>
	public string tryAgainCallback;
	public GameObject tryAgainCallbackTarget;
	
	/// <summary>
	/// Message sent by onClosePressed, with true when the saved hero differs from the one active at
	/// Start and false otherwise.
	/// </summary>
	[HideInInspector]
	public string closedCallback;
	[HideInInspector]
	public GameObject closeCallbackTarget;
	
	public GameObject wrapper;
	
	public CharRandomIdleAnim[] charAnims;
	
	public GameObject closeButton;
	public GameObject upgradesButton;
	public GameObject goalsButton;
	public GameObject endGameGoalsButton;
	public CCText upgradesCountText;
	public GameObject upgradesCount;
	public GameObject cherriesButton;
	public GameObject melonsButton;
	public GameObject tryAgainButton;
	public CCText tryAgainButtonLabel;
	public GameObject homeButton;
	public CCText charName;
	public BonusGroup bonusGroup;
	public CCText levelRequired;
	public UnlockButton unlockButton;
	public GameObject selectHeroButton;
	public GameObject selectHeroBtnBg;
	public CCText selectHeroText;
	private bool animatingSwitchHero = false;
	public CCText chooseHeroText;
	public CCText upgradesText;
	public CCText bonusText;
	
	public static event Action<string> changeHero;
	
	/// <summary>
	/// Hero id captured in Start and compared on close to report whether the selection changed.
	/// </summary>
	private string startingHeroId;
	/// <summary>
	/// Id of the hero centred in the slider. Only onChangeBigHero sets it, and every setup method
	/// and both animation toggles read it.
	/// </summary>
	private string currentHeroId;
	
	[HideInInspector]
	public LevelController levelController;
	
	[HideInInspector]
	public bool fromSummary = false;
	
	/// <summary>
	/// Keeps onHomePressed from running twice, for example on a tap followed by Escape, which would
	/// load the scene twice.
	/// </summary>
	private bool homePressed = false;
	
	// Use this for initialization
	void Start() 
	{
		// Marks this popup as the active screen. Update reacts to Escape only while this value is
		// in place, and the child-popup close callbacks put it back.
		Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);
		
		chooseHeroText.Font = FontLocalizer.getFont();
		chooseHeroText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		chooseHeroText.Text = Localizer.getString("chooseHero_chooseHero");
		
		upgradesText.Font = FontLocalizer.getFont();
		upgradesText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		upgradesText.Text = Localizer.getString("chooseHero_upgrades");
		
		levelRequired.Font = FontLocalizer.getFont();
		levelRequired.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		
		bonusText.Font = FontLocalizer.getFont();
		bonusText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		bonusText.Text = Localizer.getString("bonusPopup_bonus") + ":";
		
		selectHeroText.Font = FontLocalizer.getFont();
		selectHeroText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		
		Camera hudCam = Utils.getCamera("HudCam");
		
		// Summary layout: hides close, upgrades and the badge, and registers the home, try-again
		// and end-game goals buttons. OnDestroy removes those three under the same condition.
		if(fromSummary) {
			closeButton.SetActive(false);
			upgradesButton.SetActive(false);
			upgradesCount.SetActive(false);
			goalsButton.SetActive(false);
			homeButton.SetActive(true);
			tryAgainButton.SetActive(true);
			endGameGoalsButton.SetActive(true);
			
			tryAgainButtonLabel.Font = FontLocalizer.getFont();
			tryAgainButtonLabel.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
			tryAgainButtonLabel.Text = Localizer.getString("endGame_tryAgain");
			
			InteractionUtils.addObject(homeButton, "onHomePressed", gameObject, hudCam);
			InteractionUtils.addObject(tryAgainButton, "onTryAgainPressed", gameObject, hudCam);
			InteractionUtils.addObject(endGameGoalsButton, "onGoalsPressed", gameObject, hudCam);
		}
		else {
			// The badge is only counted in the normal layout, because the summary layout hides it.
			calcUpgradesCount();
		}
		
		startingHeroId = Configuration.currentCharacterId();
		
		InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, hudCam);
		InteractionUtils.addObject(upgradesButton, "onUpgradesPressed", gameObject, hudCam);
		InteractionUtils.addObject(unlockButton.gameObject, "onUnlockPressed", gameObject, hudCam);
		InteractionUtils.addObject(selectHeroButton, "onSelectHeroButtonPressed", gameObject, hudCam);
		InteractionUtils.addObject(goalsButton, "onGoalsPressed", gameObject, hudCam);
		InteractionUtils.addObject(cherriesButton, "onStorePressed", gameObject, hudCam);
		InteractionUtils.addObject(melonsButton, "onStorePressed", gameObject, hudCam);
		
		// This subscription is the only thing that sets currentHeroId. OnDestroy must remove it
		// because the event is static.
		SlidingIcons.changeBigHero += onChangeBigHero;
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Escape closes the popup in the normal layout, but only while the close button is
		// visible. In the summary layout it goes home.
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_CHOOSE_CHAR)
		{
			if(!fromSummary)
			{
				if(closeButton.activeInHierarchy)
				{
					onClosePressed();
				}
			}
			else
			{
				onHomePressed();
			}
		}
	}
	
	private void fireBugChangeEvent(string bugId) {
		if(changeHero != null){ 
			changeHero(bugId);
		}
	}

	/// <summary>
	/// Counts upgrades that the player's real level has unlocked, that are below MAX_UPGRADES, and
	/// whose Upgrades.calcPrice cost the current cherries can pay. Example: with 150 cherries, one
	/// unlocked upgrade at max level and another costing 100, the badge shows 1. A zero count stops
	/// the pulse and hides the badge; otherwise the badge is shown and the pulse loop starts.
	/// </summary>
	private void calcUpgradesCount()
	{
		int upgradesCount = 0;
		
		for(int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++)
		{
			int upgradeReqLevel = (int)Upgrades.REQUIRED_LEVEL[Upgrades.UPGRADE_IDS[i]];
			if(LevelUtils.getRealLevel() >= upgradeReqLevel)
			{
				int currentUpgradeLevel = Configuration.upgrade(Upgrades.UPGRADE_IDS[i]);
				int basePrice = (int)Upgrades.PRICE_BASE[Upgrades.UPGRADE_IDS[i]];
				if(currentUpgradeLevel < Upgrades.MAX_UPGRADES)
				{
					int price = Upgrades.calcPrice(basePrice, currentUpgradeLevel);
					if(Configuration.cherries() >= price)
					{
						upgradesCount++;
					}
				}
			}
		}
		
		upgradesCountText.Text = upgradesCount.ToString();
		if(upgradesCount == 0){
			iTween.Stop(this.upgradesCount);
			this.upgradesCount.SetActive(false);
		}
		else {
			this.upgradesCount.SetActive(true);
			startScaleUp();
		}
	}
	
	/// <summary>
	/// Sets lastScreen back to the main screen and removes the popup before the close callback
	/// reports whether the hero changed.
	/// </summary>
	void onClosePressed() 
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);
		SoundManager.playButton();
		PopupManager.instance.removePopup(gameObject);
		
		if(Configuration.currentCharacterId() != startingHeroId) 
		{
			closeCallbackTarget.SendMessage(closedCallback, true);
		}
		else{
			closeCallbackTarget.SendMessage(closedCallback, false);
		}
	}
	
	public void onUpgradesPressed() 
	{
		if(animatingSwitchHero) return;
		
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		// Opens the upgrades popup with onUpgradesClosed as its close message, then hides this
		// popup until that message arrives.
		PopupManager.instance.showUpgradesPopup("onUpgradesClosed", gameObject, false, null, false, string.Empty, null);
		deactivatePopup();
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_CHOOSE_CHAR;
		FlurryAnalytics.logEvent(FlurryEvents.UPGRADES_TAPPED, parameters);
	}
	
	/// <summary>
	/// Undoes the hide done when upgrades opened and recounts the badge, since cherries may have
	/// been spent.
	/// </summary>
	public void onUpgradesClosed() 
	{
		reactivatePopup();
		Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);
		
		if(!fromSummary)
		{
			calcUpgradesCount();
		}
	}
	
	/// <summary>
	/// Refreshes every hero-dependent control in order: name, bonuses, select button, unlock
	/// controls. Each step looks up currentHeroId on its own.
	/// </summary>
	private void switchHeroData() 
	{
		setupCharName();
		setupCharBonus();
		setupSelectHeroButton();
		setupUnlockButton();
	}
	
	private void setupCharName() 
	{
		string currentBugID = currentHeroId;
		Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[currentBugID];
		charName.Text = (string)ht["name"];
	}
	
	/// <summary>
	/// Keeps only positive bonusMagnet and bonusFlash values. When neither is positive, the bonus
	/// group is hidden rather than set up with an empty dictionary.
	/// </summary>
	private void setupCharBonus()
	{
		string currentBugID = currentHeroId;
		Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[currentBugID];
		
		Dictionary<string, int> bonus = new Dictionary<string, int>();
		
		bonusGroup.gameObject.SetActive(true);
		if ((int)ht["bonusMagnet"] > 0)
		{
			bonus.Add("bonusMagnet", (int)ht["bonusMagnet"]);
		}
		if ((int)ht["bonusFlash"] > 0)
		{
			bonus.Add("bonusFlash", (int)ht["bonusFlash"]);
		}
		
		if (bonus.Count == 0)
		{
			bonusGroup.gameObject.SetActive(false);
		}
		else
		{
			bonusGroup.setupBonuses(bonus);
		}
	}
	
	/// <summary>
	/// A hero that is owned, or unlocked by default, shows the select button and hides the price
	/// and level label. A locked hero shows the unlock button priced in its own currency.
	/// </summary>
	private void setupUnlockButton() 
	{
		string currentBugID = currentHeroId;
		Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[currentBugID];
		if(Configuration.unlockedCharacter(currentBugID) || (bool)ht["unlockedDefault"]) 
		{
			levelRequired.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
			selectHeroButton.SetActive(true);
			
			if(!fromSummary)
			{
				// Recounting here keeps the badge in step after an unlock has spent cherries.
				calcUpgradesCount();
			}
		}
		else 
		{
			// The level label appears only when levelReq is above 1 and above the real level.
			// Example: levelReq 5 at level 3 shows the localized text with 5; levelReq 5 at level
			// 5 hides it.
			if((int)ht["levelReq"] > 1 && (int)ht["levelReq"] > LevelUtils.getRealLevel()) {
				levelRequired.gameObject.SetActive(true);
				levelRequired.Text = Localizer.getString("chooseHero_requiredLevel", new string[]{ht["levelReq"].ToString()});
			}
			else {
				levelRequired.gameObject.SetActive(false);
			}
			selectHeroButton.SetActive(false);
			unlockButton.gameObject.SetActive(true);
			
			unlockButton.setupUnlock((string)ht["currency"], (int)ht["price"]);
		}
	}

	/// <summary>
	/// The real level must reach levelReq, or the level label shakes instead. With enough of the
	/// hero's currency, the price is subtracted, the unlock is saved and logged, and
	/// setupUnlockButton switches to the select button. Without enough, the store opens and this
	/// popup hides. A currency other than melons or cherries does nothing.
	/// </summary>
	void onUnlockPressed() 
	{
		if(animatingSwitchHero) return;
		SoundManager.playButton();
		
		string currentBugID = currentHeroId;
		Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[currentBugID];
		
		if((int)ht["levelReq"] <= LevelUtils.getRealLevel()){
			int price = (int)ht["price"];
			if ((string)ht["currency"] == "melons")
			{
				if(Configuration.melons() >= price) {
					Configuration.melons(Configuration.melons() - price);
					Configuration.unlockedCharacter(currentBugID, true);
					onCharUnclocked(currentBugID);
					setupUnlockButton();
				}
				else {
					PopupManager.instance.hudCam = Utils.getCamera("HudCam");
					// The store receives true for melons and false for cherries; onStoreClosed
					// restores this popup when the store closes.
					PopupManager.instance.showStorePopup("onStoreClosed", gameObject, true);
					deactivatePopup();
				}
			}
			else if ((string)ht["currency"] == "cherries")
			{
				if(Configuration.cherries() >= price) {
					Configuration.cherries(Configuration.cherries() - price);
					Configuration.unlockedCharacter(currentBugID, true);
					onCharUnclocked(currentBugID);
					setupUnlockButton();
				}
				else {
					PopupManager.instance.hudCam = Utils.getCamera("HudCam");
					PopupManager.instance.showStorePopup("onStoreClosed", gameObject, false);
					deactivatePopup();
				}
			}
		}
		else {
			iTween.ShakePosition(levelRequired.gameObject, 
					new Hashtable(){
						{"x", 0.5f},
						{"time", 0.2f},
						{"easetype", "linear"}
					});
		}
	}
	
	void onCharUnclocked(string bugID)
	{
		Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[bugID];
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[FlurryEvents.CHAR_UNLOCKED] = ht["name"].ToString();
		FlurryAnalytics.logEvent(FlurryEvents.CHAR_UNLOCKED, parameters);
	}
	
	private void setupSelectHeroButton() 
	{
		string currentBugID = currentHeroId;
		// Shows a greyed "selected" state when the centred hero is already the saved one, and a
		// white "select" state otherwise.
		if(currentBugID == Configuration.currentCharacterId()) 
		{
			selectHeroText.Text = Localizer.getString("chooseHero_selected");
			selectHeroText.Color = new Color(0.5f, 0.5f, 0.5f);
			
			selectHeroBtnBg.renderer.material.color = new Color(0.25f, 0.25f, 0.25f);
		}
		else {
			selectHeroText.Text = Localizer.getString("chooseHero_select");
			selectHeroText.Color = new Color(1.0f, 1.0f, 1.0f);
			
			selectHeroBtnBg.renderer.material.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
	
	/// <summary>
	/// Saves the centred hero as current, raises changeHero, then refreshes the button so it greys
	/// out. In the summary layout, the LevelController on GameMainScript is also told to update its
	/// character.
	/// </summary>
	private void onSelectHeroButtonPressed()
	{
		string currentBugID = currentHeroId;
		Configuration.currentCharacterId(currentBugID);
		fireBugChangeEvent(currentBugID);
		
		setupSelectHeroButton();
		
		if(fromSummary)
		{
			GameObject go = GameObject.Find("GameMainScript");
			LevelController controller = go.GetComponent<LevelController>();
			controller.updateCharacter();
		}
	}
	
	void onChangeBigHero(string heroId) 
	{
		currentHeroId = heroId;
		switchHeroData();
	}
	
	/// <summary>
	/// startScaleUp and startScaleDown call each other through iTween's onComplete, giving an
	/// endless pulse: 0.5 s down to 0.8 scale, then 1 s elastic back to 1.0. Only iTween.Stop on
	/// the badge ends the loop.
	/// </summary>
	private void startScaleUp() {
		iTween.ScaleTo(upgradesCount, 
				new Hashtable(){
					{"x", 0.8f},
					{"y", 0.8f},
					{"z", 0.8f},
					{"time", 0.5f},
					{"easetype", "easeInBack"},
					{"onComplete", "onScaledUp"},
					{"onCompleteTarget", gameObject}
				});
	}

	private void onScaledUp() {
		startScaleDown();
	}
	
	private void startScaleDown() {
		iTween.ScaleTo(upgradesCount, 
				new Hashtable(){
					{"x", 1.0f},
					{"y", 1.0f},
					{"z", 1.0f},
					{"time", 1},
					{"easetype", "easeOutElastic"},
					{"onComplete", "onScaledDown"},
					{"onCompleteTarget", gameObject}
				});
	}

	private void onScaledDown() {
		startScaleUp();
	}
	
	/// <summary>
	/// Stops the pulse and resets the badge scale so a later restart begins from normal size. Also
	/// hides the wrapper and disables the idle animation of the centred hero only.
	/// </summary>
	private void deactivatePopup() 
	{
		iTween.Stop(upgradesCount);
		upgradesCount.transform.localScale = Vector3.one;
		
		wrapper.SetActive(false);
		for(int i=0; i<charAnims.Length; i++) 
		{
			if(charAnims[i].charId == currentHeroId) 
			{
				charAnims[i].enable(false);
				break;
			}
		}		
	}
	
	/// <summary>
	/// Restores the wrapper and the centred hero's idle animation but does not restart the badge
	/// pulse; the upgrades and store callbacks restart it through calcUpgradesCount.
	/// </summary>
	private void reactivatePopup() 
	{
		wrapper.SetActive(true);
		for(int i=0; i<charAnims.Length; i++) 
		{
			if(charAnims[i].charId == currentHeroId) 
			{
				charAnims[i].enable(true);
				break;
			}
		}
	}

	public void onStorePressed() 
	{
		// Hides this popup before opening the store, whose onStoreClosed message reverses it.
		deactivatePopup();
		
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showStorePopup("onStoreClosed", gameObject, false);
	}
	
	private void onStoreClosed() 
	{
		print("onStoreClosed");
		reactivatePopup();
		Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);

		if(!fromSummary)
		{
			calcUpgradesCount();
		}
	}
	
	public void onGoalsPressed() 
	{
		deactivatePopup();
		
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		// onGoalsClosed only reactivates and restores lastScreen; it does not recount the badge.
		PopupManager.instance.showGoalsPopup("onGoalsClosed", gameObject);
	}
	
	private void onGoalsClosed() 
	{
		reactivatePopup();
		Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);
	}
	
	public void onTryAgainPressed() 
	{
		SoundManager.playButton();
		// Sends the try-again message before removing the popup, then logs the tap.
		tryAgainCallbackTarget.SendMessage(tryAgainCallback);
		PopupManager.instance.removePopup(gameObject);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_CHOOSE_CHAR;
		FlurryAnalytics.logEvent(FlurryEvents.TRY_AGAIN_TAPPED, parameters);
	}
	
	public void onHomePressed() 
	{
		if(!homePressed)
		{
			homePressed = true;
			SoundManager.playButton();
			
			// The home-button ad is flagged only when ads are not removed and an interstitial is
			// ready.
			if(!Configuration.adsRemoved() && Heyzap.HZInterstitialAd.IsAvailable())
			{
				Configuration.SHOW_HOME_BUTTON_AD = true;
			}
			
			PopupManager.instance.removePopup(gameObject);
			// The loading screen is turned on before the synchronous load of Scenes.GAME.
			levelController.loadingScreen.SetActive(true);
			
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_CHOOSE_CHAR;
			FlurryAnalytics.logEvent(FlurryEvents.HOME_TAPPED, parameters);
			
			Application.LoadLevel(Scenes.GAME);
		}
	}
	
	/// <summary>
	/// Unregisters the buttons that Start registered, including the summary-only ones when
	/// fromSummary is set. Also detaches from the static changeBigHero event so it no longer calls
	/// into this destroyed popup.
	/// </summary>
	void OnDestroy()
	{
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(upgradesButton);
		InteractionUtils.removeObject(unlockButton.gameObject);
		InteractionUtils.removeObject(selectHeroButton);
		InteractionUtils.removeObject(goalsButton);
		InteractionUtils.removeObject(cherriesButton);
		InteractionUtils.removeObject(melonsButton);
		
		if(fromSummary)
		{
			InteractionUtils.removeObject(homeButton);
			InteractionUtils.removeObject(tryAgainButton);
			InteractionUtils.removeObject(endGameGoalsButton);
		}
		
		SlidingIcons.changeBigHero -= onChangeBigHero;
	}
}
