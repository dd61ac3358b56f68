/*
 * Pause popup shown on the HUD camera. Start localizes its two labels and registers the home and
 * resume buttons, and OnDestroy unregisters them. Resume, from the button or the Escape key, fires
 * the caller's closed callback and removes the popup. Home asks a yes/no question; on yes, the
 * goal progress held by the PauseGoals component on the same object is saved before the game scene
 * is reloaded.
 */
using UnityEngine;

public class PausePopup : MonoBehaviour 
{
    public string closedCallback;
    public GameObject callbackTarget;
    public GameObject homeButton;
    public GameObject resumeButton;
    public CCText pauseText;
    public CCText goalsText;
    /// <summary>
    /// Set on the first resume so the callback and popup removal run at most once, even when Escape
    /// and the button both trigger it.
    /// </summary>
    private bool pressed;

	void Start () 
	{
        pauseText.Font = FontLocalizer.getFont();
        pauseText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
        pauseText.Text = Localizer.getString("pausePopup_pause");
        goalsText.Font = FontLocalizer.getFont();
        goalsText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
        goalsText.Text = Localizer.getString("goals_goals");

        InteractionUtils.addObject(homeButton, "onHomePressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(resumeButton, "onResumePressed", gameObject, Utils.getCamera("HudCam"));
    }

    public void onHomePressed()
    {
        SoundManager.playButton();
        PopupManager.instance.hudCam = Utils.getCamera("HudCam");
        PopupManager.instance.showYesNoPopup(Localizer.getString("popup_reallyQuit"), "onWantQuitYes", "onWantQuitNo", gameObject, false);
    }

    public void onWantQuitYes()
    {
        PauseGoals pauseGoals = gameObject.GetComponent<PauseGoals>();
        // saveGoals reads the current goal ids, so it runs before GoalsData.setupCurrentGoals.
        pauseGoals.saveGoals();
        GoalsData.setupCurrentGoals();
        PopupManager.instance.removePopup(gameObject);
        LevelController.instance.loadingScreen.SetActive(true);
        Time.timeScale = 1;
        Application.LoadLevel(Scenes.GAME);

    }

    /// <summary>
    /// An empty body means a No answer leaves the pause popup open as it was.
    /// </summary>
    public void onWantQuitNo()
    {

    }
    
    public void onResumePressed()
    {
        if (!pressed)
        {
            pressed = true;
            SoundManager.playButton();
            callbackTarget.SendMessage(closedCallback);
            PopupManager.instance.removePopup(gameObject);
        }
    }
	
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onResumePressed();
            // Runs on every Escape press, even when the pressed flag has already turned
            // onResumePressed into a no-op.
            PopupManager.instance.clearPopups();
        }
    }

    void OnDestroy()
    {
        InteractionUtils.removeObject(homeButton);
        InteractionUtils.removeObject(resumeButton);
    }
}
