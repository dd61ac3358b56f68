/*
 * Shows a one-button melon bonus notice. Start adds melonsToGive to the saved melons and saves at
 * once, so the reward is kept whether or not the popup is ever closed. It then fills the localized
 * texts and registers the OK button. Closing restores lastScreen, sends closedCallback to
 * callbackTarget, and removes the popup.
 */
using UnityEngine;

public class BonusPopup : MonoBehaviour
{
	// lastScreen while the bonus is shown, so the screen under it ignores Escape
	public static string SCREEN_BONUS = "Bonus Screen";

	/// <summary>
	/// These hidden fields are read in Start, so whoever creates the popup must set them before its
	/// first frame.
	/// </summary>
	[HideInInspector]
	public string closedCallback;
	[HideInInspector]
	public GameObject callbackTarget;
	[HideInInspector]
	public int melonsToGive;

	public CCText titleText;
	public CCText messageText;
	public GameObject okButton;
	public CCText okText;

	private string previousScreen;
	private bool pressed;

	void Start()
	{
		// The old value must be read before SCREEN_BONUS is written; otherwise onOkPressed would
		// restore the bonus screen itself.
		previousScreen = Configuration.lastScreen();
		Configuration.lastScreen(SCREEN_BONUS);

		Configuration.melons(Configuration.melons() + melonsToGive);
		PlayerPrefs.Save();

		titleText.Font = FontLocalizer.getFont();
		titleText.renderer.materials = new Material[]
		{
			FontLocalizer.getShadow(),
			FontLocalizer.getOutline(FontOutlineColor.Black)
		};
		titleText.Text = Localizer.getString("bonusPopup_bonus");

		messageText.Font = FontLocalizer.getFont();
		messageText.renderer.materials = new Material[]{FontLocalizer.getSmooth()};
		messageText.Text = Localizer.getString("bonusPopup_melons", new string[]{Utils.intToString(melonsToGive)});

		okText.Font = FontLocalizer.getFont();
		okText.renderer.materials = new Material[]{FontLocalizer.getOutline(FontOutlineColor.Black)};
		okText.Text = Localizer.getString("popup_ok");

		InteractionUtils.addObject(okButton, "onOkPressed", gameObject, Utils.getCamera("HudCam"));
	}

	public void onOkPressed()
	{
		// Stops a second close in the same session, such as a tap plus Escape, from sending the
		// callback and removing the popup twice.
		if(pressed)
		{
			return;
		}
		pressed = true;

		SoundManager.playButton();
		Configuration.lastScreen(previousScreen);
		if(callbackTarget != null && !string.IsNullOrEmpty(closedCallback))
		{
			callbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);
		}
		PopupManager.instance.removePopup(gameObject);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == SCREEN_BONUS)
		{
			onOkPressed();
		}
	}

	void OnDestroy()
	{
		InteractionUtils.removeObject(okButton);
	}
}
