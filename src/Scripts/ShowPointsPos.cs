/*
 * Editor gizmo drawing a sphere two units above this object's position.
 */
using UnityEngine;

public class ShowPointsPos : MonoBehaviour {
	
	public Color col = Color.blue;
	public float size = .04f;
	
	void OnDrawGizmos()
	{
		Gizmos.color = col;
		Gizmos.DrawSphere(transform.position + new Vector3(0,2,0), size);
	}

}
