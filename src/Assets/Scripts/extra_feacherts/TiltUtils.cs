/*
 * One scene-wide instance turns tilt into a 2D direction each frame, which other code reads
 * through the static tiltDirection.
 */
using UnityEngine;

public class TiltUtils : MonoBehaviour {
	
	public static TiltUtils instance;
	public float sensitivity = 0.1f;
	
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 dir;

	#region ==== Initializing ====
	
	private void Awake()
	{
		if(instance) {
			print ("Only one instance of the TiltUtils script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	private void Start()
	{
		lowPassValue = Input.acceleration;
	}
	
	#endregion

	private void Update()
	{
		dir = Vector3.zero;
		
		if(Application.isEditor || Application.isWebPlayer){
			dir.x = Input.GetAxis("Horizontal");
			dir.y = Input.GetAxis("Vertical");
		}
		else{
			dir.x = LowPassFilterAccelerometer().x;
			// The filter call just above has already updated lowPassValue, so y comes from the
			// same smoothed reading.
			dir.y = lowPassValue.y;
		}
	}

	#region ==== Interface ====
	
	public static Vector3 tiltDirection()
	{
		return tiltDirection(true);
	}
	
	public static Vector3 tiltDirection(bool normalized)
	{
		// Only vectors longer than 1 are scaled down, so smaller analog tilts keep their strength.
		if(normalized && instance.dir.sqrMagnitude > 1.0f){
			return instance.dir.normalized;
		}
		else{
			return instance.dir;
		}
	}
	
	#endregion
	
	private Vector3 LowPassFilterAccelerometer()
	{
		// With sensitivity 0.1 the value moves a tenth of the way to the raw reading each frame.
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, sensitivity);
		return lowPassValue;
	}
	
}
