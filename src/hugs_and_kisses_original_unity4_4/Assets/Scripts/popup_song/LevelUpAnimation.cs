/*
 * Plays a level-up sign that pulses toward the scale field, holds for timeToStayAlive, then
 * shrinks to nothing and destroys its object. Start hides the object, so startAnim must be called
 * to show it.
 */
using UnityEngine;
using System.Collections;

public class LevelUpAnimation : MonoBehaviour
{
	public GameObject lvlUpSign;
	public ParticleEmitter bigSunParticles;
	public float time = 0.25f;
	public float timeToStayAlive = 3f;
	public float timeToDisappear = 0.5f;
	public Vector3 scale = new Vector3(1,1,1);
	
	// Use this for initialization
	void Start()
	{
		gameObject.SetActive(false);
	}
	
	public void startAnim()
	{
		gameObject.SetActive(true);
		
		iTween.ScaleTo(lvlUpSign, new Hashtable()
		{
			{"time", time},
			{"scale", scale},
			{"easeType", "linear"},
			{"loopType", "pingPong"}
		});
		
		// No target scale is given, so this tween only acts as a timer whose onComplete starts the
		// exit.
		iTween.ScaleTo(gameObject, new Hashtable()
		{
			{"time", timeToStayAlive},
			{"easeType", "linear"},
			{"onComplete", "DestroyAnimation"},
			{"onCompleteTarget", gameObject}
		});
	}
	
	private void DestroyAnimation()
	{
		iTween.Stop(lvlUpSign);
		bigSunParticles.emit = false;
		
		iTween.ScaleTo(lvlUpSign, new Hashtable()
		{
			{"time", timeToDisappear},
			{"scale", Vector3.zero},
			{"easeType", "linear"},
			{"onComplete", "DestroyGameObject"},
			{"onCompleteTarget", gameObject}
		});
	}
	
	private void DestroyGameObject()
	{
		Object.Destroy(gameObject);
	}
}
