// Stand-in for iTweenPath, the iTween path editor's component: a named list of world points.
// Enabled paths are looked up by their pathName when asked (so a name set after AddComponent counts).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static readonly List<iTweenPath> paths = new List<iTweenPath>();

	void OnEnable() { if (!paths.Contains(this)) paths.Add(this); }
	void OnDisable() { paths.Remove(this); }

	// a fresh copy each call: callers change the points they get
	public static Vector3[] GetPath(string requestedName)
	{
		for (int i = paths.Count - 1; i >= 0; i--)
			if (string.Equals(paths[i].pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return paths[i].nodes.ToArray();
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}

	public static Vector3[] GetPathReversed(string requestedName)
	{
		Vector3[] p = GetPath(requestedName);
		if (p != null) Array.Reverse(p);
		return p;
	}
}
