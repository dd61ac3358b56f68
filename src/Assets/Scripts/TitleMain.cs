/*
 * Awake applies the sound setting and starts the localization, balance and goals loaders. Start
 * adds the mediation and server-time requests, waits a frame, then subscribes onPreloaded before
 * GPU preloading begins. onPreloaded either starts the run at once or shows the title, then may
 * show the queued interstitial, the daily bonus popup, and the rate popup. Every popup opened here
 * reports back through onPopupClosed, which restores lastScreen and the title.
 */
using UnityEngine;
using System.Collections;

// The game's start and title screen, on "TitleMainScript" in the game scene: starts the loaders,
// then shows the title whose buttons open the run and the screens; after "try again" it runs at once.
public class TitleMain : MonoBehaviour
{
	public Localizer localizer;
	public BalanceLoaderOperations balanceLoader;
	public GoalsOperations goalsLoader;

	public GameObject titleScreen;
	public GameObject playButton;
	public GameObject menuButton;
	public GameObject chooseBugButton;
	public GameObject coinButton;
	public GameObject friendsButton;

	private const int DAILY_BONUS_MELONS = 1;
	/// <summary>
	/// Because this is static, it survives scene reloads: the rate popup is offered at most once
	/// per process, and never once ratePressed is set.
	/// </summary>
	private static bool rateAsked = false;

	void Awake()
	{
		AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
		StartCoroutine(localizer.loadLocalisationXML());
		StartCoroutine(balanceLoader.loadBalanceDataXML());
		StartCoroutine(goalsLoader.loadGoalsDataXML());
		// The title stays hidden until preloading finishes, and onPreloaded decides whether to
		// show it.
		titleScreen.SetActive(false);
	}

	IEnumerator Start()
	{
		StartCoroutine(AdMediationLoader.instance.loadMediationXML());
		StartCoroutine(ServerTime.instance.askForTime());
		yield return null;
		// Subscribes before preloadGPU starts, so a completion raised during its first step still
		// reaches onPreloaded.
		GPULoader.donePreloadingEvent += onPreloaded;
		StartCoroutine(GPULoader.instance.preloadGPU());
	}

	void onPreloaded()
	{
		// Unsubscribes first, so any later preload event in this scene cannot run the title logic
		// again.
		GPULoader.donePreloadingEvent -= onPreloaded;
		if (Configuration.tryAgain())
		{
			Configuration.tryAgain(false);
			onPlayPressed();
			return;
		}
		showTitle();

		// going home asked for the interstitial: shown once, when the title comes up
		if (Configuration.SHOW_HOME_BUTTON_AD)
		{
			Configuration.SHOW_HOME_BUTTON_AD = false;
			if (!Configuration.adsRemoved())
				Heyzap.HZInterstitialAd.Show();
		}

		// The bonus time is stored from the local clock, while ServerTime was only requested in
		// Start.
		int now = (int)Utils.getTimeStamp(System.DateTime.Now);
		// GET_MELONS grants 1 melon and records the time, and RESET only records the time. Any
		// other state leaves the timestamp as it is.
		if (BonusSystem.bonusState == BonusState.GET_MELONS)
		{
			Configuration.bonusTimestamp(now);
			PopupManager.instance.showBonusPopup(DAILY_BONUS_MELONS, "onPopupClosed", gameObject);
			// The title is hidden while the popup is open, and onPopupClosed shows it again.
			titleScreen.SetActive(false);
		}
		else if (BonusSystem.bonusState == BonusState.RESET)
		{
			Configuration.bonusTimestamp(now);
		}

		// The !PopupManager.isPopupActive() check keeps the rate popup from stacking over the
		// bonus popup. It needs at least one finished game and no earlier rate tap.
		if (!rateAsked && PlayerPrefs.GetInt("ratePressed", 0) == 0 && Configuration.totalGames() > 0 && !PopupManager.isPopupActive())
		{
			rateAsked = true;
			PopupManager.instance.showRatePopup("onPopupClosed", gameObject);
			titleScreen.SetActive(false);
		}
	}

	void showTitle()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);
		titleScreen.SetActive(true);
		Camera hudCam = Utils.getCamera("HudCam");
		InteractionUtils.addObject(playButton, "onPlayPressed", gameObject, hudCam);
		InteractionUtils.addObject(menuButton, "onMenuPressed", gameObject, hudCam);
		InteractionUtils.addObject(chooseBugButton, "onChooseBugPressed", gameObject, hudCam);
		InteractionUtils.addObject(coinButton, "onCoinPressed", gameObject, hudCam);
		InteractionUtils.addObject(friendsButton, "onFriendsPressed", gameObject, hudCam);
	}

	void onPlayPressed()
	{
		// Unregisters the title buttons so taps during the camera animation do nothing. Unlike the
		// other buttons, no click sound plays here.
		removeButtons();
		titleScreen.SetActive(false);
		LevelController.instance.playBeginLevelCameraAnim();
	}

	void onMenuPressed()
	{
		SoundManager.playButton();
		titleScreen.SetActive(false);
		PopupManager.instance.showMainMenu("onPopupClosed", gameObject);
	}

	void onChooseBugPressed()
	{
		SoundManager.playButton();
		titleScreen.SetActive(false);
		PopupManager.instance.showChooseBugPopup("onPopupClosed", gameObject, false, LevelController.instance, true, string.Empty, null);
	}

	void onCoinPressed()
	{
		SoundManager.playButton();
		titleScreen.SetActive(false);
		PopupManager.instance.showCoinPopup("onPopupClosed", gameObject, true);
	}

	void onFriendsPressed()
	{
		SoundManager.playButton();
		titleScreen.SetActive(false);
		PopupManager.instance.showFriendsPopup("onPopupClosed", gameObject);
	}

	void onPopupClosed()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);
		titleScreen.SetActive(true);
	}

	void removeButtons()
	{
		InteractionUtils.removeObject(playButton);
		InteractionUtils.removeObject(menuButton);
		InteractionUtils.removeObject(chooseBugButton);
		InteractionUtils.removeObject(coinButton);
		InteractionUtils.removeObject(friendsButton);
	}

	/// <summary>
	/// Unsubscribing here covers a scene change before preloading ends, which would otherwise leave
	/// a destroyed object on the static event.
	/// </summary>
	void OnDestroy()
	{
		GPULoader.donePreloadingEvent -= onPreloaded;
		removeButtons();
	}
}
