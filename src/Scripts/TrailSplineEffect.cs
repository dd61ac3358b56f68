using UnityEngine;

public class TrailSplineEffect : MonoBehaviour {
	
	// Trail pick up object controller
	public Transform[] gObjTransform = new Transform[6];
	public float radius = 1f;
	
	// Speed of object move in trail
	public float speed = 5f;
	private float percentT = 0f;
	
	// Start 
	private bool isStarted = false;
	
	// is reverse
	public bool isReverse = false;
	
	// Structure of each pick cherry
	public struct Coordinates {
		public Vector3[] point3;
	}	
	/// <summary>
	/// Start fills these before any Update, and all 6 slots of gObjTransform must be set.
	/// </summary>
	Coordinates[] objectCoords = new Coordinates[6];
	
	// Use this for initialization
	void Start () {
		// Runs once, so later changes to radius or isReverse do not move the paths.
		PositionInCircle(radius);
	}
	
	// Update is called once per frame
	void Update () {
		if(isStarted) BeginTrailSpiral();
	}
	
	void BeginTrailSpiral() {
		// Get coordinate bases on percentT
		for(int i = 0; i < 6; i++) {
			Vector3 thisPoint = PathUtils.pointOnPath(objectCoords[i].point3, percentT);
			gObjTransform[i].localPosition = thisPoint;
		}
		// We slowly increment to the end (percentT == 1)
		if(percentT <= 1f) {
			// A full run takes about 1/speed seconds, e.g. 0.2 s at speed 5.
			percentT += speed * Time.deltaTime;
		} else {
			// Stop and notify the callback target
			isStarted = false;
			endTarget.SendMessage(endFunction);
		}
	}
	
	// semicircular generated positions
	void PositionInCircle(float radius) {
		for(int i = 0; i < 6; i ++) {
			objectCoords[i].point3 = new Vector3[3];
			// Six ends 60 degrees apart, e.g. radius 1 and i=1 give (0.5, 0, 0.866).
			float angle = 60 * i;
			float posX = radius * Mathf.Cos(angle * Mathf.PI / 180);
			float posZ = radius * Mathf.Sin(angle * Mathf.PI / 180);
			if(isReverse) {
				objectCoords[i].point3[0] = new Vector3(posX, 0, posZ);
				gObjTransform[i].localPosition = objectCoords[i].point3[0];
				objectCoords[i].point3[2] = Vector3.zero;
				objectCoords[i].point3[1] = MidPointPerpendicular(objectCoords[i].point3[2], objectCoords[i].point3[0]);
			} else {
				objectCoords[i].point3[0] = Vector3.zero;
				objectCoords[i].point3[2] = new Vector3(posX, 0, posZ);
				objectCoords[i].point3[1] = MidPointPerpendicular(objectCoords[i].point3[0], objectCoords[i].point3[2]);
			}
		}
	}
	
	// Mid point of 3 consecutive points to create a sprialbolic trail
	Vector3 MidPointPerpendicular(Vector3 startPoint, Vector3 endPoint) {
		Vector3 result;
		Vector3 connection = endPoint - startPoint;
		connection *= 0.5f;
		Vector3 perpendicular = Vector3.up * 0.5f - connection;
		Vector3 add = endPoint - connection;
		// Start (0,0,0) and end (1,0,0) give (0.5, 0, -0.25).
		result = Vector3.Cross(perpendicular, add) + connection;
		return result;
	}
	
	public void setCallback(string function, GameObject target){
		endFunction = function;
		endTarget = target;
	}
	
	private string endFunction;
	private GameObject endTarget;
	
	
	public void StartTrailAnimation() {
		isStarted = true;
	}

}
