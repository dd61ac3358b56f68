using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A tap and a swipe, through the first commit's CursorUtils, InteractionUtils and SwipeDetect run by the engine stand-in.
public class InputTests
{
	public class TapCounter : MonoBehaviour
	{
		public int taps;
		void onTap() { taps++; }
	}

	static Camera newWorld()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-tests-" + Guid.NewGuid()));
		Engine.reset();
		GameObject camGo = new GameObject("HudCam");
		Camera cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		new GameObject("Input").AddComponent<CursorUtils>();
		camGo.AddComponent<InteractionUtils>();
		return cam;
	}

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
		InteractionUtils.addObject(button, "onTap", button, cam);
		Engine.step();

		Vector2 onOther = cam.WorldToScreenPoint(other.transform.position);
		touch(onOther, TouchPhase.Began); touch(onOther, TouchPhase.Ended); Engine.run(0.2f);
		Assert.Equal(0, counter.taps);

		Vector2 onButton = cam.WorldToScreenPoint(button.transform.position);
		touch(onButton, TouchPhase.Began); touch(onButton, TouchPhase.Ended); Engine.run(0.2f);
		Assert.Equal(1, counter.taps);
	}

	[Fact]
	public void dragReportsSwipeDirection()
	{
		newWorld();
		new GameObject("Swipe").AddComponent<SwipeDetect>();
		var seen = new System.Collections.Generic.List<SwipeDetect.SwipeDirection>();
		Action<SwipeDetect.SwipeDirection> onSwipe = d => seen.Add(d);
		SwipeDetect.swipeEvent += onSwipe;
		try
		{
			foreach (Vector2 to in new[] { new Vector2(340, 400), new Vector2(140, 400), new Vector2(240, 500) })
			{
				touch(new Vector2(240, 400), TouchPhase.Began);
				touch(to, TouchPhase.Moved);
				touch(to, TouchPhase.Ended);
			}
		}
		finally { SwipeDetect.swipeEvent -= onSwipe; }
		Assert.Equal(new[] { SwipeDetect.SwipeDirection.Right, SwipeDetect.SwipeDirection.Left, SwipeDetect.SwipeDirection.Up }, seen);
	}
}
