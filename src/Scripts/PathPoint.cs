using UnityEngine;

// Class used for the points placed in inspector
// defines how the modules will be connected

public class PathPoint : MonoBehaviour {
	
	public bool isDummy; // a non physible point in the path that can be used to make steeper slopes
	
	public PathPoint() {
	
	}
	
	// returns the position of game object
	public Vector3 getPosition(){
		return transform.position;
	}
}
