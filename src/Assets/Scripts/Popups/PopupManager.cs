using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	//---------------------------------------------
	//  Static instance
	//---------------------------------------------
	
	// Singleton pattern
	public static PopupManager instance;
	
	//---------------------------------------------
	//  Variables
	//---------------------------------------------
	
	private bool popupActive;
	
	//---------------------------------------------
	//  Instance variables: GameObjects
	//---------------------------------------------
	
	public GameObject mainMenuPrefab;
	public GameObject settingsPopupPrefab;
	public GameObject statisticsPopupPrefab;
	public GameObject pausePopupPrefab;
	public GameObject continuePopupPrefab;
	public GameObject yesNoPopupPrefab;
	public GameObject endGamePopupPrefab;
	public GameObject storePopupPrefab;
	public GameObject upgradesPopupPrefab;
	public GameObject goalsPopupPrefab;
	public GameObject completedGoalsPopupPrefab;
	public GameObject okPopupPrefab;
	public GameObject bonusPrefab;
	public GameObject freePopupPrefab;
	public GameObject coinSurprisePrefab;
	public GameObject chooseBugPopupPrefab;
	public GameObject friendsPopupPrefab;
	public GameObject treasureBoxPopupPrefab;
	public GameObject sharePopupPrefab;
	public GameObject loginPopupPrefab;
	public GameObject ratePopupPrefab;
	
	public Camera hudCam;
	
	//---------------------------------------------
	//  Instance variables: data
	//---------------------------------------------
	
	private float Z_ORDER = -4.0f;
	
	//---------------------------------------------
	//  List of pops
	//---------------------------------------------
	
	private List<GameObject> popups = new List<GameObject>();
	
	//---------------------------------------------
	/// <summary>
	/// Awake this instance.
	/// </summary>
	//---------------------------------------------
	
	void Awake () {
		if (instance) {
			print("Only one instance of the PopUpManager script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Determines if is popup active.
	/// </summary>
	/// <returns><c>true</c> if is popup active; otherwise, <c>false</c>.</returns>
	//---------------------------------------------
	
	public static bool isPopupActive() {
		return instance.popupActive;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the main menu.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showMainMenu(string closedCallback, GameObject callbackTarget) 
	{
		clearPopups();
		MainMenuPopup mainMenuPopup = mainMenuPrefab.GetComponent<MainMenuPopup>();
		mainMenuPopup.closedCallback = closedCallback;
		mainMenuPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(mainMenuPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the coin popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	/// <param name="clearPops">If set to <c>true</c> clear pops.</param>
	//---------------------------------------------
	
	public void showCoinPopup(string closedCallback, GameObject callbackTarget, bool clearPops)
	{
		if (clearPops)
		{
			clearPopups();
		}
		
		ScratchPopup coinSurprisePopup = coinSurprisePrefab.GetComponent<ScratchPopup>();
		coinSurprisePopup.closedCallback = closedCallback;
		coinSurprisePopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(coinSurprisePrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the choose bug popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="closeCallbackTarget">Close callback target.</param>
	/// <param name="fromSummary">If set to <c>true</c> from summary.</param>
	/// <param name="lvlController">Level controller.</param>
	/// <param name="clearPops">If set to <c>true</c> clear pops.</param>
	/// <param name="tryAgainCallback">Try again callback.</param>
	/// <param name="tryAgainCallbackTarget">Try again callback target.</param>
	//---------------------------------------------
	
	public void showChooseBugPopup(string closedCallback, GameObject closeCallbackTarget, bool fromSummary, LevelController lvlController, bool clearPops, string tryAgainCallback, GameObject tryAgainCallbackTarget) 
	{
		if (clearPops)
		{
			clearPopups();
		}

		HeroChooserPopup heroChooserPopup = chooseBugPopupPrefab.GetComponent<HeroChooserPopup>();
		heroChooserPopup.closedCallback = closedCallback;
		heroChooserPopup.closeCallbackTarget = closeCallbackTarget;
		heroChooserPopup.fromSummary = fromSummary;
		heroChooserPopup.levelController = lvlController;
		heroChooserPopup.tryAgainCallback = tryAgainCallback;
		heroChooserPopup.tryAgainCallbackTarget = tryAgainCallbackTarget;
		
		GameObject popup = Instantiate(chooseBugPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the settings popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showSettingsPopup(string closedCallback, GameObject callbackTarget) 
	{
		SettingsMenuPopup settingsPopup = settingsPopupPrefab.GetComponent<SettingsMenuPopup>();
		settingsPopup.closedCallback = closedCallback;
		settingsPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(settingsPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the statistics popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showStatisticsPopup(string closedCallback, GameObject callbackTarget) 
	{
		StatisticsPopup statsPopup = statisticsPopupPrefab.GetComponent<StatisticsPopup>();
		statsPopup.closedCallback = closedCallback;
		statsPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(statisticsPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the goals popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showGoalsPopup(string closedCallback, GameObject callbackTarget)
	{
		GoalsPopup goalsPopup = goalsPopupPrefab.GetComponent<GoalsPopup>();
		goalsPopup.closedCallback = closedCallback;
		goalsPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(goalsPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the completed goals popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showCompletedGoalsPopup(string closedCallback, GameObject callbackTarget)
	{
		CompletedGoalsPopup completedGoalsPopup = completedGoalsPopupPrefab.GetComponent<CompletedGoalsPopup>();
		completedGoalsPopup.closedCallback = closedCallback;
		completedGoalsPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(completedGoalsPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the store popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	/// <param name="scrollToMelons">If set to <c>true</c> scroll to melons.</param>
	//---------------------------------------------

	public void showStorePopup(string closedCallback, GameObject callbackTarget, bool scrollToMelons)
	{
		StorePopup storePopup = storePopupPrefab.GetComponent<StorePopup>();
		storePopup.closedCallback = closedCallback;
		storePopup.callbackTarget = callbackTarget;
		storePopup.scrollToMelons = scrollToMelons;
		
		GameObject popup = Instantiate(storePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the upgrades popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="closeCallbackTarget">Close callback target.</param>
	/// <param name="fromSummary">If set to <c>true</c> from summary.</param>
	/// <param name="lvlController">Level controller.</param>
	/// <param name="clearPops">If set to <c>true</c> clear pops.</param>
	/// <param name="tryAgainCallback">Try again callback.</param>
	/// <param name="tryAgainCallbackTarget">Try again callback target.</param>
	//---------------------------------------------

	public void showUpgradesPopup(string closedCallback, GameObject closeCallbackTarget, bool fromSummary, LevelController lvlController, bool clearPops, string tryAgainCallback, GameObject tryAgainCallbackTarget)
	{
		if (clearPops) 
		{
			clearPopups();
		}

		UpgradesPopup upgradesPopup = upgradesPopupPrefab.GetComponent<UpgradesPopup>();
		upgradesPopup.closedCallback = closedCallback;
		upgradesPopup.closeCallbackTarget = closeCallbackTarget;
		upgradesPopup.levelController = lvlController;
		upgradesPopup.fromSummary = fromSummary;
		upgradesPopup.tryAgainCallback = tryAgainCallback;
		upgradesPopup.tryAgainCallbackTarget = tryAgainCallbackTarget;
		
		GameObject popup = Instantiate(upgradesPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the pause popup.
	/// </summary>
	/// <param name="distancePassed">Distance passed.</param>
	/// <param name="cherries">Cherries.</param>
	/// <param name="redCherries">Red cherries.</param>
	/// <param name="greenCherries">Green cherries.</param>
	/// <param name="magnets">Magnets.</param>
	/// <param name="usedMelons">Used melons.</param>
	/// <param name="usedFlashes">Used flashes.</param>
	/// <param name="maxDistanceNoCherries">Max distance no cherries.</param>
	/// <param name="maxCombos">Max combos.</param>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showPausePopup(int distancePassed, int cherries, int redCherries, int greenCherries, int magnets, int usedMelons, int usedFlashes, int maxDistanceNoCherries, int maxCombos, string closedCallback, GameObject callbackTarget)
	{
		clearPopups();
		PausePopup pausePopup = pausePopupPrefab.GetComponent<PausePopup>();
		pausePopup.closedCallback = closedCallback;
		pausePopup.callbackTarget = callbackTarget;
		
		PauseGoals pauseGoals = pausePopupPrefab.GetComponent<PauseGoals>();
		pauseGoals.distancePassed = distancePassed;
		pauseGoals.cherries = cherries;
		pauseGoals.redCherries = redCherries;
		pauseGoals.greenCherries = greenCherries;
		pauseGoals.magnets = magnets;
		pauseGoals.usedMelons = usedMelons;
		pauseGoals.usedFlashes = usedFlashes;
		pauseGoals.maxDistanceNoCherries = maxDistanceNoCherries;
		pauseGoals.maxCombos = maxCombos;
		GameObject popup = Instantiate(pausePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the continue popup.
	/// </summary>
	/// <param name="melonsPrice">Melons price.</param>
	/// <param name="yesCallback">Yes callback.</param>
	/// <param name="noCallback">No callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	/// <param name="clearPops">If set to <c>true</c> clear pops.</param>
	//---------------------------------------------

	public void showContinuePopup(int melonsPrice, string yesCallback, string noCallback, GameObject callbackTarget, bool clearPops) 
	{
		if (clearPops) 
		{
			clearPopups();
		}
		
		ContinuePopup continuePopup = continuePopupPrefab.GetComponent<ContinuePopup>();
		continuePopup.priceMelons = melonsPrice;
		continuePopup.yesCallback = yesCallback;
		continuePopup.noCallback = noCallback;
		continuePopup.callbackTarget = callbackTarget;

		GameObject popup = Instantiate(continuePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the yes no popup.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="yesCallback">Yes callback.</param>
	/// <param name="noCallback">No callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	/// <param name="clearPops">If set to <c>true</c> clear pops.</param>
	//---------------------------------------------

	public void showYesNoPopup(string message, string yesCallback, string noCallback, GameObject callbackTarget, bool clearPops) 
	{
		if (clearPops) 
		{
			clearPopups();
		}
	
		YesNoPopup yesNoPopup = yesNoPopupPrefab.GetComponent<YesNoPopup>();
		yesNoPopup.message = message;
		yesNoPopup.yesCallback = yesCallback;
		yesNoPopup.noCallback = noCallback;
		yesNoPopup.callbackTarget = callbackTarget;

		GameObject popup = Instantiate(yesNoPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the ok popup.
	/// </summary>
	/// <returns>The ok popup.</returns>
	/// <param name="message">Message.</param>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public GameObject showOkPopup(string message, string closedCallback, GameObject callbackTarget) 
	{
		OkPopup okPopup = okPopupPrefab.GetComponent<OkPopup>();
		okPopup.message = message;
		okPopup.closedCallback = closedCallback;
		okPopup.callbackTarget = callbackTarget;

		GameObject popup = Instantiate(okPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;

		return popup;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the rate popup.
	/// </summary>
	/// <returns>The rate popup.</returns>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public GameObject showRatePopup(string closedCallback, GameObject callbackTarget) 
	{
		RatePopup ratePopup = ratePopupPrefab.GetComponent<RatePopup>();
		ratePopup.closedCallback = closedCallback;
		ratePopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(ratePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
		
		return popup;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the bonus popup.
	/// </summary>
	/// <param name="melonsToGive">Melons to give.</param>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showBonusPopup(int melonsToGive, string closedCallback, GameObject callbackTarget)
	{
		BonusPopup bonusPopup = bonusPrefab.GetComponent<BonusPopup>();
		bonusPopup.closedCallback = closedCallback;
		bonusPopup.callbackTarget = callbackTarget;
		bonusPopup.melonsToGive = melonsToGive;
		GameObject popup = Instantiate(bonusPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the free popup.
	/// </summary>
	/// <param name="isForRate">If set to <c>true</c> is for rate.</param>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showFreePopup(bool isForRate, string closedCallback, GameObject callbackTarget)
	{
		FreePopup freePopup = freePopupPrefab.GetComponent<FreePopup>();
		freePopup.closedCallback = closedCallback;
		freePopup.callbackTarget = callbackTarget;
		freePopup.isForRate = isForRate;
		
		GameObject popup = Instantiate(freePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the friends popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showFriendsPopup(string closedCallback, GameObject callbackTarget)
	{
		FriendsPopup friendsPopup = friendsPopupPrefab.GetComponent<FriendsPopup>();
		friendsPopup.closedCallback = closedCallback;
		friendsPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(friendsPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the end game popup.
	/// </summary>
	/// <param name="lvlContoller">Level contoller.</param>
	/// <param name="tryAgainCallback">Try again callback.</param>
	/// <param name="tryAgainCallbackTarget">Try again callback target.</param>
	//---------------------------------------------

	public void showEndGamePopup(LevelController lvlContoller, string tryAgainCallback, GameObject tryAgainCallbackTarget) 
	{
		clearPopups();
		EndGamePopup endGamePopup = endGamePopupPrefab.GetComponent<EndGamePopup>();
		endGamePopup.levelController = lvlContoller;
		endGamePopup.tryAgainCallback = tryAgainCallback;
		endGamePopup.tryAgainCallbackTarget = tryAgainCallbackTarget;
		
		GameObject popup = Instantiate(endGamePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the treasure box popup.
	/// </summary>
	/// <param name="boxes">Boxes.</param>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showTreasureBoxPopup(int boxes, string closedCallback, GameObject callbackTarget)
	{
		TreasureBoxPopup treasureBoxPopup = treasureBoxPopupPrefab.GetComponent<TreasureBoxPopup>();
		treasureBoxPopup.closedCallback = closedCallback;
		treasureBoxPopup.callbackTarget = callbackTarget;
		treasureBoxPopup.boxes = boxes;
		
		GameObject popup = Instantiate(treasureBoxPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}
	
	//---------------------------------------------
	/// <summary>
	/// Shows the end game login popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------

	public void showEndGameLoginPopup(string closedCallback, GameObject callbackTarget)
	{
		EndGameLoginPopup endGameLoginPopup = sharePopupPrefab.GetComponent<EndGameLoginPopup>();
		endGameLoginPopup.closedCallback = closedCallback;
		endGameLoginPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(sharePopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Shows the login popup.
	/// </summary>
	/// <param name="closedCallback">Closed callback.</param>
	/// <param name="callbackTarget">Callback target.</param>
	//---------------------------------------------
	
	public void showLoginPopup(string closedCallback, GameObject callbackTarget)
	{
		LoginPopup loginPopup = loginPopupPrefab.GetComponent<LoginPopup>();
		loginPopup.closedCallback = closedCallback;
		loginPopup.callbackTarget = callbackTarget;
		
		GameObject popup = Instantiate(loginPopupPrefab, new Vector3(0, 0, Z_ORDER - popups.Count * 2), Quaternion.identity) as GameObject;
		popups.Add(popup);
		
		popupActive = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Removes the popup.
	/// </summary>
	/// <param name="go">Go.</param>
	//---------------------------------------------
	
	public void removePopup(GameObject go) {
		
		for (int i = 0; i < popups.Count; i++) 
		{
			GameObject popup = popups[i];
			
			if (popup == go) 
			{
				// Destroy the popup
				Destroy(popup);
				
				// Remove it from the list
				popups.RemoveAt(i);
				break;
			}
		}
		
		if (popups.Count == 0)
		{
			popupActive = false;
		}
	}
	
	//---------------------------------------------
	/// <summary>
	/// Clears the popups.
	/// </summary>
	//---------------------------------------------
	
	public void clearPopups() {
		popupActive = false;
		for (int i = 0; i < popups.Count; i++) 
		{
			GameObject popup = popups[i];
			Destroy(popup);
		}
		
		// Clear the list
		popups.Clear();
	}
}
