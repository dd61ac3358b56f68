/*
 * Shows a popup of saved single-run and lifetime game statistics. Start first records the
 * statistics screen as the last screen. It then gives every label and value text the localized
 * font and a material set: shadow plus black outline for the three headings, the smooth material
 * for the rest. Labels get localized strings and values are read from Configuration. Start ends by
 * registering the close and leaderboard buttons for taps through the HudCam camera, and OnDestroy
 * unregisters both. Update maps Escape to close, but only while the recorded last screen is still
 * this popup.
 */
using UnityEngine;
using Prime31;

public class StatisticsPopup : MonoBehaviour {
	
	/// <summary>
	/// Name of the method sent through SendMessage to callbackTarget on close; onClosePressed sends
	/// it unconditionally, so both must be set before the popup can be closed.
	/// </summary>
	public string closedCallback;
	public GameObject callbackTarget;
	
	public GameObject closeButton;
	public GameObject leaderboardButton;
	
	/// <summary>
	/// Value texts filled from Configuration in Start; the two distance values are wrapped in a
	/// localized meters string.
	/// </summary>
	public CCText highestScoreText;
	public CCText longestRunText;
	public CCText mostCherriesText;
	public CCText totalGamesText;
	public CCText totalDistanceText;
	public CCText totalCherriesText;
	
	/// <summary>
	/// Static captions whose text comes from localized keys.
	/// </summary>
	public CCText statisticsLabel;
	public CCText singleRunLabel;
	public CCText highestScoreLabel;
	public CCText longestRunLabel;
	public CCText mostCherriesLabel;
	public CCText lifetimeLabel;
	public CCText totalGamesLabel;
	public CCText totalDistanceLabel;
	public CCText totalCherriesLabel;
	
	void Start () {
		// Recording the screen here is what makes the Escape check in Update work: once another
		// screen records itself, Escape no longer closes this popup.
		Configuration.lastScreen(FlurryEvents.SCREEN_STATISTICS);

		statisticsLabel.Font = FontLocalizer.getFont();
		// Heading labels use a shadow and outline pair, while the row labels below use the single
		// smooth material.
		statisticsLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		statisticsLabel.Text = Localizer.getString("statistics_statistics");
		
		singleRunLabel.Font = FontLocalizer.getFont();
		singleRunLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		singleRunLabel.Text = Localizer.getString("statistics_singleRunLabel");
		
		highestScoreLabel.Font = FontLocalizer.getFont();
		highestScoreLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		highestScoreLabel.Text = Localizer.getString("statistics_highestScoreLabel");

		longestRunLabel.Font = FontLocalizer.getFont();
		longestRunLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		longestRunLabel.Text = Localizer.getString("statistics_longestRunLabel");

		mostCherriesLabel.Font = FontLocalizer.getFont();
		mostCherriesLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		mostCherriesLabel.Text = Localizer.getString("statistics_mostCherriesLabel");

		lifetimeLabel.Font = FontLocalizer.getFont();
		lifetimeLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		lifetimeLabel.Text = Localizer.getString("statistics_lifetimeLabel");

		totalGamesLabel.Font = FontLocalizer.getFont();
		totalGamesLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalGamesLabel.Text = Localizer.getString("statistics_totalGamesLabel");

		totalDistanceLabel.Font = FontLocalizer.getFont();
		totalDistanceLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalDistanceLabel.Text = Localizer.getString("statistics_totalDistanceLabel");

		totalCherriesLabel.Font = FontLocalizer.getFont();
		totalCherriesLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalCherriesLabel.Text = Localizer.getString("statistics_totalCherriesLabel");
		
		
		highestScoreText.Font = FontLocalizer.getFont();
		highestScoreText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		// Numbers are formatted by Utils.intToString rather than here.
		highestScoreText.Text = Utils.intToString(Configuration.highestScore());
		
		longestRunText.Font = FontLocalizer.getFont();
		longestRunText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		// The run length is the only substitution argument of the localized meters string, so the
		// unit and word order come from the localization data.
		longestRunText.Text = Localizer.getString("statistics_longestRunMeters", new string[]{Utils.intToString(Configuration.longestRun())});

		mostCherriesText.Font = FontLocalizer.getFont();
		mostCherriesText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		mostCherriesText.Text = Utils.intToString(Configuration.mostCherries());
		
		totalGamesText.Font = FontLocalizer.getFont();
		totalGamesText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalGamesText.Text = Utils.intToString(Configuration.totalGames());

		totalDistanceText.Font = FontLocalizer.getFont();
		totalDistanceText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalDistanceText.Text = Localizer.getString("statistics_totalDistanceMeters", new string[]{Utils.intToString(Configuration.totalDistance())});

		totalCherriesText.Font = FontLocalizer.getFont();
		totalCherriesText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		totalCherriesText.Text = Utils.intToString(Configuration.totalCherries());
		
		// Method names are passed as strings, so they must match the handler names below exactly.
		InteractionUtils.addObject(closeButton, "onClosePressed", this.gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(leaderboardButton, "onLeaderboardPressed", this.gameObject, Utils.getCamera("HudCam"));
	}
	
	/// <summary>
	/// The callback is sent before PopupManager removes the popup, so the target is notified while
	/// this object still exists.
	/// </summary>
	public void onClosePressed(){
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback);
		PopupManager.instance.removePopup(this.gameObject);
	}

	public void onLeaderboardPressed(){
		print("onLeaderboardPressed");
		SoundManager.playButton();
		// Opens the leaderboard under the "score" key; the popup stays open behind it.
		AchievementsAndScoresOperations.instance.openLeadeboard("score");
	}
	
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_STATISTICS) {
			onClosePressed();
		} 
	}
	
	void OnDestroy() {
		// Pairs with the two addObject calls in Start.
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(leaderboardButton);
	}
	
}
