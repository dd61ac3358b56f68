/*
 * Trigger that switches ZoneController to this zone when the player enters and applies the pending
 * sky colour when the player leaves.
 */
using UnityEngine;

public class ZoneChanged : MonoBehaviour {
	
	public ZONE_TYPE zone;
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			ZoneController.instance.changeZone(zone);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			ZoneController.instance.changeSkyColor();
		}
	}
	
	// reset by turning back on trigger
	public void reset(){
		gameObject.collider.enabled = true;
	}
}
