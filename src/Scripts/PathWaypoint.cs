/*
 * Plain data for one sampled path position and its dummy flag.
 */
using UnityEngine;


public class PathWaypoint {
	
	public Vector3 position;
	public bool isDummy;
	public Vector3 invOldPos;
	
}
