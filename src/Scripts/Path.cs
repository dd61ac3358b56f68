using UnityEngine;

/*
	Represents the Path a module takes. Defined by a series of waypoints in the inspector.
*/

public class Path : MonoBehaviour {
	
	// Array tha holds all the points for this path
	private PathPoint[] pathPoints;
	
	// The amount of individual waypoints to target while traversing the path (the higher, the smoother and more expensive)
	public static int PATH_WAYPOINTS = 100;
	
	// Called right after the module added to the scene
	public void initPath() {
		// fills the pathPoints array with GameObjects as children of this Path
		createAllPathPoints();
	}
	
	// Fills the pathPoints array with the Path's children (must be in the correct order in inspector)
	private void createAllPathPoints(){	
	    
		// Be sure the array is initialized with the amount of points
		pathPoints = new PathPoint[transform.childCount];
		
		int count = 0;
		// for each child as transform component in this path gameobject
	    foreach (Transform child in transform) {
			// Get the PathPoint in the child as we want its position
			PathPoint pp  = child.gameObject.GetComponent<PathPoint>();
			// Store the child in the array
			pathPoints[count] = pp;
			// increase our counter
			count++;
		}
	}
	
	// Returns a certain waypoint given indexOnPath
	public PathWaypoint getWaypoint(int idx) {
		// indexOnPath is a value 0 - 1 representing position on path
		float indexOnPath = (float)idx / (float)PATH_WAYPOINTS;
		
		// Get a point around our path
		Vector3 posOnPath = PathUtils.pointOnPath(pathPoints, indexOnPath);
		
		int pointIndex = Mathf.Min(Mathf.FloorToInt(indexOnPath * (pathPoints.Length - 1)), pathPoints.Length - 2) + 1;
		
		PathWaypoint result = new PathWaypoint();
		result.position = posOnPath;
		
		if (pathPoints[pointIndex - 1].isDummy || pathPoints[pointIndex].isDummy) {
			result.isDummy = true;
		} else {
			result.isDummy = false;
		}
		
		return result;
	}
}
