// The start: it does the part Unity plays for the game's scripts. It starts the game server's
// stand-in, builds GameScene from the game's own classes (GameScene.cs), runs frames, and turns
// typed commands into touches and keys: tap NAME, swipe left|right|up|down, scratch NAME,
// key escape, wait SECONDS, pause, resume, look, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// one Host owns the server and the quit flag; Main makes one, starts it and feeds it the lines
	/// typed.
	/// </summary>
	public class Host
	{
		/// <summary>
		/// created in start and stopped in stop.
		/// </summary>
		GameServer server;
		/// <summary>
		/// set only by the quit command; Main's loop ends on it.
		/// </summary>
		public bool quit;

		public static void Main(string[] args)
		{
			Host host = new Host();
			host.start();
			string line;
			// lines are read until quit is set or the input ends; when the input ends first, the
			// quit command still runs, so the engine and the server are stopped.
			while (!host.quit && (line = Console.ReadLine()) != null)
			{
				string answer = host.execute(line);
				// commands that answer with an empty string print nothing.
				if (answer.Length > 0) Console.WriteLine(answer);
			}
			if (!host.quit) host.execute("quit");
		}

		// a new run of the program: the saved state stays in UNITY_DATA_DIR
		public void start()
		{
			// the server answers two paths: "/" with OK, and the ad mediation path with the
			// contents of the data file.
			server = new GameServer(new Dictionary<string, string> { { "/", "OK" }, { "/ultimate/ad-mediation", GameScene.data("adMediation.xml") } });
			// the trailing '/' is cut from the URL before it is handed on.
			Environment.SetEnvironmentVariable("UNITY_WWW_SERVER", server.url.TrimEnd('/'));
			// the engine is reset, then the scene is registered, then it is loaded; the frames
			// below run only after all three.
			Engine.reset();
			GameScene.register();
			Engine.loadScene(Scenes.GAME);
			// at most 300 frames, fewer if the title is ready sooner.
			for (int i = 0; i < 300 && !GameScene.titleReady(); i++) frame();
			// the title waits for the server's first answers as a device on the network would
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); WWW.inFlight > 0 && clock.ElapsedMilliseconds < 5000; ) frame();
			run(0.1f);
		}

		public void stop()
		{
			// the engine stops before the server it talks to.
			Engine.reset();
			server.stop();
		}

		// one frame; while a request is out, real time passes too, for the server's answer
		void frame()
		{
			Engine.step();
			// the 2 ms sleep happens only while a request is waiting.
			if (WWW.inFlight > 0) Thread.Sleep(2);
		}
		public void run(float seconds)
		{
			// the frame count is the number of seconds divided by the frame length, rounded up;
			// with frames of 1/60 s, 0.1 s gives 5.999, which rounds to 6, and the 0.001 keeps a
			// float error such as 6.0000005 from adding a seventh frame; 0 seconds gives no
			// frames.
			for (int i = 0, n = Mathf.CeilToInt(seconds / Engine.frameLength - 0.001f); i < n; i++) frame();
		}

		public string execute(string line)
		{
			// the line is split in two at most, so a name with spaces reaches the command whole.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			string arg = words.Length > 1 ? words[1].Trim() : "";
			float seconds;
			switch (words[0])
			{
				case "tap": return tap(arg);
				case "swipe": return swipe(arg);
				case "scratch": return scratch(arg);
				case "key":
					if (arg != "escape") return "unknown key '" + arg + "' (known: escape)";
					Input.key(KeyCode.Escape);
					run(0.2f);
					return "";
				case "wait":
					// the number is read with the invariant culture, so "0.5" works in any locale;
					// negative and unreadable values are refused.
					if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0) return "wait needs a number of seconds";
					run(seconds);
					return "";
				// pause runs no frames; resume runs 0.1 s so the game can react.
				case "pause": Engine.applicationPause(true); return "";
				case "resume": Engine.applicationPause(false); run(0.1f); return "";
				case "look": return look();
				case "quit": Engine.quit(); quit = true; stop(); return "";
				default: return "unknown command '" + words[0] + "' (commands: tap NAME, swipe left|right|up|down, scratch NAME, key escape, wait SECONDS, pause, resume, look, quit)";
			}
		}

		// the active object of that name that a camera shows, the newest first (popups open on top)
		public static GameObject find(string name)
		{
			// FindObjectsOfType returns only active objects; among those with this name, ones with
			// a collider come first, then the highest instance id; returns null when none matches.
			return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject)
				.Where(go => go.name == name).OrderByDescending(go => go.collider != null).ThenByDescending(go => go.GetInstanceID()).FirstOrDefault();
		}

		// a screen point where a camera sees the object's collider uncovered (HUD camera first)
		static bool aim(GameObject go, out Vector2 point, out Camera camera)
		{
			point = Vector2.zero;
			camera = null;
			Bounds b = go.collider != null ? go.collider.bounds : new Bounds(go.transform.position, Vector3.zero);
			var samples = new List<Vector3> { b.center };
			// the 25 samples form a 5 by 5 grid over the bounds at -0.8, -0.4, 0, 0.4 and 0.8 of
			// the extents; for i = 7, x is (2 - 2) / 2.5 = 0 and y is (1 - 2) / 2.5 = -0.4.
			for (int i = 0; i < 25; i++) samples.Add(b.center + Vector3.Scale(b.extents, new Vector3((i % 5 - 2) / 2.5f, (i / 5 - 2) / 2.5f, 0)));
			foreach (Camera cam in Camera.allCameras.OrderBy(c => c.name == "HudCam" ? 0 : 1))
				foreach (Vector3 w in samples)
				{
					Vector3 s = cam.WorldToScreenPoint(w);
					// points behind the camera or off the screen are skipped.
					if (s.z <= cam.nearClipPlane || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
					RaycastHit hit;
					// a point counts as seen when the object has no collider, or when a ray on the
					// object's layer hits this collider first.
					bool seen = go.collider == null || Physics.Raycast(cam.ScreenPointToRay(s), out hit, 1000f, 1 << go.layer) && hit.collider == go.collider;
					// the first point on the screen is kept even if something covers it, so aim
					// returns true whenever any sample is on the screen, and a seen point wins at
					// once.
					if (camera == null || seen) { point = s; camera = cam; }
					if (seen) return true;
				}
			return camera != null;
		}

		string tap(string name)
		{
			GameObject go = find(name);
			if (go == null) return "nothing named '" + name + "' is on the screen";
			Vector2 p;
			Camera cam;
			if (!aim(go, out p, out cam)) return "'" + name + "' is not in view";
			string note = "";
			RaycastHit hit;
			// a covered object is still tapped; the note only tells what covers it.
			if (go.collider != null && Physics.Raycast(cam.ScreenPointToRay(p), out hit, 1000f, 1 << go.layer) && hit.collider != go.collider) note = "'" + name + "' is covered by '" + hit.collider.gameObject.name + "'";
			// a touch begins and ends one frame apart, then 0.2 s runs so the tap takes effect.
			Input.touch(p, TouchPhase.Began); frame();
			Input.touch(p, TouchPhase.Ended); frame();
			run(0.2f);
			return note;
		}

		string swipe(string dir)
		{
			Vector2 d;
			switch (dir)
			{
				// the swipe covers 100 pixels from the centre of the screen, with a halfway move
				// before the end.
				case "left": d = new Vector2(-100, 0); break;
				case "right": d = new Vector2(100, 0); break;
				case "up": d = new Vector2(0, 100); break;
				case "down": d = new Vector2(0, -100); break;
				default: return "swipe needs left, right, up or down";
			}
			Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
			Input.touch(from, TouchPhase.Began); frame();
			Input.touch(from + d * 0.5f, TouchPhase.Moved); frame();
			Input.touch(from + d, TouchPhase.Moved); frame();
			Input.touch(from + d, TouchPhase.Ended); frame();
			run(0.1f);
			return "";
		}

		// a finger rubbed over the whole object, row by row
		string scratch(string name)
		{
			GameObject go = find(name);
			if (go == null || go.collider == null) return "nothing to scratch named '" + name + "' is on the screen";
			Vector2 p;
			Camera cam;
			if (!aim(go, out p, out cam)) return "'" + name + "' is not in view";
			Bounds b = go.collider.bounds;
			Vector2 lo = cam.WorldToScreenPoint(b.min), hi = cam.WorldToScreenPoint(b.max);
			// the corners are sorted because the projection can swap them.
			float x0 = Mathf.Min(lo.x, hi.x), x1 = Mathf.Max(lo.x, hi.x), y0 = Mathf.Min(lo.y, hi.y), y1 = Mathf.Max(lo.y, hi.y);
			Input.touch(new Vector2(x0, y0), TouchPhase.Began); frame();
			// 13 rows of 13 points each, with even rows going left to right and odd rows going
			// back; for r = 1 and s = 3, fx is 1 - 0.25 = 0.75.
			int rows = 12, steps = 12;
			for (int r = 0; r <= rows; r++)
				for (int s = 0; s <= steps; s++)
				{
					float fx = r % 2 == 0 ? (float)s / steps : 1f - (float)s / steps;
					Input.touch(new Vector2(x0 + (x1 - x0) * fx, y0 + (y1 - y0) * r / rows), TouchPhase.Moved); frame();
				}
			Input.touch(new Vector2(x0, y1), TouchPhase.Ended); frame();
			run(0.5f);
			return "";
		}

		// the renderer's stand-in: what is on the screen (the HUD layer) and the texts it shows
		public string look()
		{
			var sb = new StringBuilder();
			int hud = LayerMask.NameToLayer("HUD");
			// only the roots are taken here; describe walks down from each one.
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
				describe(go.transform, hud, sb, "");
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null)
				sb.AppendLine("world: player at " + player.transform.position + (LevelController.instance != null ? ", " + (int)LevelController.instance.distancePassed + " m, " + LevelController.instance.cherries + " cherries" : "")
					+ (ZoneController.instance != null ? ", zone " + ZoneController.instance.currentZone : "") + (RenderSettings.fog ? ", fog ends at " + RenderSettings.fogEndDistance.ToString("0.0") + " m" : ""));
			return sb.ToString().TrimEnd();
		}
		static void describe(Transform t, int hud, StringBuilder sb, string path)
		{
			// an inactive object hides its whole subtree.
			if (!t.gameObject.activeInHierarchy) return;
			path = path.Length == 0 ? t.name : path + "/" + t.name;
			if (t.gameObject.layer == hud)
			{
				string text = null;
				CCText cc = t.GetComponent<CCText>();
				TextMesh tm = t.GetComponent<TextMesh>();
				if (cc != null && !string.IsNullOrEmpty(cc.Text)) text = cc.Text;
				// when both hold text, the TextMesh text wins over the CCText.
				if (tm != null && !string.IsNullOrEmpty(tm.text)) text = tm.text;
				// line breaks become spaces, so each object stays on one output line; objects not
				// on the HUD layer print nothing, but their children are still visited.
				if (text != null) sb.AppendLine(path + ": \"" + text.Replace("\n", " ").Replace("\r", "") + "\"");
				else if (t.GetComponent<Collider>() != null) sb.AppendLine(path);
			}
			foreach (Transform c in t) describe(c, hud, sb, path);
		}
	}
}
