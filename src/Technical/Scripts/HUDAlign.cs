/*
 * Places the object once, in Awake, at an edge or the center of the HUD camera's view, offset by
 * baseX and baseY in world units. The horizontal step changes only x and the vertical step only y,
 * and z is kept. Without an assigned camera, "HudCam" is used.
 */
using UnityEngine;

public class HUDAlign : MonoBehaviour
{
	public Camera hudCam;
	
	public HAlign hAlign;
	public VAlign vAlign;
	
	public float baseX;
	public float baseY;
	
	private void Awake()
	{
		// Read "HudCam" as default
		if(hudCam == null)
			hudCam = Utils.getCamera("HudCam");
		
		switch(hAlign)
		{
			case HAlign.Left:
				// The screen point is projected at the object's own distance from the camera, so
				// the world x matches the object's depth.
				Vector3 leftPoint = hudCam.ScreenToWorldPoint(new Vector3(0, 0, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				this.transform.position = new Vector3(leftPoint.x + baseX, this.transform.position.y, this.transform.position.z);
				break;
			case HAlign.Right:
				Vector3 rightPoint = hudCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				// Right alignment subtracts baseX, so a positive value moves the object inward
				// from the right edge.
				this.transform.position = new Vector3(rightPoint.x - baseX, this.transform.position.y, this.transform.position.z);
				break;
			case HAlign.Center:
				// Screen.width / 2 is integer division; for example, 1025 gives 512.
				Vector3 centerXPoint = hudCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				this.transform.position = new Vector3(centerXPoint.x + baseX, this.transform.position.y, this.transform.position.z);
				break;
		}
		
		switch(vAlign)
		{
			case VAlign.Top:
				Vector3 topPoint = hudCam.ScreenToWorldPoint(new Vector3(0, Screen.height, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				// Top alignment subtracts baseY, so a positive value moves the object down from
				// the top edge.
				this.transform.position = new Vector3(this.transform.position.x, topPoint.y - baseY, this.transform.position.z);
				break;
			case VAlign.Bottom:
				Vector3 bottomPoint = hudCam.ScreenToWorldPoint(new Vector3(0, 0, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				this.transform.position = new Vector3(this.transform.position.x, bottomPoint.y + baseY, this.transform.position.z);
				break;
			case VAlign.Center:
				Vector3 centerYPoint = hudCam.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, CursorUtils.distanceFromCam(this.gameObject, hudCam)));
				this.transform.position = new Vector3(this.transform.position.x, centerYPoint.y + baseY, this.transform.position.z);
				break;
		}
	}
}
