/*
 * Tracks one pointer each frame and shares it through static accessors, so any script can query it
 * without holding a reference to the component. Update polls the mouse in the editor or web player
 * and touches elsewhere. It writes a shared screen position and a four-value press state, plus,
 * for touch, the delta of the last move. Static helpers turn the stored screen position into a
 * camera ray or a world point at a chosen depth. The values are only current while an instance
 * runs Update each frame.
 */
using UnityEngine;

public class CursorUtils : MonoBehaviour
{
	// Enumerates the finger's hit/touch mode
	public enum	HitState
	{
		Up = 0,
		Down = 1,
		UpNoChange = 2,
		DownNoChange = 3,
	}
	
    /// <summary>
    /// Static, so every instance and every accessor share one pointer; it starts released with no
    /// pending transition.
    /// </summary>
    private static CursorUtils.HitState cursorState =  CursorUtils.HitState.UpNoChange;
    private static Vector3 cursorPosition = Vector3.zero;
    /// <summary>
    /// Written only on the touch path, from the tracked touch's Moved phase, and cleared one frame
    /// after a release once no touches remain.
    /// </summary>
    private static Vector2 deltaPos = new Vector2();
    private static float deltaT = 0.0f;
	
    // Store which ID the finger had at last frame. Make sure we're not adding
    // multiple taps at once by checking which is the first finger this frame
    private int lastTouchId;
	

    void  Update()
    {
        if (Application.isEditor || Application.isWebPlayer)
        {
            cursorPosition = Input.mousePosition;
			
            // A Fire1 press or release sets the transition value for one frame; on the next frame
            // without a button event it decays to the matching NoChange value.
            if (Input.GetButtonDown("Fire1"))
            {
                cursorState = CursorUtils.HitState.Down;
            }
            else if (Input.GetButtonUp("Fire1"))
            {
                cursorState = CursorUtils.HitState.Up;
            }
            else if (cursorState == CursorUtils.HitState.Down)
            {
                // was down but no change this frame
                cursorState = CursorUtils.HitState.DownNoChange;
            }
            else if (cursorState == CursorUtils.HitState.Up)
            {
                // was undown but no change this frame
                cursorState = CursorUtils.HitState.UpNoChange;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                Touch theTouch = new Touch();
                // check if we have a touch already
                foreach (Touch touch in Input.touches)
                {
                    // Prefers the finger tracked last frame, and each non-matching touch resets
                    // the fallback to the first touch. With fingers 3 and 5 down and 5 tracked,
                    // the second pass finds 5 and breaks; if none match, the first touch is used.
                    if (touch.fingerId == this.lastTouchId)
                    {
                        theTouch = touch;
                        break;
                    }

                    // didn't have an existing touch. Get first touch.
                    theTouch = Input.GetTouch(0);
                }
                // Remembering the id keeps the same finger tracked while other fingers come and
                // go.
                this.lastTouchId = theTouch.fingerId;
				
                cursorPosition = new Vector3(theTouch.position.x, theTouch.position.y, 0);
				
                // Began, Ended and Canceled give transition values, while Moved and Stationary
                // decay them like a held button; only Moved records a delta.
                if (theTouch.phase == TouchPhase.Began)
                {
                    cursorState = CursorUtils.HitState.Down;
                }
                else if (theTouch.phase == TouchPhase.Moved)
                {
                    if (cursorState == CursorUtils.HitState.Down)
                    {
                        cursorState = CursorUtils.HitState.DownNoChange;
                    }
                    else if (cursorState == CursorUtils.HitState.Up)
                    {
                        cursorState = CursorUtils.HitState.UpNoChange;
                    }
					
                    CursorUtils.deltaPos = theTouch.deltaPosition;
                    CursorUtils.deltaT = theTouch.deltaTime;
                }
                else if (theTouch.phase == TouchPhase.Stationary)
                {
                    if (cursorState == CursorUtils.HitState.Down)
                    {
                        cursorState = CursorUtils.HitState.DownNoChange;
                    }
                    else if (cursorState == CursorUtils.HitState.Up)
                    {
                        cursorState = CursorUtils.HitState.UpNoChange;
                    }
                }
                else if (theTouch.phase == TouchPhase.Canceled || theTouch.phase == TouchPhase.Ended)
                {
                    cursorState = CursorUtils.HitState.Up;
                }
            }
            else
            {
                // With no touches a pending transition still decays, and the deltas are cleared on
                // the frame after a release.
                if (cursorState == CursorUtils.HitState.Down)
                {
                    // was down but no change this frame
                    cursorState = CursorUtils.HitState.DownNoChange;
                }
                else if (cursorState == CursorUtils.HitState.Up)
                {
                    // was undown but no change this frame
                    cursorState = CursorUtils.HitState.UpNoChange;
                    
                    CursorUtils.deltaPos = Vector2.zero;
                    CursorUtils.deltaT = 0.0f;
                }
            }
        }
    }
	
