/*
 * Runs a settings popup. On Start it records itself as the last screen, gives its three labels
 * localized fonts, materials and strings, and registers the feedback and close buttons with the
 * input helper on the HUD camera. Closing, by button or by Escape, plays a click, sends the
 * callback message to the target and asks the popup manager to remove the popup. OnDestroy
 * unregisters both buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class SettingsMenuPopup : MonoBehaviour
{
    /// <summary>
    /// Name of the method sent to callbackTarget on close; both fields must be set before the popup
    /// closes.
    /// </summary>
    public string closedCallback;
    public GameObject callbackTarget;

    public GameObject closeButton;

    public CCText settingsText;
    public CCText soundText;
    public GameObject feedbackButton;
    public CCText feedbackText;

    void Start()
    {
        // Update compares against this value, so Escape closes the popup only while no later
        // screen has replaced it as the last screen.
        Configuration.lastScreen(FlurryEvents.SCREEN_SETTINGS);

        settingsText.Font = FontLocalizer.getFont();
        settingsText.renderer.materials = new Material[]
        {
            FontLocalizer.getShadow(),
            FontLocalizer.getOutline(FontOutlineColor.Black)
        };
        settingsText.Text = Localizer.getString("settings_settings");

        soundText.Font = FontLocalizer.getFont();
        soundText.renderer.materials = new Material[]
        {
            FontLocalizer.getSmooth()
        };
        soundText.Text = Localizer.getString("settings_sound");

        feedbackText.Font = FontLocalizer.getFont();
        feedbackText.renderer.materials = new Material[]
        {
            FontLocalizer.getShadow(),
            FontLocalizer.getOutline(FontOutlineColor.Black)
        };
        feedbackText.Text = Localizer.getString("settingsPopup_feedback");

        InteractionUtils.addObject(feedbackButton, "onFeedBackPressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, Utils.getCamera("HudCam"));
    }

    public void onFeedBackPressed()
    {
        UnityEngine.MonoBehaviour.print("onFeedBackPressed");
        SoundManager.playButton();
        // Opens the device email composer with a body of blank lines followed by the device model,
        // OS and app version, so each report carries that information.
        EtceteraAndroid.showEmailComposer("support@feedback.example", Configuration.APP_NAME + " Feedback", "\n\n\n\n\n\n======== Please =========\n==== don't remove this!====\nDevice: " + SystemInfo.deviceModel + "\nAndroid version: " + SystemInfo.operatingSystem + "\nApp version: " + Configuration.APP_VERSION + "\n=======================", false);
    }

    public void onClosePressed()
    {
        SoundManager.playButton();

        // The callback is sent before removal, so the target is told while this popup still
        // exists.
        callbackTarget.SendMessage(closedCallback);

        PopupManager.instance.removePopup(gameObject);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(Configuration.lastScreen() == FlurryEvents.SCREEN_SETTINGS)
                onClosePressed();
        }
    }

    private void logFlurryEvent()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() {

            { FlurryEvents.BY_SESSION, FlurryEvents.SCREEN_SETTINGS }

        };
        Prime31.FlurryAnalytics.logEvent(FlurryEvents.FB_LOGOUT_CLICK, dict, false);
    }

    void OnDestroy()
    {
        InteractionUtils.removeObject(closeButton);
        InteractionUtils.removeObject(feedbackButton);
    }
}
