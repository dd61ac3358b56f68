/*
 * Displays a localized message popup with an OK button; pressing OK plays a sound, optionally
 * notifies a target object, then hands this popup to the popup manager for removal.
 */
using UnityEngine;

public class OkPopup : MonoBehaviour 
{
	public string message;
	/// <summary>
	/// Method name sent to callbackTarget; a missing receiver is ignored.
	/// </summary>
	public string closedCallback;
	public GameObject callbackTarget;

	public CCText textField;
	public GameObject okButton;
	public CCText okText;

	void Start()
	{
		textField.Font = FontLocalizer.getFont();
		textField.renderer.materials = new Material[]
		{
			FontLocalizer.getShadow(),
			FontLocalizer.getOutline(FontOutlineColor.Black)
		};
		textField.Text = message;

		okText.Font = FontLocalizer.getFont();
		okText.renderer.materials = new Material[]{FontLocalizer.getOutline(FontOutlineColor.Black)};
		okText.Text = Localizer.getString("popup_ok");
		// Hit-tests through the HUD camera and invokes onOkPressed here; OnDestroy unregisters it.
		InteractionUtils.addObject(okButton, "onOkPressed", gameObject, Utils.getCamera("HudCam"));
	}

	public void onOkPressed()
	{
		SoundManager.playButton();
		if(callbackTarget != null)
		{
			callbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);
		}
		PopupManager.instance.removePopup(gameObject);
	}

	void OnDestroy()
	{ 
		InteractionUtils.removeObject(okButton);
	}
}
