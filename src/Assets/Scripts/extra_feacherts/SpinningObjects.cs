/*
 * Places copies of a prefab evenly on a circle in this object's local XZ plane and spins them
 * around its center. Start fills the transform and angle arrays that Update and PositionInCircle
 * share by index. Each frame an object is first aimed at the center, then its angle advances and
 * it moves.
 */
using UnityEngine;

public class SpinningObjects : MonoBehaviour {
	private const int DEF_NUM_OF_OBJS = 3;
	private const float DEF_RAD = 0.1f;

	public float radius;
	public int numberOfObjects;
	public GameObject objectPrefab;
	public float spinSpeed = 100;
    private Transform[] spinObjectsTrans;
	private float[] objectAngles;
	private Vector3 centerPos;
	
	private void Awake()
	{
		// A zero radius would stack every object on the center, so it falls back to the default.
		if(radius == 0) {
			radius = DEF_RAD;	
		}
	}
	
	private void Start () 
	{
		if(numberOfObjects == 0) {
			numberOfObjects = DEF_NUM_OF_OBJS;
		}
		
		spinObjectsTrans = new Transform[numberOfObjects];
		objectAngles = new float[numberOfObjects];

		// Slot 0 holds the prefab's own transform rather than a clone, so only numberOfObjects - 1
		// copies are made.
		spinObjectsTrans[0] = objectPrefab.transform;
		
		for(int i = 1; i < numberOfObjects; i++) {
			GameObject spinObj = Instantiate(objectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			spinObjectsTrans[i] = spinObj.transform;
			spinObjectsTrans[i].parent = transform; //make this GameObject parent for all these objects
		}
		
		centerPos = Vector3.zero;
		
		int index = 0;
		foreach(Transform trans in spinObjectsTrans) {
			// This spaces the objects evenly: with 3 objects the start angles are 0, 120 and 240
			// degrees.
			trans.localPosition = PositionInCircle(centerPos, radius, index, false);
			index++;
		}
	}
	
	private void Update () 
	{
		Vector3 dir;
		Quaternion rot;
		Vector3 pos;
		
		for(int i = 0; i < numberOfObjects; i++) {
			Transform trans = spinObjectsTrans[i];
	
			//looking at the center
			dir = centerPos - trans.localPosition;
			rot = Quaternion.LookRotation(new Vector3(dir.x, dir.y, dir.z));
			trans.localRotation = rot;
			
			//circle moving
			pos = PositionInCircle(centerPos, radius, i, true);
			trans.localPosition = pos;	
			
		}
		
	}
	
	private Vector3 PositionInCircle(Vector3 center, float radius, int currNum, bool isRotating)
	{
		float angle;
		if(!isRotating) {
			angle = ((360f/numberOfObjects) * currNum); 
			objectAngles[currNum] = angle;
		} else {
			angle = objectAngles[currNum];
			// Wrapping before the step keeps the stored angle below 360 plus one frame's advance.
			if(angle >= 360) {
				angle -= 360;
			}
			angle += spinSpeed * Time.deltaTime;
			objectAngles[currNum] = angle;
		}
		
		Vector3 pos;
		float x = center.x + radius * Mathf.Cos(angle * Mathf.PI / 180);
		float y = center.y;
		float z = center.z + radius * Mathf.Sin(angle * Mathf.PI / 180);
		pos = new Vector3(x,y,z);

		return pos;
	}
	
	private void DestroyObjects()
	{
		foreach(Transform trans in spinObjectsTrans) {
			Destroy(trans.gameObject);
		}
		
		this.enabled = false;
	}
}
