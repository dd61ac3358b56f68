/*
 * Holds one array of PathWaypoint objects, set and read whole.
 */
using UnityEngine;

public class PathNode {

	private PathWaypoint[] node;
	
	public void setNode(PathWaypoint[] pw) {
		node = pw;
	}
	
	public PathWaypoint[] getNode() {
		return node;
	}
}
