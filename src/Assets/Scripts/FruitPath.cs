/*
 * Gathers the FruitPoint of each direct child, in child order, into an array.
 */
using UnityEngine;

public class FruitPath : MonoBehaviour {
	FruitPoint[] fruitSpawnPoints;

	public void createAllPathPoints()
	{
		fruitSpawnPoints = new FruitPoint[transform.childCount];
		int index = 0;
		foreach(Transform t in transform)
		{
			FruitPoint p = t.gameObject.GetComponent<FruitPoint>();
			fruitSpawnPoints[index] = p;
			index++;
		}
	}

	/// <summary>
	/// Returns null until createAllPathPoints has run.
	/// </summary>
	public FruitPoint[] getFruitPoints()
	{
		return fruitSpawnPoints;
	}

	
}
