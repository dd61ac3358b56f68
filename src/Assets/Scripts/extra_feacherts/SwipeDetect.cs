/*
 * Turns the first touch on screen into at most one swipe per touch and broadcasts it through the
 * static swipeEvent. LateUpdate tracks the touch phases. Began records the start position and
 * time, and each Moved frame calls detectSwipe until a swipe fires. Ended or Canceled then clears
 * the swiped latch so the next touch can swipe. Distances are converted from pixels to inches by
 * dividing by Screen.dpi, and a swipe needs more than 0.04 inches along its dominant axis.
 */
using UnityEngine;

public class SwipeDetect : MonoBehaviour {

    public enum SwipeDirection
    {
		None,
        Up,
        Down,
        Left,
        Right
    }
	
	/// <summary>
	/// Static, so handlers subscribe once for every SwipeDetect; each raise first checks that there
	/// is at least one subscriber.
	/// </summary>
	public static event System.Action<SwipeDirection> swipeEvent;

	public Camera hudCam;
	public float minSwipeDistH = 0.0005f;
	public float minSwipeDistV = 0.00005f;
	public float maxSwipeTime = 0.005f;
	private const float MIN_SWIPE_SPEED = 1.0f;
	
	private float startTime;
	private Vector3 startPos;
	private Vector3 currentPos;
	
	/// <summary>
	/// Shared across instances and reset to None on most frames, so it holds a direction only
	/// briefly after a swipe.
	/// </summary>
	private static SwipeDirection lastSwipe = SwipeDirection.None;
	
	private bool swiped = false;
	
	private void Awake()
	{
		if(hudCam == null) {
			// Falls back to the camera returned by Utils.getCamera when none is set in the
			// inspector.
			hudCam = Utils.getCamera("HudCam");
		}
		
		print("DPI: " + Screen.dpi);
	}
	
	private void LateUpdate()
	{	
		if (Input.touchCount > 0) {
			
			Touch touch = Input.GetTouch(0);
			
			switch(touch.phase) {
				case TouchPhase.Began:
					lastSwipe = SwipeDetect.SwipeDirection.None;
					startPos = touch.position;
					startTime = Time.time;
					break;
				case TouchPhase.Stationary:
					if(swiped) {
						if(lastSwipe != SwipeDirection.None) lastSwipe = SwipeDirection.None;						
					}
					break;
				case TouchPhase.Moved:
					detectSwipe(touch);
					break;
				case TouchPhase.Canceled:
				case TouchPhase.Ended:
					if(lastSwipe != SwipeDirection.None) lastSwipe = SwipeDirection.None;	
					swiped = false;
					break;
				default:
					break;			
			}
		} else {
			if(lastSwipe != SwipeDirection.None) lastSwipe = SwipeDirection.None;
		}
	}
	
	private void detectSwipe(Touch touch)
	{
		if(swiped) {
			if(lastSwipe != SwipeDirection.None) lastSwipe = SwipeDirection.None;
			return;
		}	
		
		currentPos = touch.position;
		
		// The absolute components pick the dominant axis, and a tie goes to the vertical branch.
		Vector2 direction = currentPos - startPos;
		direction.x = Mathf.Abs(direction.x);
		direction.y = Mathf.Abs(direction.y);
		
		float timeDiff = Time.time - startTime;

		float distance = 0;
		float speed = 0;
		
		if(direction.x > direction.y) { //horizontal 
			distance = Mathf.Abs((touch.position.x - startPos.x) / Screen.dpi);
			speed = Mathf.Abs(touch.deltaPosition.x * (Time.deltaTime / touch.deltaTime));
			
			// At 320 dpi, a 20 px move gives 0.0625 inches and fires. A 10 px move gives about
			// 0.031 inches and waits for a later Moved frame.
			if(distance > 0.04) {
				float val = (currentPos.x - startPos.x) / Screen.dpi;
				print("SwipeValue: " + val);
				
				if(val > 0) {
					lastSwipe = SwipeDirection.Right;
					if(swipeEvent != null) 
						swipeEvent(SwipeDirection.Right);
				} else if(val < 0) {
					lastSwipe = SwipeDirection.Left;
					if(swipeEvent != null) 
						swipeEvent(SwipeDirection.Left);
				}
				
				swiped = true;
				
			}
		} else { //vertical
			distance = Mathf.Abs((touch.position.y - startPos.y) / Screen.dpi);
			speed = Mathf.Abs(touch.deltaPosition.y * (Time.deltaTime / touch.deltaTime));
			
			if(distance > 0.04){  
				float val = (currentPos.y - startPos.y) / Screen.dpi;
				print("SwipeValue: " + val);
				
				if(val > 0) {
					lastSwipe = SwipeDirection.Up;
					if(swipeEvent != null) 
						swipeEvent(SwipeDirection.Up);
				} else if(val < 0) {
					// A downward swipe is reported as Left or Right by the sign of its horizontal
					// offset. With no horizontal offset no event fires, yet swiped is still set.
					val = touch.position.x - startPos.x;
					if(val > 0) {
						lastSwipe = SwipeDirection.Right;
						if(swipeEvent != null) 
							swipeEvent(SwipeDirection.Right);
					} else if(val < 0) {
						lastSwipe = SwipeDirection.Left;
						if(swipeEvent != null) 
							swipeEvent(SwipeDirection.Left);
					}
				}
					
				
				swiped = true;

			}
		}
	}
}
