/*
 * Shows magnet and flash bonus icons, each with an "x"-prefixed count. setupBonus shows exactly
 * one icon for a single bonus type. setupBonuses first hides both icons and moves them back to
 * this object's position. It then stacks the listed bonuses downward, in dictionary enumeration
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusGroup : MonoBehaviour {
	
	public GameObject flashIcon;
	public GameObject magnetIcon;
	public CCText flashBonusText;
	public CCText magnetBonusText;
	public float yOffset = 1.5f;
	
	/// <summary>
	/// An unknown type changes nothing, and the hidden icon's text keeps its old value.
	/// </summary>
	public void setupBonus(string type, int bonus) {
		switch(type) {
		case "bonusMagnet":
			flashIcon.SetActive(false);
			magnetIcon.SetActive(true);
			magnetBonusText.Text = "x"+ bonus;
			break;
		case "bonusFlash":
			flashIcon.SetActive(true);
			magnetIcon.SetActive(false);
			flashBonusText.Text = "x"+ bonus;
			break;
		}
	}
	
	public void setupBonuses(Dictionary<string,int> bonusInfo) {
		resetBonuses();
		
		int i = 0;
		foreach(KeyValuePair<string,int> pair in bonusInfo) {
			switch(pair.Key) {
			case "bonusMagnet":
				Vector3 v = magnetIcon.transform.position;
				// The i-th entry sits i*yOffset below the reset position; for example, the second
				// entry with yOffset 1.5 sits 1.5 units lower.
				magnetIcon.transform.position = new Vector3(v.x, v.y-i*yOffset, v.z);
				magnetIcon.SetActive(true);
				magnetBonusText.Text = "x"+ pair.Value;
				break;
			case "bonusFlash":
				Vector3 v2 = flashIcon.transform.position;
				flashIcon.transform.position = new Vector3(v2.x, v2.y-i*yOffset, v2.z);
				flashIcon.SetActive(true);
				flashBonusText.Text = "x"+ pair.Value;
				break;
			}
			// Counts every key, including unrecognised ones, so an unknown key still leaves a gap.
			i++;
		}
	}
	
	private void resetBonuses() {
		magnetIcon.SetActive(false);
		flashIcon.SetActive(false);
		// Offsets in setupBonuses are relative to the current position, so without this reset
		// repeated calls would drift further down each time.
		magnetIcon.transform.position = this.gameObject.transform.position;
		flashIcon.transform.position = this.gameObject.transform.position;
	}
}
