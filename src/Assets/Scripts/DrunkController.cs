/*
 * A single scene-wide instance plays a timed "drunk" camera effect using iTween value tweens.
 * gotDrunk stores a callback name and target, starts a countdown tween, and starts a zoom loop. In
 * that loop the field of view swings up by 30 and back while the camera distance swings between
 * 0.6 and 1.0. When the countdown completes, every tween on this object is stopped, the camera
 * eases back to a field of view of 60 and a distance of 1.0, and the stored callback is sent. The
 * static methods read instance without a null check, so Awake must have run first.
 */
using System.Collections;
using UnityEngine;

public class DrunkController : MonoBehaviour
{
	/// <summary>
	/// Effect length in seconds is BASE_DRUNK_TIME minus the upgrade level times
	/// UPDATE_DRUNK_DECREASE_TIME; for example, an upgrade value of 3 gives 8 - 3*1 = 5 seconds.
	/// </summary>
	public static int BASE_DRUNK_TIME = 8;
	public static float DRUNK_SPEED = 2.8f;
	public static int UPDATE_DRUNK_DECREASE_TIME = 1;
	//-----------------------------------------------------------
	public static DrunkController instance;
	//-----------------------------------------------------------
	string                    completeCallback;
	GameObject                callbackTarget;
	private static float ZOOM_SPEED = 0.3f;
	public CameraFlollow cameraScript;
	public bool hasDrunk = false;
	//-----------------------------------------------------------
	void Awake ()
	{
		// A second copy only logs and keeps the first as instance, so all static calls still drive
		// the first object's tweens.
		if(instance!=null)
		{
			print("Only one instance of the DrunkController script in a scene is allowed");
			return;
		}
		instance = this;
	}
	//-----------------------------------------------------------
	public static void stopDrunk()
	{
		if(instance.hasDrunk)
		{
			
			instance.hasDrunk=false;
			// Stopping by gameObject ends the countdown and both zoom tweens, so the camera keeps
			// whatever field of view and distance it had at that moment.
			iTween.Stop(instance.gameObject);
			
			
		}
	}
	//-----------------------------------------------------------
	public static void pauseDrunk(bool status)
	{
		if(instance.hasDrunk)
		{
			 
			if(status)
			{
						
			// The "value" type covers every ValueTo tween on this object, so the zoom loop pauses
			// and resumes together with the countdown.
			iTween.Pause(instance.gameObject,"value");
			}
			else
			{
			iTween.Resume(instance.gameObject,"value");
			}

		}
		
	}
	//-----------------------------------------------------------
	public static void gotDrunk(string complete,GameObject target)
	{	
		// While an effect is running, further calls are ignored and the first callback is kept.
		if(!instance.hasDrunk)
		{
			instance.hasDrunk = true;
			instance.completeCallback = complete;
			instance.callbackTarget = target;
			                              
			// The same computed value is used as both the end value and the duration, so the
			// countdown lasts that many seconds; nothing happens on each update.
			iTween.ValueTo(instance.gameObject,
			               new Hashtable()
			               { 
					{ "name", "drunkCountdown" }, 
					{ "from", 1 }, 
					{ "to", BASE_DRUNK_TIME-Configuration.upgrade("drunkDurationDecrease")*UPDATE_DRUNK_DECREASE_TIME }, 
					{ "time" , BASE_DRUNK_TIME-Configuration.upgrade("drunkDurationDecrease")*UPDATE_DRUNK_DECREASE_TIME }, 
					{ "easetype" , "linear" }, 
					{ "oncomplete" , "onDrunkTimerComplete" }, 
					{ "oncompletetarget" , instance.gameObject }, 
					{ "onupdate" , "onDrunkTimerUpdate" }, 
					{ "onupdatetarget" , instance.gameObject },
				});
			
			instance.startZoomOut();
		}
		
	}
	//-----------------------------------------------------------
	void onDrunkTimerUpdate(int val)
	{

	}
	//-----------------------------------------------------------
	void onDrunkTimerComplete()
	{
		// Stopping first keeps a pending zoom oncomplete from restarting the loop; the restore
		// tweens are created afterwards, so they still run.
		iTween.Stop(instance.gameObject);
		iTween.ValueTo(instance.gameObject,
		               new Hashtable()
		               { 
					{ "from", instance.cameraScript.gameObject.camera.fieldOfView}, 
					{ "to", 60 }, 
					{ "time" , 1 }, 
					{ "easetype" , "linear" }, 
					{ "onupdate" , "onDrunkenFovUpdate" }, 
					{ "onupdatetarget" , instance.gameObject }, 
					
			});
		
		iTween.ValueTo(this.gameObject,
		               new Hashtable()
		               { 
			{ "from", instance.cameraScript.distance}, 
			{ "to", 1.0f }, 
			{ "time" , 1 }, 
			{ "easetype" , "linear" }, 
			{ "onupdate" , "onDrunkenDistanceUpdate" }, 
			{ "onupdatetarget" , instance.gameObject }, 
					
			});
		
		// hasDrunk is still true during this call, so a gotDrunk issued from the callback is
		// ignored.
		callbackTarget.SendMessage(completeCallback);
		instance.hasDrunk = false;
	} 
	//-----------------------------------------------------------
	void startZoomOut()
	{
		// Both ends are read from the current field of view, giving for example 60 to 90, then 90
		// back to 60 in startZoomIn; only this tween has an oncomplete, so it alone keeps the loop
		// going.
		iTween.ValueTo(instance.gameObject,
		               new Hashtable()
		               { 
			{ "from", instance.cameraScript.gameObject.camera.fieldOfView}, 
			{ "to", instance.cameraScript.gameObject.camera.fieldOfView+30}, 
			{ "time" , ZOOM_SPEED }, 
			{ "easetype" , "linear" }, 
			{ "onupdate" , "onDrunkenFovUpdate" }, 
			{ "onupdatetarget" , instance.gameObject },
			{ "oncomplete" , "onZoomOutComplete" }, 
			{ "oncompletetarget" , instance.gameObject },
			
			});
		
		iTween.ValueTo(instance.gameObject,
		               new Hashtable()
		               { 
			{ "from", instance.cameraScript.distance}, 
			{ "to", 0.6f }, 
			{ "time" , ZOOM_SPEED }, 
			{ "easetype" , "linear" }, 
			{ "onupdate" , "onDrunkenDistanceUpdate" }, 
			{ "onupdatetarget" , instance.gameObject }
			
			});
	}
	//-----------------------------------------------------------
	void onZoomOutComplete()
	{
		startZoomIn();
		
	}
	//-----------------------------------------------------------
	void startZoomIn()
	{
		iTween.ValueTo(instance.gameObject,
		               new Hashtable()
		               { 
			{ "from", instance.cameraScript.gameObject.camera.fieldOfView}, 
			{ "to", instance.cameraScript.gameObject.camera.fieldOfView-30}, 
			{ "time" , ZOOM_SPEED }, 
			{ "easetype" , "linear" }, 
			{ "onupdate" , "onDrunkenFovUpdate" }, 
			{ "onupdatetarget" , instance.gameObject },
			{ "oncomplete" , "onZoomInComplete" }, 
			{ "oncompletetarget" , instance.gameObject },

			});
	
		iTween.ValueTo(this.gameObject,
		               new Hashtable()
		               { 
			{ "from", instance.cameraScript.distance}, 
			{ "to", 1.0f }, 
			{ "time" , ZOOM_SPEED }, 
			{ "easetype" , "linear" }, 
			{ "onupdate" , "onDrunkenDistanceUpdate" }, 
			{ "onupdatetarget" , instance.gameObject }
			
			});
	}
	//-----------------------------------------------------------
	void onZoomInComplete()
	{
		startZoomOut();
	}
	//-----------------------------------------------------------
	void onDrunkenFovUpdate(float val)
	{
		// The camera on the follow script's object is changed directly on every tween step.
		instance.cameraScript.gameObject.camera.fieldOfView = val;
	}
	//-----------------------------------------------------------
	void onDrunkenDistanceUpdate(float val)
	{
		instance.cameraScript.distance = val;
	}
}
