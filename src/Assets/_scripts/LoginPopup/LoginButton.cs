/*
 * Button that starts a Facebook login, shows the login reward amount and logs click analytics.
 * onButtonPressed subscribes onLoginSucceeded before calling realLogin. On success the handler
 * unsubscribes, can ask an ancestor to close, and hides the button once the player is logged in or
 * offline.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class LoginButton : MonoBehaviour {
	
	public GameObject reward;
	public CCText rewardText;
	
	public bool shouldCloseParent, isOnLoginPopup;
	
	private void Start() {
		rewardText.Font = FontLocalizer.getFont();
		// Two materials: the shadow first, then a black outline.
		rewardText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		rewardText.Text = Utils.intToString(Configuration.LOGIN_REWARD);
	}
	
	private void onButtonPressed() {
		SoundManager.playButton();
		FacebookManager.sessionOpenedEvent += onLoginSucceeded;
		FacebookOperations.instance.realLogin(true);
		logFlurryEvent();
		if(isOnLoginPopup) {
			logFlurryLoginPopupEvent();
		}
	}
	
	private void onLoginSucceeded() {
		FacebookManager.sessionOpenedEvent -= onLoginSucceeded;
		
		if(shouldCloseParent) {
			// Any ancestor's onClosePressed runs; DontRequireReceiver avoids an error when none
			// exists.
			gameObject.SendMessageUpwards("onClosePressed", SendMessageOptions.DontRequireReceiver);
		}
		
		// Stays visible only while still logged out and online.
		gameObject.SetActive(!FacebookOperations.instance.isUserLoggedIn && !(Application.internetReachability == NetworkReachability.NotReachable));
	}
	
	private void logFlurryEvent() {
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		param1.Add(FlurryEvents.BY_SESSION, Configuration.lastScreen());
		FlurryAnalytics.logEvent(FlurryEvents.FB_LOGIN_CLICK, param1, false);
	}
	
	/// <summary>
	/// Logged in addition to logFlurryEvent, only when isOnLoginPopup is set.
	/// </summary>
	private void logFlurryLoginPopupEvent() {
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		param1.Add(FlurryEvents.WITH_LOGIN, FlurryEvents.CLICKED);
		FlurryAnalytics.logEvent(FlurryEvents.CAVE_UNLOCK_POPUP, param1, false);
	}
	
	private void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= onLoginSucceeded;
		InteractionUtils.removeObject(gameObject);
	}
}
