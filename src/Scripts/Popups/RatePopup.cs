/*
 * A rate prompt that PopupManager.showRatePopup creates after setting closedCallback and
 * callbackTarget on the prefab. Both buttons notify the target by SendMessage and then ask
 * PopupManager to remove this popup. Removal destroys the popup, and OnDestroy then unregisters
 * the buttons.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour
{
	public string closedCallback;
	public GameObject callbackTarget;
	
	public CCText textField;
	
	public GameObject okButton;
	public GameObject closeButton;
	
	public CCText okText;
	
	void Start ()
	{
		// TEXT FIELD
		
		textField.Font = FontLocalizer.getFont();
		textField.gameObject.renderer.materials = new Material[]{ FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };
		textField.Text = Localizer.getString("reviewPopup_title");

		// OK TEXT
		
		okText.Font = FontLocalizer.getFont();
		okText.gameObject.renderer.materials = new Material[]{ FontLocalizer.getOutline(FontOutlineColor.Black) };
		okText.Text = Localizer.getString("popup_ok"); 
		
		InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(okButton, "onOkPressed", gameObject, Utils.getCamera("HudCam"));
	}
	
	public void onClosePressed()
	{
		SoundManager.playButton();
		
		// With no target the popup still closes. DontRequireReceiver makes a missing handler
		// silent instead of an error.
		if (callbackTarget != null)
		{
			callbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);
		}
		
		// Remove this pop-up
		PopupManager.instance.removePopup(gameObject);
	}
	
	public void onOkPressed()
	{
		SoundManager.playButton();
		
		// Stores the ratePressed flag as 1 so other code can tell the player chose to rate.
		PlayerPrefs.SetInt("ratePressed", 1);
		
		Application.OpenURL("market://details?id=com.velsato.runningwithsanta2");
		
		if (callbackTarget != null) 
		{
			callbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);
		}
		
		// Clears this popup from the manager's list and destroys it.
		PopupManager.instance.removePopup(gameObject);
	}
	
	void OnDestroy()
	{
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(okButton);
	}
}
