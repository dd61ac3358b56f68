/*
 * Slides each listed object in from 5.6 units past the HudCam's right screen edge over 0.5 s, with
 * object i starting 0.05·i s late.
 */
using UnityEngine;

public class MenuAnimation : MonoBehaviour {
	
	public GameObject[] objectsToAnimate;
	
	private void Start() {
		startAnimation();
	}
	
	public void startAnimation() {
		Camera cam = Utils.getCamera("HudCam");
		Vector3 rightEdgePos = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, CursorUtils.distanceFromCam(gameObject, cam)));
		
		for(int i = 0; i < objectsToAnimate.Length; ++i) {
			iTween.MoveFrom (objectsToAnimate[i], iTween.Hash ("x", rightEdgePos.x + 5.6f, "time", 0.5f, "delay", 0.05f*i, "easetype", "easeOutQuint"));
		}
	}
}
