/*
 * Static helpers for platform queries, timestamps, dictionary copying, shuffling, camera lookup
 * and culture-aware number formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;




public class Utils{
	
	//
	// Get AndroidOS version.
	//
	public static int getAndroidVersion()
	{
		// The Android build class is reached through JNI only outside the editor, and the editor
		// gets 0.
		if(!Application.isEditor)
			return new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT");
		else
			return 0;
	}
	
	//
	// Get seconds since 1.1.1970 08:00 UTC.
	//
	public static double getTimeStamp()
	{
		System.DateTime originTimeStamp = new System.DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		
		// Seconds are counted from the fixed origin above rather than the Unix epoch, so the
		// result is 28800 less than the Unix timestamp.
		return (System.DateTime.UtcNow - originTimeStamp).TotalSeconds;
	}
	
	public static double getTimeStamp(System.DateTime time)
	{
		System.DateTime originTimeStamp = new System.DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		
		return (time - originTimeStamp).TotalSeconds;
	}
	
	//
	// Copy one dictionary type variable into another.
	//
	public static Dictionary<TKey, TValue> 
	copyDictionary<TKey, TValue>(Dictionary<TKey, TValue> source) 
	{
	    // This is a shallow copy: keys and values are added as they are, so reference-type values
	    // stay shared with the source.
	    Dictionary<TKey, TValue> copy = new Dictionary<TKey, TValue>();
	    foreach(KeyValuePair<TKey, TValue> kvp in source) {
	        copy.Add(kvp.Key, kvp.Value);
	    }
	    return copy;
	}

	
	//
	// Random gameObjects in array.
	//
	
	public static UnityEngine.Object[] randomizeBuiltinArray(UnityEngine.Object[] arr, int seed) {
		UnityEngine.Random.seed = seed;
		// This is a Fisher–Yates shuffle done in place. The exclusive int bound of Range gives r
		// in 0..i, and setting the global seed makes the order repeatable.
		for (var i = arr.Length - 1; i > 0; i--) {
			var r = UnityEngine.Random.Range(0,i+1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
		return arr;
	}
	
	//
	// --- Find Camera object
	//
	public static Camera getCamera(string name)
	{
		Camera cam = null;
		
		int length = Camera.allCameras.Length;
		for(int i = 0; i < length; i++) {
			Camera c = Camera.allCameras[i];
			// There is no break, so with duplicate names the last match wins.
			if(c.name == name) {
				cam = c;
			}
		}
			
		if(cam == null) {
			Debug.LogWarning("_-_-_ NO CAMERA _-_-_-_");
		}
		
		return cam;
	}
	
	//
	// --- Convert number to string with commas.
	//
	public static string intToString(int num)
	{
		// N0 adds the current culture's group separators, so 1234567 gives 1,234,567 in en-US.
		return num.ToString("N0", CultureInfo.CurrentCulture);
	}
	
	//
	// --- Convert number to string with 3 decimal places.
	//
	public static string floatToString(float num)
	{
		return num.ToString("N3", CultureInfo.CurrentCulture);
	}
	
	//
	// --- Convert number to string with 5 decimal places.
	//
	public static string doubleToString(double num)
	{
		return num.ToString("N5", CultureInfo.CurrentCulture);
	}
}
