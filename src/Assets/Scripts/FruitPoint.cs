/*
 * Exposes this object's world position and rotation, plus a dummy flag.
 */
using UnityEngine;

public class FruitPoint : MonoBehaviour {

	public bool isDummy;
	public Vector3 getPosition()
	{
		return transform.position;
	}

	public Quaternion getRotation()
	{
		return transform.rotation;
	}
}
