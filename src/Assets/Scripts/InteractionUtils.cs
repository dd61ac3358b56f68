/*
 * Dispatches click or tap callbacks for registered objects. A static list of Hashtables shared by
 * every InteractionUtils component records, for each object, the callback name, target, camera,
 * parameters and a mask for the object's own layer. Each frame Update raycasts through each
 * entry's camera. A press remembers the object hit, and a release on that same object sends the
 * callback to the target by SendMessage. Destroying any component clears the whole registry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractionUtils : MonoBehaviour {

	private static float raycastDepth = 100f;	
	private static List<Hashtable> objects = new List<Hashtable>();
	private GameObject hitObject;
	
	
	public static void addObject(GameObject go, string callback, GameObject callbackTarget, Camera cam, Hashtable parameters, bool unique)
	{
		if(go.collider != null || go.rigidbody != null)
		{
			// Reads as (unique && !hasObject(go)) || !unique, so duplicates are refused only when
			// unique is true.
			if(unique && !hasObject(go) || !unique){
				Hashtable hash = new Hashtable();
				hash.Add("go",go);
				hash.Add("callback",callback);
				hash.Add("callbackTarget",callbackTarget);
				hash.Add("cam",cam);
				hash.Add("params",parameters);
				// One-bit mask of the object's layer; layer 8 gives 256, so the raycast ignores
				// every other layer.
				hash.Add("layerMask",(1 << go.layer));
				
				objects.Add(hash);
			}
		} else {
				print("YOU NEED TO ADD COLLIDER OR RIGIDBODY TO THE OBJECT YOU WANT TO CLICK !!! "+go.name);
		}
	}
	/// <summary>
	/// Short overloads register a unique entry with no parameters; the shorter one uses
	/// Camera.main.
	/// </summary>
	public static void addObject(GameObject go, string callback, GameObject callbackTarget, Camera cam)
	{
		addObject(go, callback, callbackTarget, cam, null, true);
	}
	public static void addObject(GameObject go, string callback, GameObject callbackTarget)
	{
		addObject(go, callback, callbackTarget,Camera.main, null, true);
	}
	public static bool hasObject(GameObject go)
	{
		for(int i=0; i<objects.Count; i++)
		{
			Hashtable hash = objects[i];	
			GameObject myGo = (GameObject)hash["go"];
			if(go == myGo)
			{
				return true;
			}
		}
		return false;
	}
	public static void removeObject(GameObject go)
	{
		for(int i=0; i<objects.Count; i++)
		{
			Hashtable hash = objects[i];	
			GameObject myGo = hash["go"] as GameObject;
			if(go == myGo)
			{
				// Only the first match goes, so entries added with unique false can remain.
				objects.RemoveAt(i);
				return;
			}
		}	
	}
			
	public void Update()
	{
		for(int i=0; i<objects.Count; i++)
		{
			Hashtable hash = objects[i];
			Camera cam = hash["cam"] as Camera;
			Ray ray = CursorUtils.ray(cam);
			// Entries whose ray has a zero origin or zero direction are skipped.
			if(ray.origin!=Vector3.zero)
			{
				if(ray.direction!=Vector3.zero)
				{
					if(CursorUtils.hitState() == CursorUtils.HitState.Down)
					{
						RaycastHit hit = new RaycastHit();
						if(Physics.Raycast(ray, out hit,raycastDepth,(int)hash["layerMask"]))
						{
							// hitObject belongs to the component, while the registry is static, so
							// later entries that hit overwrite it during the same press.
							hitObject = hit.transform.gameObject;
						}
					}
					else if(CursorUtils.hitState() == CursorUtils.HitState.Up)
					{
						RaycastHit hit = new RaycastHit();
						if(Physics.Raycast(ray, out hit,raycastDepth,(int)hash["layerMask"]))
						{
							// The release must hit the same object as the press, or this entry is
							// skipped.
							if(hit.transform.gameObject != hitObject)
							{
								continue;
							}
							GameObject myGo = hash["go"] as GameObject;
							if((myGo.collider!=null && hit.collider == myGo.collider)
								|| (myGo.rigidbody!=null  && hit.rigidbody == myGo.rigidbody))
							{
								GameObject callbackTarget = hash["callbackTarget"] as GameObject;
								// DontRequireReceiver means a missing method on the target is
								// ignored, not reported.
								callbackTarget.SendMessage(hash["callback"] as string,hash["params"],SendMessageOptions.DontRequireReceiver);
								hitObject = null;
								// Stops after one dispatch so one release fires at most one
								// callback.
								break;
							}
						}
					}
				}
			}
		}
	}
	
	public void OnDestroy()
	{
		objects.Clear();
	}
}
