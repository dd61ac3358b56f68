/*
 * Shows a popup that lists completed goals in a vertical scroller and has close and reset buttons.
 * Start records this screen, localizes both labels, registers the buttons against the HUD camera
 * and builds one icon per passed goal. Reset goes through a yes/no popup that calls onResetYes or
 * onResetNo on this object by name. Closing sends closedCallback to callbackTarget and then
 * removes the popup; Escape does the same only while this popup is the last recorded screen.
 * OnDestroy unregisters the buttons.
 */
using UnityEngine;
using Prime31;

public class CompletedGoalsPopup : MonoBehaviour
{
    const float GOAL_HEIGHT = 1.9f;
    const float VERTICAL_SPACING = 0.1f;

    public GameObject goalPrefab;
    /// <summary>
    /// Name of the method sent with SendMessage to callbackTarget when the popup closes.
    /// </summary>
    public string closedCallback;
    public GameObject callbackTarget;
    public GameObject closeButton;

    public GameObject resetButton;
    public CCText resetButtonText;

    public VerticalScroller scroller;

    public CCText completedGoalsText;

    void Start()
    {
        // Update compares against this value, so Escape only closes the popup while it is still
        // the recorded screen.
        Configuration.lastScreen(FlurryEvents.SCREEN_COMPLETED_GOALS);

        completedGoalsText.Font = FontLocalizer.getFont();
        completedGoalsText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };
        completedGoalsText.Text = Localizer.getString("completedGoals_completedGoals");

        resetButtonText.Font = FontLocalizer.getFont();
        resetButtonText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };
        resetButtonText.Text = Localizer.getString("completedGoals_resetText");

        // The method names given here must match the public handlers below.
        InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(resetButton, "onResetPressed", gameObject, Utils.getCamera("HudCam"));

        buildGoalIcons();
    }

    void buildGoalIcons()
    {
        int goalCounter = 0;

        // Only passed goals get icons, stacked 2 units apart downward from (-3.5, 0) in scroller
        // space; e.g. the third passed goal sits at y = -4.
        for (int i = 0; i < GoalsData.GOALS_IDS.Length; i++)
        {			
			if (Configuration.passedGoal(GoalsData.GOALS_IDS[i])) {
				GameObject goalInstance = Instantiate (goalPrefab, scroller.transform.TransformPoint (new Vector3 (-3.5f, -goalCounter * 2.0f, 0f)),
			                                       Quaternion.identity) as GameObject;
				// Parenting to the scroller makes icons scroll and lets a reset destroy them by
				// walking the scroller's children.
				goalInstance.transform.parent = scroller.transform;

				Goal goal = goalInstance.GetComponent<Goal> ();
				goal.id = GoalsData.GOALS_IDS [i];
                goal.updateData(true);
	
				goalCounter++;
			}
        }
    }

    public void onResetPressed()
    {
        SoundManager.playButton();

        PopupManager.instance.hudCam = Utils.getCamera("HudCam");
        // The yes/no popup calls back onResetYes or onResetNo on this object by name.
        PopupManager.instance.showYesNoPopup(Localizer.getString("completedGoals_resetWarningMsg"), "onResetYes", "onResetNo", this.gameObject, false);
    }

    public void onResetYes()
    {
        // Clears every goal flag and zeroes the cumulative counters kept across runs.
        for (int i = 0; i < GoalsData.GOALS_IDS.Length; i++)
        {
            Configuration.passedGoal(GoalsData.GOALS_IDS[i], false);
        }

        Configuration.distanceMultipleRuns(0);
        Configuration.cherriesMultipleRuns(0);
        Configuration.greenCherriesMultipleRuns(0);
        Configuration.magnetsMultipleRuns(0);
        Configuration.flashesMultipleRuns(0);
        Configuration.scoreMultipleRuns(0);

        Configuration.playerLevel(LevelUtils.getRealLevel());

        // The icons are destroyed and not rebuilt, so the list stays empty while this popup is
        // open.
        foreach (Transform child in scroller.transform) {
            Destroy(child.gameObject);
        }

        // Runs after all flags are cleared, so current goals are chosen from a fully reset state.
        GoalsData.setupCurrentGoals();
    }

    public void onResetNo()
    {
    }

    public void onClosePressed()
    {
        SoundManager.playButton();
        // The callback is sent before the popup is removed.
        callbackTarget.SendMessage(closedCallback); 
        PopupManager.instance.removePopup(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // If another screen has recorded itself since Start, Escape is ignored here.
            if (Configuration.lastScreen() == FlurryEvents.SCREEN_COMPLETED_GOALS) {
                onClosePressed();
            }
        }
    }

    void OnDestroy()
    {
        // Undoes both registrations made in Start.
        InteractionUtils.removeObject(closeButton);
        InteractionUtils.removeObject(resetButton);
    }
}
