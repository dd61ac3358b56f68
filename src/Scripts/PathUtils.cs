using UnityEngine;

public class PathUtils {
	
	// MATH UTILS FOR PATH ALGORITHM	
	
    // Plugging in path control points
    // This function will take your path, as an array of vectors, and feed back the control points, taking into account the fact that the path needs an extra control point at the front and the end
    // that just serves as a control point.
    // The returned vector will have 2 more vector3's than path did
    // Parameters:
  
    // path = an array of vector3 vertices, that tells the waypoints that the curve should smoothly pass through
    // *** CONFUSION ALERT: to clarify; your curve is a spline, and the control points are on the spline, but your curve is not on top of your control points. Your
    // curve runs in between your control points
    // outputVectorArry = empty vector3 array that will have the control points placed into it. This should be 2 elements larger than your path lenght, as outlined above

    public static Vector3 pointOnPath(Vector3[] path, float percent) {
        return interp(pathControlPointGenerator(path), percent);
    }
    
    public static Vector3 pointOnPath(PathPoint[] path, float percent) {
        return interp(pathControlPointGenerator(convertPathPointsToVector3(path)), percent);
    }


    /// <summary>
    /// Needs at least 2 points: the ends are read at indices 1, 2 and Length-3, and a single point
    /// fails. The result has the 4 points that interp needs.
    /// </summary>
    public static Vector3[] pathControlPointGenerator(Vector3[] path) {
		
        Vector3[] outputVectorArry;
        
        //note: this approach was picked because it is simple and because putting a Vector3 result_array into the Vector3 .pathControlPointGenerator function caused stack overflow
        int ARRAY_ADD = 2; // this is the number of extra elements we need to add on for the control points

        outputVectorArry = new Vector3[path.Length + ARRAY_ADD];
        System.Array.Copy(path, 0, outputVectorArry, 1, path.Length); // this will copy the array into the center of another array, that is 2 elements longer than the original array

        // Each end is extended by mirroring its neighbour, e.g. path (0,0,0),(1,0,0) gives
        // (-1,0,0) in front and (2,0,0) at the end.
        outputVectorArry[0] = outputVectorArry[1] + (outputVectorArry[1] - outputVectorArry[2]);
        outputVectorArry[outputVectorArry.Length - 1] = outputVectorArry[outputVectorArry.Length - 2] + (outputVectorArry[outputVectorArry.Length - 2] - outputVectorArry[outputVectorArry.Length - 3]);

        return outputVectorArry;

    }


    /// <summary> Creates a curve along a series of waypoints. (version: 1.2) </summary>
    /// <param name="pts"> control points; say there are 4, pt0, pt1, pt2, and pt3, with the curve forming between 1 and 2 </param>
    /// <param name="t"> the percent along the current curve. </param>
    /// <returns></returns>
    public static Vector3 interp(Vector3[] pts, float t) {
        // One section per point after the first three, e.g. 5 points give 2 sections; t=0.75 lands
        // in section 1 with u=0.5.
        int numSections = pts.Length - 3;
        // Clamping keeps t=1 inside the last section with u=1 instead of reading past the array.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        // Outer points are moved onto their own direction at distance |b-c|, so end slopes scale
        // with this section's length. If a equals b, Normalize gives zero.
        Vector3 x = a - b;
        Vector3 y = d - c;
        x.Normalize();
        y.Normalize();
        float temp = (b - c).magnitude;
        x *= temp;
        y *= temp;

        a = b+x;
        d = c+y;

        // Catmull-Rom form: u=0 gives b and u=1 gives c.
        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
	
	// Takes an array of PathPoints and converts each points position into a Vector3
    public static Vector3[] convertPathPointsToVector3(PathPoint[] path) {
        
		Vector3[] result = new Vector3[path.Length];
		
		for (int i = 0; i < path.Length; ++i) {
			result[i] = path[i].getPosition();
		}
		
		return result;
    }
}
