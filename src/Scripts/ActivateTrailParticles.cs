using UnityEngine;

/*
	The trail effect of a pickup: once picked up, the TrailSplineEffect on this object plays and
	then the object goes away.
*/

public class ActivateTrailParticles : MonoBehaviour
{
	public void BeginSplineParticles()
	{
		TrailSplineEffect trail = GetComponent<TrailSplineEffect>();
		trail.setCallback("onTrailComplete", gameObject);
		trail.StartTrailAnimation();
	}
	
	private void onTrailComplete()
	{
		Destroy(gameObject);
	}
}
