/*
 * When the player enters this trigger, it finds the TutorialText object, applies the localized
 * font and materials, shows the localized string picked by tutorialId and clears it three seconds
 * later. The ENDING part also records the tutorial as passed in Configuration.
 */
using UnityEngine;

public class TutorialTextShow : MonoBehaviour {

	public TutorialParts tutorialId;
	private CCText tutorialText;
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			
			// Setup the text
			GameObject tutorialTextGameObject = GameObject.Find("TutorialText");
            // The object is looked up on each entry and kept in the field, so
            // onTutorialTextComplete clears the same text object.
            tutorialText = tutorialTextGameObject.GetComponent<CCText>();
			tutorialText.Font = FontLocalizer.getFont();
			tutorialText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
			
			// Set the text
			switch (tutorialId)
			{
				case TutorialParts.WELCOME: 
					tutorialText.Text = Localizer.getString("tutorial_tutorial");
					break;
					
				case TutorialParts.GO_LEFT:
					tutorialText.Text = Localizer.getString("tutorial_swipeLeft");
					break;
					
				case TutorialParts.GO_RIGHT:
					tutorialText.Text = Localizer.getString("tutorial_swipeRight");
					break;
					
				case TutorialParts.JUMP:
					tutorialText.Text = Localizer.getString("tutorial_swipeUpJump");
					break;
					
				case TutorialParts.MELON:
					tutorialText.Text = Localizer.getString("tutorial_jumpForMelon");
					break;
					
				case TutorialParts.ENDING:
					tutorialText.Text = Localizer.getString("tutorial_tutorialComplete");
					Configuration.tutorialPassed(true);
					break;
					
			}
			
			// Clear the text after 3 seconds
			iTween.MoveTo(gameObject, iTween.Hash("time", 3, "easetype", "linear", 
				"oncomplete", "onTutorialTextComplete", "oncompletetarget", gameObject));
		}
	}
	
	/// <summary>
	/// Runs as the oncomplete of the three-second MoveTo, whose hash gives no destination, so that
	/// tween acts only as a delay.
	/// </summary>
	public void onTutorialTextComplete() {
		tutorialText.Text = string.Empty;	
	}
}
