/*
 * Login popup that slides its content in, fills in localized labels and the reward amount, and
 * offers a Google sign-in button and a close button. Each button handler reports back to the
 * opener by sending closedCallback to callbackTarget, then removes the popup through PopupManager.
 * The callback gets false when a login was started and true when the user just closed the popup.
 * Escape closes it only while the recorded last screen is this popup's.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class LoginPopup : MonoBehaviour {
	
	[HideInInspector]
	public string closedCallback;
	[HideInInspector]
	public GameObject callbackTarget;
	
	public GameObject content;
	public CCText titleText, connectText, rewardTitleText, rewardText;
	public GameObject reward;
				
	public GameObject googleButton, closeButton;
	
	public Character charScript;
	
	private void Start() {
		// Records this screen so that the Escape check in Update matches only while this popup is
		// the current screen.
		Configuration.lastScreen(FlurryEvents.SCREEN_LOGIN);
		
		iTween.MoveFrom(content, iTween.Hash("time", 0.5f, "y", -10, "easeType", "easeOutBack"));
		
		titleText.Font = FontLocalizer.getFont();
		titleText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		titleText.Text = Localizer.getString("loginPopup_title");
		
		connectText.Text = "Connect";
		
		rewardTitleText.Font = FontLocalizer.getFont();
		rewardTitleText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		rewardTitleText.Text = Localizer.getString("loginPopup_rewardTitle");
		
		rewardText.Font = FontLocalizer.getFont();
		rewardText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		rewardText.Text = Utils.intToString(Configuration.LOGIN_REWARD);
		
		// The Google button is hidden when the player is already signed in, which leaves only the
		// close button.
		googleButton.SetActive(!AchievementsAndScoresOperations.instance.isPlayerLoggedIn());
		
		charScript.enableIdleAnim(true);		
		
		InteractionUtils.addObject(googleButton, "onGoogleButtonClicked", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(closeButton, "onCloseButtonClicked", gameObject, Utils.getCamera("HudCam"));
	}
	
	private void onFacebookButtonClicked() {
		SoundManager.playButton();
		// The callback is sent before login starts and before the popup is removed, and false
		// tells the opener that the popup closed because a login began.
		callbackTarget.SendMessage(closedCallback, false);
		FacebookOperations.instance.realLogin(true);
		PopupManager.instance.removePopup(gameObject);
		logFlurryEvent(FlurryEvents.FB_LOGIN_CLICK);		
	}
	
	private void onGoogleButtonClicked() {
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback, false);
		AchievementsAndScoresOperations.instance.justLogin(true);
		PopupManager.instance.removePopup(gameObject);
		logFlurryEvent(FlurryEvents.GOOGLE_LOGIN_CLICK);
	}
	
	private void onCloseButtonClicked() {
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback, true);
		PopupManager.instance.removePopup(gameObject);
	}
	
	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_LOGIN) {
			onCloseButtonClicked();
		}
	}
	
	/// <summary>
	/// Tags the event with the login screen as its session parameter, whichever button logged it.
	/// </summary>
	private void logFlurryEvent(string eventName) {
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		param1.Add(FlurryEvents.BY_SESSION, FlurryEvents.SCREEN_LOGIN);
		FlurryAnalytics.logEvent(eventName, param1, false);
	}
	
	private void OnDestroy() {		
		InteractionUtils.removeObject(googleButton);
		InteractionUtils.removeObject(closeButton);
	}
}
