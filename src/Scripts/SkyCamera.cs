/*
 * Scrolls the sky texture sideways each frame by how far the main camera's yaw changed.
 */
using UnityEngine;

public class SkyCamera : MonoBehaviour {
	
	public Transform mainCamTransform;
	public Renderer skyRend;
	private float oldYrot;
	private float yAngle;
	
	void Awake () {
		oldYrot = mainCamTransform.eulerAngles.y;
	}
	
	void Update () 
	{
		yAngle = mainCamTransform.eulerAngles.y  - oldYrot;
		// Wrapping keeps the delta short: yaw going from 350 to 10 gives -340, which becomes +20,
		// a 0.2 offset shift.
		if (yAngle > 180.0f) yAngle -= 360.0f;
		if (yAngle < -180.0f) yAngle += 360.0f;
		skyRend.material.SetTextureOffset("_MainTex", new Vector2((skyRend.material.mainTextureOffset.x + yAngle/100.0f), 0) );
		oldYrot = mainCamTransform.eulerAngles.y;
	}
	
	
}
