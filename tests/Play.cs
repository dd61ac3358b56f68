using System;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

// One run of the program through the host, on its own saved state; it collects the exceptions
// the game logs, so that a test can say none happened.
public class Play : IDisposable
{
	public readonly string dir;
	public Host host;
	public readonly List<string> exceptions = new List<string>();

	/// <summary>
	/// Sets up one program start in a temporary directory unless dir is given; the seed fixes the
	/// run's randomness so a run plays the same way each time.
	/// </summary>
	public Play(bool returningPlayer = true, string dir = null, int seed = 7, Action before = null)
	{
		this.dir = dir ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "turbobugs-test-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", this.dir);
		Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", seed.ToString());
		// && binds before ||, so the saved state is reset when a returning player starts in a new
		// directory or whenever before is given. A restart (false, its own dir, no before) keeps
		// what was saved.
		if (returningPlayer && dir == null || before != null)
		{
			Engine.reset();
			if (returningPlayer) Configuration.tutorialPassed(true);
			if (before != null) before();
			// Writes the prepared state before the host starts.
			PlayerPrefs.Save();
		}
		// a new program: the title has not asked for a rating in its life yet, the session starts anew
		Configuration.watchVideoCounter = 0;
		Configuration.SHOW_HOME_BUTTON_AD = false;
		// rateAsked is a private static and outlives a Play within one test process, so it is
		// cleared by reflection like the public statics above.
		typeof(TitleMain).GetField("rateAsked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		// Only exceptions are kept. The lock guards against the callback being called from another
		// thread while the list is read.
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) lock (exceptions) exceptions.Add(text + "\n" + stack); });
		host = new Host();
		host.start();
	}

	/// <summary>
	/// Runs the lines in order and joins the non-empty replies with newlines; it returns "" when no
	/// line replied.
	/// </summary>
	public string Do(params string[] lines) { return string.Join("\n", lines.Select(l => host.execute(l)).Where(s => s.Length > 0)); }

	// quit and start the program again on the same saved state
	public Play restart() { Do("quit"); return new Play(false, dir); }

	// tap play and wait for the camera's flight to end: the bug runs
	public Play run() { Do("tap playButton", "wait 3.5"); Assert.False(LevelController.instance.paused); return this; }
	public static GameObject player { get { return LevelController.instance.character; } }
	public static bool dead { get { return player.GetComponent<Character>().dead; } }
	// the bug runs on untouched, a second at a time, until the condition holds (two minutes at most)
	public void runUntil(Func<bool> condition) { for (int i = 0; i < 120 && !condition(); i++) Do("wait 1"); }
	// one of the modules' obstacles, put on the track right in front of the bug as Module places them
	public GameObject obstacleAhead(float metres)
	{
		GameObject prefab = the<Module>().obstaclesPrefabs[0];
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, player.transform.position + player.transform.forward * metres, player.transform.rotation);
		// Makes every collision part shieldable, so the shield tests can pass through it.
		foreach (CollisionObject co in go.GetComponentsInChildren<CollisionObject>()) co.shieldable = true;
		return go;
	}

	// a pickup prefab put on the track in front of the bug, as Module places them
	public static GameObject pickupAhead(string prefab, float metres)
	{
		Transform bug = player.transform;
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), bug.position + bug.forward * metres + Vector3.up * 0.1f, bug.rotation);
	}

	public static T the<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public string look() { return host.look(); }

	public void noExceptions() { Assert.True(exceptions.Count == 0, string.Join("\n", exceptions)); }

	/// <summary>
	/// Stops the host only if it has not already quit, as after a restart. Clearing the callback
	/// keeps a later Play's exceptions out of this list.
	/// </summary>
	public void Dispose() { if (!host.quit) host.stop(); Application.RegisterLogCallback(null); }
}
