/*
 * Shows the melon count from Configuration and polls it each frame, redrawing the text and moving
 * the icon only when it changes. With makeButton set it also opens the store. lastScreen is
 * captured in Start and restored when the store closes.
 */
using UnityEngine;

public class MelonsUpdate : MonoBehaviour {
	
	public bool makeButton;
	public CCText melonsText;
	public Transform iconToReposition;
	
	private int oldMelons;
	private string lastScreen;
	/// <summary>
	/// Gap in world units between the text and the icon.
	/// </summary>
	private float offsetFromLastChar = 0.75f;
	
	private void Start() {
		lastScreen = Configuration.lastScreen();
		
		melonsText.Text = Utils.intToString(Configuration.melons());
		oldMelons = Configuration.melons();
		
		repositionIcon();
		
		if(makeButton) {
			InteractionUtils.addObject(gameObject, "onStorePressed", gameObject, Utils.getCamera("HudCam"));
		}
	}
	
	private void Update() {
		if(oldMelons != Configuration.melons()) {
			melonsText.Text = Utils.intToString(Configuration.melons());
			oldMelons = Configuration.melons();
			repositionIcon();
		}
	}
	
	public void onStorePressed() {
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showStorePopup("onStoreClosed", gameObject, false);
	}
	
	/// <summary>
	/// Puts back the screen recorded in Start, since the store may change it.
	/// </summary>
	public void onStoreClosed() {
		Configuration.lastScreen(lastScreen);
	}
	
	/// <summary>
	/// Sums width plus xOffset per glyph, adding spaceAdvance for spaces, then moves the icon that
	/// far left of the text's x. For example, two glyphs of width 0.5 and offset 0 give 1.0 + 0.75
	/// = 1.75.
	/// </summary>
	private void repositionIcon() {
		if(iconToReposition == null) {
			return;
		}
		
		float totalLength = 0;
		CCFont font = melonsText.Font;
		
		foreach(char currChar in melonsText.Text) {
			CCFont.Char newChar = font[currChar];
			totalLength += newChar.width + newChar.xOffset;
			if(currChar == char.Parse(" ")) {
				totalLength += font.spaceAdvance;
			}
		}
		
		totalLength += offsetFromLastChar;
		
		iconToReposition.position = new Vector3(melonsText.transform.position.x - totalLength, iconToReposition.position.y, iconToReposition.position.z);
	}
	
	private void OnDestroy() {
		if(makeButton) {
			InteractionUtils.removeObject(gameObject);
		}
	}
}
