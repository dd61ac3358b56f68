/*
 * Shows either an invite button or a connect button, depending on whether the user is logged in to
 * Facebook, and routes taps on them through InteractionUtils to the private handlers here. A
 * session-opened event swaps the two buttons once login succeeds. The subscription is dropped on
 * the first success or on destroy.
 */
using UnityEngine;
using Prime31;

public class InviteButton : MonoBehaviour {
	
	public GameObject connectButton, inviteButton;
	public CCText inviteText;
	
	private void Start() {
		inviteText.Font = FontLocalizer.getFont();
		inviteText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};	
		inviteText.Text = Localizer.getString("friendsPopup_invite");
		
		// The two buttons are kept mutually exclusive, so exactly one of them is active at a time.
		inviteButton.SetActive(FacebookOperations.instance.isUserLoggedIn);
		connectButton.SetActive(!FacebookOperations.instance.isUserLoggedIn);
		
		FacebookManager.sessionOpenedEvent += onFBLoginSucceeded;
		
		InteractionUtils.addObject(inviteButton, "onInviteButtonPressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(connectButton, "onConnectButtonPressed", gameObject, Utils.getCamera("HudCam"));
	}
	
	private void onInviteButtonPressed() {
		SoundManager.playButton();
		FacebookOperations.instance.openInviteDialog();
	}
	
	private void onConnectButtonPressed() {
		SoundManager.playButton();
		PopupManager.instance.showLoginPopup("onLoginClosed", gameObject);
	}
	
	private void onFBLoginSucceeded() {
		// Unsubscribes first, so later session openings no longer touch this object.
		FacebookManager.sessionOpenedEvent -= onFBLoginSucceeded;
		
		inviteButton.SetActive(FacebookOperations.instance.isUserLoggedIn);
		connectButton.SetActive(!FacebookOperations.instance.isUserLoggedIn);
	}
	
	private void onLoginClosed() {
		Configuration.lastScreen(FlurryEvents.SCREEN_FRIENDS);
	}
	
	private void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= onFBLoginSucceeded;
		
		InteractionUtils.removeObject(inviteButton);
		InteractionUtils.removeObject(connectButton);
	}
}
