/*
 * Builds a bare scene with an orthographic camera carrying InteractionUtils and a separate object
 * holding CursorUtils, then registers colliders with named tap callbacks. Touches are fed through
 * Input.touch, one engine step per phase, so a Began followed by an Ended on one point makes a
 * tap. The test checks two things: a tap beside the button reaches no callback, and a tap on it
 * calls the button's onTap once while the registered object behind it stays at zero.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A tap, through the first commit's CursorUtils and InteractionUtils run by the engine stand-in: only the touched object's callback runs.
public class InputTests
{
	public class TapCounter : MonoBehaviour
	{
		public int taps;
		void onTap() { taps++; }
	}

	static Camera newWorld()
	{
		// A GUID in the directory name gives each world a data directory no other world shares.
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-tests-" + Guid.NewGuid()));
		Engine.reset();
		GameObject camGo = new GameObject("HudCam");
		Camera cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		new GameObject("Input").AddComponent<CursorUtils>();
		camGo.AddComponent<InteractionUtils>();
		return cam;
	}

	/// <summary>
	/// Stepping after each phase puts Began and Ended in separate frames.
	/// </summary>
	static void touch(Vector2 at, TouchPhase phase) { Input.touch(at, phase); Engine.step(); }

	[Fact]
	public void tapOnRegisteredObjectReachesItsCallbackAndOnlyThere()
	{
		Camera cam = newWorld();
		GameObject button = new GameObject("button");
		button.AddComponent<BoxCollider>();
		button.transform.position = new Vector3(1, 1, 5);
		GameObject other = new GameObject("other");
		other.AddComponent<BoxCollider>();
		other.transform.position = new Vector3(-1, -1, 5);
		TapCounter counter = button.AddComponent<TapCounter>();
		// registered first, on another layer, right behind the button: its own raycast meets only itself
		GameObject behind = new GameObject("behind");
		behind.layer = 9;
		behind.AddComponent<BoxCollider>();
		behind.transform.position = new Vector3(1, 1, 6);
		TapCounter behindCounter = behind.AddComponent<TapCounter>();
		InteractionUtils.addObject(behind, "onTap", behind, cam);
		InteractionUtils.addObject(button, "onTap", button, cam);
		Engine.step();

		// The other object has a collider but is never passed to addObject, so a tap on its centre
		// must reach no callback at all.
		Vector2 onOther = cam.WorldToScreenPoint(other.transform.position);
		touch(onOther, TouchPhase.Began); touch(onOther, TouchPhase.Ended); Engine.run(0.2f);
		Assert.Equal(0, counter.taps);

		Vector2 onButton = cam.WorldToScreenPoint(button.transform.position);
		touch(onButton, TouchPhase.Began); touch(onButton, TouchPhase.Ended); Engine.run(0.2f);
		Assert.Equal(1, counter.taps);
		Assert.Equal(0, behindCounter.taps);
	}
}