    public static Vector2 deltaPosition()
    {
        return CursorUtils.deltaPos;
    }
	
    public static float deltaTime()
    {
        return CursorUtils.deltaT;
    }
	
    public static Ray ray(Camera cam)
    {
        // A ray is built while pressed and on the release frame, so a release point can still be
        // raycast; in UpNoChange a default Ray is returned.
        if (cursorState == CursorUtils.HitState.Down || cursorState == CursorUtils.HitState.DownNoChange || cursorState == CursorUtils.HitState.Up)
        {
            if (cam == null)
            {
                cam = Camera.main;
            }
            return cam.ScreenPointToRay(cursorPosition);
        }
        else
        {
            return new Ray();
        }
    }
	
    public static Ray ray()
    {
        return ray(Camera.main);
    }
	
    public static CursorUtils.HitState hitState()
    {
        return cursorState;
    }
	
    public static Vector3 cursorPositionPx()
    {
        return cursorPosition;
    }
	
    /// <summary>
    /// ScreenToWorldPoint reads the z of its argument as distance along the camera's view, so
    /// distFromCam sets the depth of the returned point.
    /// </summary>
    public static Vector3 cursorPosition3D(float distFromCam, Camera cam)
    {
        var curPos = cam.ScreenToWorldPoint(new Vector3(cursorPosition.x, cursorPosition.y, distFromCam));
        return curPos;
    }

    public static Vector3 cursorPosition3D(float distFromCam)
    {
        var curPos = Camera.main.ScreenToWorldPoint(new Vector3(cursorPosition.x, cursorPosition.y, distFromCam));
        return curPos;
    }
	
    /// <summary>
    /// The returned point lies at the same camera depth as obj.
    /// </summary>
    public static Vector3 cursorPosition3D(GameObject obj, Camera cam)
    {
        var curPos = cam.ScreenToWorldPoint(new Vector3(cursorPosition.x, cursorPosition.y, CursorUtils.distanceFromCam(obj, cam)));
        return curPos;
    }
	
    public static Vector3 cursorPosition3D(GameObject obj)
    {
        var curPos = Camera.main.ScreenToWorldPoint(new Vector3(cursorPosition.x, cursorPosition.y, CursorUtils.distanceFromCam(obj, Camera.main)));
        return curPos;
    }
	
    /// <summary>
    /// Projects the camera-to-object offset onto the camera's forward axis, giving depth along the
    /// view rather than straight-line distance. An object 3 units ahead and 4 to the side gives 3,
    /// not 5.
    /// </summary>
    public static float distanceFromCam(GameObject obj, Camera cam)
    {
        var dist = Vector3.Dot(obj.transform.position - cam.transform.position, cam.transform.forward);
        return dist;
    }
	
    public static float distanceFromCam(GameObject obj)
    {
        var dist = Vector3.Dot(obj.transform.position - Camera.main.transform.position, Camera.main.transform.forward);
        return dist;
    }
}
