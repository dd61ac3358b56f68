/*
 * Android +1 button that can count as a save source. When pressed, it signs the player in to
 * Google if needed and then opens the native +1 dialog for the market page. A +1 result records
 * the save under TAG, tells the continue popup when the button is not in the menu, and hides the
 * button for good. Outside the menu, the popup's timer is paused on press and resumed on a failed
 * sign-in or when there is no interaction.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class PlusOneButton : MonoBehaviour {
	
	private const string TAG = "PlusOne";
	
	public bool isInMenu;
	public ContinuePopup popup;
	
	private void Start() {
		updateButton();
		PlusOneManager.onPlusOneResultEvent += onPlusOneResult;
		PlusOneManager.onPlusOneClickedEvent += onNativePlusOneClick;	
		PlusOneManager.onPlusOneNoInteractionEvent += onPlusOneNoInteraction;
		InteractionUtils.addObject(gameObject, "onPlusButtonPressed", gameObject, Utils.getCamera("HudCam"));
	}
	
	/// <summary>
	/// Hides the button when there is no network, on non-Android platforms, or once a save from TAG
	/// has been recorded; nothing here shows it again.
	/// </summary>
	private void updateButton() {
		if(Application.internetReachability == NetworkReachability.NotReachable || 
			Application.platform != RuntimePlatform.Android || 
			Configuration.savedFrom(TAG))	{
			
			gameObject.SetActive(false);
		}	
	}
	
	private void onPlusButtonPressed() {		
		if(!isInMenu) {
			popup.pauseTimer();
		}
		
		if(AchievementsAndScoresOperations.instance.isPlayerLoggedIn()) {			
			PlusOneAndroid.ShowPlusOneButtonForPage(Configuration.MARKET_PAGE);
		} else {
			// These handlers remove themselves on the first success or failure, so each press that
			// needs a sign-in subscribes them only once.
			GPGManager.authenticationSucceededEvent += onAuthenticationSuccess;
			GPGManager.authenticationFailedEvent += onAuthenticationFailed;
			AchievementsAndScoresOperations.instance.justLogin(false);
		}
	}
	
	private void onAuthenticationSuccess(string id) {
		GPGManager.authenticationSucceededEvent -= onAuthenticationSuccess;
		GPGManager.authenticationFailedEvent -= onAuthenticationFailed;
		PlusOneAndroid.ShowPlusOneButtonForPage(Configuration.MARKET_PAGE);
		logFlurryEvent(FlurryEvents.GO_LOGIN_PLUS_ONE);
	}
	
	private void onAuthenticationFailed(string error) {
		GPGManager.authenticationSucceededEvent -= onAuthenticationSuccess;
		GPGManager.authenticationFailedEvent -= onAuthenticationFailed;
		if(!isInMenu) {
			popup.resumeTimer();
		}
	}
	
	private void onPlusOneNoInteraction() {
		if(!isInMenu) {
			popup.resumeTimer();
		}
	}
	
	private void onNativePlusOneClick() {
		//do nothing
	}
	
	private void onPlusOneResult(int resultCode) {
		PlusOneManager.onPlusOneResultEvent -= onPlusOneResult;
		PlusOneManager.onPlusOneClickedEvent -= onNativePlusOneClick;
		PlusOneManager.onPlusOneNoInteractionEvent -= onPlusOneNoInteraction;
		
		// Stored before updateButton runs, so the savedFrom check there hides the button.
		Configuration.savedFrom(TAG, true);
		
		if(!isInMenu) {
			popup.savedFromOther(TAG, true);
		} 
		
		updateButton();

		logFlurryEvent(FlurryEvents.GO_PLUS_ONE);
	}
	
	/// <summary>
	/// Every event is logged as SAVE_ME_CLICKED, with the given value as the session parameter.
	/// </summary>
	private void logFlurryEvent(string param) {
		Dictionary<string, string> param1 = new Dictionary<string, string>();
		param1.Add(FlurryEvents.BY_SESSION, param);
		FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, param1, false);
	}
	
	private void OnDestroy() {
		PlusOneManager.onPlusOneResultEvent -= onPlusOneResult;
		PlusOneManager.onPlusOneClickedEvent -= onNativePlusOneClick;
		PlusOneManager.onPlusOneNoInteractionEvent -= onPlusOneNoInteraction;
		InteractionUtils.removeObject(gameObject);
	}
}
