using UnityEngine;

/*
	Keeps the main camera behind its target. distance scales the offset (1 normal, smaller when zoomed in).
*/

public class CameraFlollow : MonoBehaviour
{
	public float distance = 1;
	// camera position relative to the target, in the target's space, at distance 1
	public Vector3 offset = new Vector3(0, 0.6f, -1.2f);
	// the point looked at, relative to the target
	public Vector3 lookOffset = new Vector3(0, 0.255f, 0);
	public float damping = 6;
	
	private Transform target;
	private bool following;
	
	public void setTarget(GameObject go)
	{
		target = go.transform;
	}
	
	public void setFollowing(bool status)
	{
		following = status;
	}
	
	public void alignCamera()
	{
		transform.position = followPosition();
		transform.LookAt(target.position + lookOffset);
	}
	
	private Vector3 followPosition()
	{
		return target.position + target.rotation * (offset * distance);
	}
	
	private void LateUpdate()
	{
		if (!following || target == null)
			return;
		
		transform.position = Vector3.Lerp(transform.position, followPosition(), Mathf.Min(1, damping * Time.deltaTime));
		transform.LookAt(target.position + lookOffset);
	}
}
