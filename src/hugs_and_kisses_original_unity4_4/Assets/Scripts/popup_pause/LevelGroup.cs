/*
 * Shows the player's level in the localized font and grows the progress bar from zero width to the
 * level's part value over one second after a half-second delay.
 */
using UnityEngine;
using System.Collections;

public class LevelGroup : MonoBehaviour
{
	public CCText levelText;
	public GameObject bar;
	
	// Use this for initialization
	void Start()
	{
		setupLevel();
	}
	
	public void setupLevel()
	{
		levelText.Font = FontLocalizer.getFont();
		levelText.renderer.materials = new Material[]{FontLocalizer.getSmooth()};
		levelText.Text = Localizer.getString("mainMenu_level", new string[]{LevelUtils.getRealLevel().ToString()});
		
		bar.transform.localScale = new Vector3(0, 1, 1);
		iTween.ScaleTo(bar, 
				new Hashtable(){
				{"x", LevelUtils.getPartLevel()},
				{"delay", 0.5f},
				{"time", 1},
				{"easetype", "easeOutSine"}
				});
	}
}
