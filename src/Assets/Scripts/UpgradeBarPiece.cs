/*
 * Switches one bar segment between its normal and enabled objects, keeping exactly one active.
 */
using UnityEngine;

public class UpgradeBarPiece : MonoBehaviour {
	
	public GameObject normalGo;
	public GameObject enabledGo;
	
	public void enable(bool status) {
		if(status) {
			enabledGo.SetActive(true);
			normalGo.SetActive(false);
		} else {
			enabledGo.SetActive(false);
			normalGo.SetActive(true);
		}
	}
}
