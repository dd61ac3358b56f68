/*
 * Shows a button that sends the player to a Facebook page and, when they come back, checks whether
 * they liked it. A click pauses the popup timer when not in the menu, logs the player in first if
 * needed, then starts openUrlInApp, which tries the app link and falls back to the web page.
 * OnApplicationPause ties the steps together: leaving the game marks the app as opened, and
 * returning queries the player's likes. onLikesRetrieved records the result and hides the button
 * once the page has been liked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class LikeButton : MonoBehaviour {
	
	private const string fbPageId = "YOUR_FACEBOOK_PAGE_ID";
	
	public bool isInMenu;
	public ContinuePopup popup;
	
	private bool isPausedFromLike;
	private bool openedApp;
	/// <summary>
	/// App-scheme link tried first; url below is the web fallback.
	/// </summary>
	private string pageUrl = "fb://page/" + fbPageId;
	private string url = "https://www.facebook.com/" + fbPageId;
	
	private void Start() {
		updateButton();
		InteractionUtils.addObject(gameObject, "onButtonClicked", gameObject, Utils.getCamera("HudCam"));
	}
	
	private void updateButton() {
		// Hidden while offline or once a like has already been recorded.
		if(Application.internetReachability == NetworkReachability.NotReachable || Configuration.savedFromLike()) {
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Resets openedApp, then gives the OS one second to pause the game. OnApplicationPause sets
	/// the flag if that happens; if not, the web page is opened instead. The flag is cleared again
	/// for the next click.
	/// </summary>
	IEnumerator openUrlInApp() {
		openedApp = false;
		Application.OpenURL(pageUrl);
		
		yield return new WaitForSeconds(1.0f);
		
		if(openedApp) {
			openedApp = false;
		} else {
			Application.OpenURL(url);
		}
	}

	private void onButtonClicked() {
		// The timer is resumed here only on login failure; otherwise the popup decides from
		// savedFromLike.
		if(!isInMenu) {
			popup.pauseTimer();
		}
		
		if(FacebookOperations.instance.isUserLoggedIn) {
			isPausedFromLike = true;
			StartCoroutine(openUrlInApp());			
			logFlurryEvent(FlurryEvents.GO_PAGE);
		} else {
			// Subscribed before realLogin so the result is caught. Whichever handler runs removes
			// both, and OnDestroy removes them too.
			FacebookManager.sessionOpenedEvent += onLoginFromLikeSucceeded;
			FacebookManager.loginFailedEvent += onLoginFromLikeFailed;
			FacebookOperations.instance.realLogin(false);
		}
	}
	
	/// <summary>
	/// Callback named by string in checkLikes. A like is recorded in the game through the popup,
	/// but in the menu only a positive result is saved.
	/// </summary>
	private void onLikesRetrieved(List<FacebookOperations.FacebookLike> likes) {
		bool savedFromLike = false;
		if(likes != null && likes.Count > 0) {
			foreach(FacebookOperations.FacebookLike like in likes) {
				if(like.id == fbPageId) {
					savedFromLike = true;	
					
					if(!Configuration.actionCompleted(Actions.LIKE_PAGE)) {
						Configuration.actionCompleted(Actions.LIKE_PAGE, true);
					}
					break;
				}
			}			
		}
		
		if(!isInMenu) {
			popup.savedFromLike(savedFromLike);
		} else {
			if(savedFromLike) {
				Configuration.savedFromLike(true);	
			}
		}
		
		updateButton();
	}
	
	private void onLoginFromLikeSucceeded() {
		isPausedFromLike = true;
		StartCoroutine(openUrlInApp());		
		FacebookManager.sessionOpenedEvent -= onLoginFromLikeSucceeded;
		FacebookManager.loginFailedEvent -= onLoginFromLikeFailed;
		logFlurryEvent(FlurryEvents.GO_LOGIN_PAGE);
	}
	
	private void onLoginFromLikeFailed(P31Error error) {
		if(!isInMenu) {
			popup.resumeTimer();
		}
		FacebookManager.sessionOpenedEvent -= onLoginFromLikeSucceeded;
		FacebookManager.loginFailedEvent -= onLoginFromLikeFailed;
	}
	
	private void logFlurryEvent(string param) {
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		param1.Add(FlurryEvents.BY_SESSION, param);
		FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, param1, false);
	}
	
	/// <summary>
	/// Only trips started by this button count. A pause marks that the game was left; the next
	/// resume clears the flag and runs a single likes check.
	/// </summary>
	private void OnApplicationPause(bool isPaused) {
		if(!isPaused && isPausedFromLike) {
			isPausedFromLike = false;
			FacebookOperations.instance.checkLikes("onLikesRetrieved", gameObject);
		} else if(isPaused && isPausedFromLike) {
			
			openedApp = true;
		}
	}
	
	private void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= onLoginFromLikeSucceeded;
		FacebookManager.loginFailedEvent -= onLoginFromLikeFailed;
		
		InteractionUtils.removeObject(gameObject);
	}
}
