/*
 * Goals popup: localizes its headings, registers the close and completed-goals buttons for taps
 * through HudCam, shows the score multiplier and fills the Goal rows from
 * GoalsData.CURRENT_GOAL_IDS. Closing sends closedCallback to callbackTarget and removes the popup
 * through PopupManager. The completed-goals popup reports back through onCompletedGoalsClosed,
 * which refreshes the goals, multiplier and level group and replays the MenuAnimation.
 */
using UnityEngine;

public class GoalsPopup : MonoBehaviour
{
	public string closedCallback;
	public GameObject callbackTarget;
	public GameObject closeButton, completedGoalsButton;
	public Goal[] currentGoalsScr;
	public CCText multiplierText, goalsText, multiplierLabelText, completedButtonText;
	
	public LevelGroup levelGroup;
	
	private void Start()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_GOALS);
		
		goalsText.Font = FontLocalizer.getFont();
		goalsText.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		goalsText.Text = Localizer.getString("goals_goals");
		
		multiplierLabelText.Font = FontLocalizer.getFont();
		multiplierLabelText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		multiplierLabelText.Text = Localizer.getString("goals_multiplier");
		
		completedButtonText.Font = FontLocalizer.getFont();
		completedButtonText.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		completedButtonText.Text = Localizer.getString("goals_completed");
		
		InteractionUtils.addObject(closeButton, "onClosePressed", this.gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(completedGoalsButton, "onCompletedGoalsPressed", this.gameObject, Utils.getCamera("HudCam"));
		
		multiplierText.Text = "x" + LevelUtils.multiplier();
		
		setupGoals();
	}
	
	private void setupGoals()
	{
		// Walks the rows, so CURRENT_GOAL_IDS needs at least as many slots; a null slot hides its
		// row.
		for(int i = 0; i < currentGoalsScr.Length; i++)
		{
			Goal script = currentGoalsScr[i];
			
			if(GoalsData.CURRENT_GOAL_IDS[i] != null)
			{
				// The id is set first because updateData looks up the goal data by it.
				script.id = GoalsData.CURRENT_GOAL_IDS[i];
				script.updateData(true);
			} 
			else 
			{
				script.enable(false);
			}
				
		}
	}
	
	public void onClosePressed()
	{
		SoundManager.playButton();
		// The callback is sent before removal, while this object still exists.
		callbackTarget.SendMessage(closedCallback);
		PopupManager.instance.removePopup(this.gameObject);
	}
	
	public void onCompletedGoalsPressed()
	{
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showCompletedGoalsPopup("onCompletedGoalsClosed", this.gameObject);
	}
	
	public void onCompletedGoalsClosed()
	{
		// Records this screen again so the Escape check in Update applies to this popup.
		Configuration.lastScreen(FlurryEvents.SCREEN_GOALS);
		setupGoals();
		multiplierText.Text = "x" + LevelUtils.multiplier();
		levelGroup.setupLevel();
		MenuAnimation anim = this.gameObject.GetComponent<MenuAnimation>();
		anim.startAnimation();
	}
	
	private void Update()
	{
		// Escape closes the popup only while the last recorded screen is the goals screen.
		if(Input.GetKeyDown(KeyCode.Escape))
			if(Configuration.lastScreen() == FlurryEvents.SCREEN_GOALS)
				onClosePressed();
	}
	
	private void OnDestroy()
	{
		// Unregisters both buttons so InteractionUtils keeps no reference to destroyed objects.
		InteractionUtils.removeObject(closeButton);
		InteractionUtils.removeObject(completedGoalsButton);
	}
}
