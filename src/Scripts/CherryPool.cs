using System.Collections.Generic;
using UnityEngine;

/*
	Pool of red and yellow cherries. A cherry is free while inactive; Module gives its cherries
	back with SetActive(false).
*/

public class CherryPool : MonoBehaviour
{
	public static CherryPool instance;
	
	// cherries made of each kind the first time one is asked for
	public int preloadCount = 30;
	
	private List<GameObject> redCherries = new List<GameObject>();
	private List<GameObject> yellowCherries = new List<GameObject>();
	
	private void Awake()
	{
		if(instance)
		{
			print("Only one instance of the CherryPool script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	public GameObject getRedCherry(Vector3 pos, Quaternion rot)
	{
		return getCherry(redCherries, Prefabs.instance.redCherryPrefab, pos, rot);
	}
	
	public GameObject getYellowCherry(Vector3 pos, Quaternion rot)
	{
		return getCherry(yellowCherries, Prefabs.instance.yellowCherryPrefab, pos, rot);
	}
	
	private GameObject getCherry(List<GameObject> pool, GameObject prefab, Vector3 pos, Quaternion rot)
	{
		if (pool.Count == 0)
		{
			for (int i = 0; i < preloadCount; i++)
				pool.Add(createCherry(prefab));
		}
		
		GameObject cherry = pool.Find(c => !c.activeSelf);
		if (cherry == null)
		{
			cherry = createCherry(prefab);
			pool.Add(cherry);
		}
		
		cherry.transform.position = pos;
		cherry.transform.rotation = rot;
		cherry.SetActive(true);
		return cherry;
	}
	
	private GameObject createCherry(GameObject prefab)
	{
		GameObject cherry = Instantiate(prefab) as GameObject;
		cherry.transform.parent = transform;
		cherry.SetActive(false);
		return cherry;
	}
}
