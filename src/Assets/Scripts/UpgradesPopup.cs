/*
 * Start sets lastScreen to the upgrades screen and, depending on fromSummary, shows either the try
 * again, home and heroes buttons or only close. It registers only the buttons it shows, and
 * OnDestroy unregisters the same set. All handlers share one pressed flag, so only the first press
 * of any button acts. Escape, while this popup holds lastScreen, counts as home from the summary
 * and as close otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

// Holds the UpgradeGroup/UpgradeLightning rows (children of the scroller; each row's
// scroller field points at it). From the summary it offers try again, home and heroes;
// otherwise (over a hero chooser) a close button.
public class UpgradesPopup : MonoBehaviour
{
	/// <summary>
	/// All hidden fields are read in Start or in the handlers, so they must be set before the
	/// popup's first frame. levelController is needed only on the summary path.
	/// </summary>
	[HideInInspector]
	public string closedCallback;
	[HideInInspector]
	public GameObject closeCallbackTarget;
	[HideInInspector]
	public LevelController levelController;
	[HideInInspector]
	public bool fromSummary = false;
	[HideInInspector]
	public string tryAgainCallback;
	[HideInInspector]
	public GameObject tryAgainCallbackTarget;

	public VerticalScroller scroller;
	public CCText upgradesText;

	public GameObject closeButton;
	public GameObject tryAgainButton;
	public CCText tryAgainText;
	public GameObject homeButton;
	public GameObject heroesButton;
	public CCText heroesText;

	/// <summary>
	/// One flag for every button, so that, for example, tapping home after try again does nothing.
	/// </summary>
	private bool pressed = false;

	void Start()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_UPGRADES);

		upgradesText.Font = FontLocalizer.getFont();
		upgradesText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		upgradesText.Text = Localizer.getString("chooseHero_upgrades");

		Camera hudCam = Utils.getCamera("HudCam");

		if(fromSummary)
		{
			closeButton.SetActive(false);
			tryAgainButton.SetActive(true);
			homeButton.SetActive(true);
			heroesButton.SetActive(true);

			tryAgainText.Font = FontLocalizer.getFont();
			tryAgainText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
			tryAgainText.Text = Localizer.getString("endGame_tryAgain");

			heroesText.Font = FontLocalizer.getFont();
			heroesText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
			heroesText.Text = Localizer.getString("chooseHero_chooseHero");

			InteractionUtils.addObject(tryAgainButton, "onTryAgainPressed", gameObject, hudCam);
			InteractionUtils.addObject(homeButton, "onHomePressed", gameObject, hudCam);
			InteractionUtils.addObject(heroesButton, "onHeroesPressed", gameObject, hudCam);
		}
		else
		{
			tryAgainButton.SetActive(false);
			homeButton.SetActive(false);
			heroesButton.SetActive(false);

			InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, hudCam);
		}
	}

	void Update()
	{
		// rows open the store over this popup: its drags must not scroll the rows
		scroller.stopIt(Configuration.lastScreen() != FlurryEvents.SCREEN_UPGRADES);

		// Only acts while no other screen has taken lastScreen, so Escape in the store or the hero
		// chooser leaves this popup alone.
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_UPGRADES)
		{
			if(fromSummary)
			{
				onHomePressed();
			}
			else
			{
				onClosePressed();
			}
		}
	}

	public void onClosePressed()
	{
		if(pressed) return;
		pressed = true;

		SoundManager.playButton();
		if(closeCallbackTarget != null && !string.IsNullOrEmpty(closedCallback))
		{
			closeCallbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);
		}
		PopupManager.instance.removePopup(gameObject);
	}

	public void onTryAgainPressed()
	{
		if(pressed) return;
		pressed = true;

		SoundManager.playButton();
		if(tryAgainCallbackTarget != null && !string.IsNullOrEmpty(tryAgainCallback))
		{
			// Unlike close, this uses the default SendMessage option, which requires a receiver on
			// the target.
			tryAgainCallbackTarget.SendMessage(tryAgainCallback);
		}
		PopupManager.instance.removePopup(gameObject);

		// The event is logged after the popup is queued for removal and tags the session source as
		// the upgrades screen.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_UPGRADES;
		FlurryAnalytics.logEvent(FlurryEvents.TRY_AGAIN_TAPPED, parameters);
	}

	public void onHomePressed()
	{
		if(pressed) return;
		pressed = true;

		SoundManager.playButton();

		// Only queues the interstitial when one is ready now. TitleMain shows it after the reload,
		// unless ads were removed in the meantime.
		if(!Configuration.adsRemoved() && Heyzap.HZInterstitialAd.IsAvailable())
		{
			Configuration.SHOW_HOME_BUTTON_AD = true;
		}

		PopupManager.instance.removePopup(gameObject);
		// Shows the loading screen before the game scene is loaded again.
		levelController.loadingScreen.SetActive(true);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_UPGRADES;
		FlurryAnalytics.logEvent(FlurryEvents.HOME_TAPPED, parameters);

		Application.LoadLevel(Scenes.GAME);
	}

	public void onHeroesPressed()
	{
		if(pressed) return;
		pressed = true;

		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		// Opens the hero chooser with an empty closed callback, this object as target, and the
		// summary's try-again callback and target handed on. This popup is not removed.
		PopupManager.instance.showChooseBugPopup(string.Empty, gameObject, true, levelController, true, tryAgainCallback, tryAgainCallbackTarget);
	}

	void OnDestroy()
	{
		// Unregisters exactly the buttons that Start registered for the same fromSummary value.
		if(fromSummary)
		{
			InteractionUtils.removeObject(tryAgainButton);
			InteractionUtils.removeObject(homeButton);
			InteractionUtils.removeObject(heroesButton);
		}
		else
		{
			InteractionUtils.removeObject(closeButton);
		}
	}
}
