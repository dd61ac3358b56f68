/*
 * Shows the cherry or melon icon for an unlock price and sets the formatted price text; another
 * currency leaves the icons unchanged.
 */
using UnityEngine;

public class UnlockButton : MonoBehaviour {
	
	public GameObject cherryIcon;
	public GameObject melonIcon;
	public CCText priceText;
	
	public void setupUnlock(string currency, int price) {
		switch(currency) {
		case "melons":
			cherryIcon.SetActive(false);
			melonIcon.SetActive(true);
			break;
		case "cherries":
			cherryIcon.SetActive(true);
			melonIcon.SetActive(false);
			break;
		}
		priceText.Text = Utils.intToString(price);
	}
}
