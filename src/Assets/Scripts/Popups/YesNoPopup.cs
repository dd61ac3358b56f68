/*
 * Asks a yes/no question, with message as its text. Both buttons go through answer, which acts
 * only once: it restores lastScreen, sends the matching callback name to callbackTarget, and
 * removes the popup. Escape counts as No, but only while this popup holds lastScreen, so a popup
 * opened over it takes the key first.
 */
using UnityEngine;

public class YesNoPopup : MonoBehaviour
{
	// lastScreen while the question is open, so the popup under it ignores Escape
	public static string SCREEN_YES_NO = "Yes No Screen";

	/// <summary>
	/// Start reads these, so they must be set before the popup's first frame. An empty callback
	/// name, or no target, just closes the popup.
	/// </summary>
	[HideInInspector]
	public string message;
	[HideInInspector]
	public string yesCallback;
	[HideInInspector]
	public string noCallback;
	[HideInInspector]
	public GameObject callbackTarget;

	public CCText textField;
	public GameObject yesButton;
	public CCText yesText;
	public GameObject noButton;
	public CCText noText;

	private string previousScreen;
	private bool pressed;

	void Start()
	{
		// The old value is kept so that answer can hand Escape handling back to whatever screen
		// was under this one.
		previousScreen = Configuration.lastScreen();
		Configuration.lastScreen(SCREEN_YES_NO);

		textField.Font = FontLocalizer.getFont();
		textField.renderer.materials = new Material[]
		{
			FontLocalizer.getShadow(),
			FontLocalizer.getOutline(FontOutlineColor.Black)
		};
		textField.Text = message;

		yesText.Font = FontLocalizer.getFont();
		yesText.renderer.materials = new Material[]{FontLocalizer.getOutline(FontOutlineColor.Black)};
		yesText.Text = Localizer.getString("popup_yes");

		noText.Font = FontLocalizer.getFont();
		noText.renderer.materials = new Material[]{FontLocalizer.getOutline(FontOutlineColor.Black)};
		noText.Text = Localizer.getString("popup_no");

		InteractionUtils.addObject(yesButton, "onYesPressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(noButton, "onNoPressed", gameObject, Utils.getCamera("HudCam"));
	}

	public void onYesPressed()
	{
		answer(yesCallback);
	}

	public void onNoPressed()
	{
		answer(noCallback);
	}

	/// <summary>
	/// The pressed flag makes the first answer final. A later tap, or Escape, sends nothing more.
	/// </summary>
	private void answer(string callback)
	{
		if(pressed)
		{
			return;
		}
		pressed = true;

		SoundManager.playButton();
		Configuration.lastScreen(previousScreen);
		if(callbackTarget != null && !string.IsNullOrEmpty(callback))
		{
			// DontRequireReceiver means a target without a method of that name is skipped
			// silently.
			callbackTarget.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
		}
		PopupManager.instance.removePopup(gameObject);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == SCREEN_YES_NO)
		{
			onNoPressed();
		}
	}

	void OnDestroy()
	{
		InteractionUtils.removeObject(yesButton);
		InteractionUtils.removeObject(noButton);
	}
}
