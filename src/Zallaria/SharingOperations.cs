/*
 * Holds only a static singleton reference, set by the first Awake; later copies leave it
 * unchanged.
 */
using UnityEngine;


public class SharingOperations : MonoBehaviour
{
	public static SharingOperations instance;
	
	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the SharingOperations script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	
	private void OnDestroy()
	{
	}
}
