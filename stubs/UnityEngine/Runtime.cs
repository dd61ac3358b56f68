// Stand-in for Unity 4's runtime services: Time, Input (fed by the host through a small added API),
// Screen, Application (Android player; level loads through Engine's scene registry), Debug,
// PlayerPrefs (kept in a file under UNITY_DATA_DIR), Resources (a registry the host fills),
// RenderSettings, Handheld, LayerMask, Gizmos, TextAsset and the Android JNI bridge of a plain device.
// Settings (environment variables): UNITY_DATA_DIR, UNITY_LANGUAGE, UNITY_LAUNCH_URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Most values here are fixed or come from environment variables rather than from a device.
	/// Time moves only when advance is called with a frame length. Input holds one frame of touches
	/// and keys given by the host. PlayerPrefs are kept in memory and written to disk only by Save.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// This advances only by the frame lengths passed to advance, unlike Unity, which measures
		/// wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void reset() { timeScale = 1f; deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		internal int id;
		internal Vector2 pos, delta;
		internal float dt;
		internal TouchPhase ph;
		public int fingerId { get { return id; } }
		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public float deltaTime { get { return dt; } }
		public TouchPhase phase { get { return ph; } }
	}

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector2 lastPosition;

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return lastPosition; } }
		/// <summary>
		/// Always points straight down the z axis here, whereas Unity reads the device
		/// accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return new Vector3(0, 0, -1f); } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Buttons and axes always read as released or zero here, while Unity reads them from the
		/// Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return false; }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }

		// stand-in API: one finger at a screen position in the coming frame
		public static void touch(Vector2 position, TouchPhase phase)
		{
			current.Clear();
			current.Add(new Touch { id = 0, pos = position, delta = phase == TouchPhase.Began ? Vector2.zero : position - lastPosition, dt = Engine.frameLength, ph = phase });
			lastPosition = position;
		}
		// stand-in API: a key pressed in the coming frame
		public static void key(KeyCode key) { keysDown.Add(key); }
		internal static void endFrame() { current.Clear(); keysDown.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values here, whereas Unity reports the real screen size and dpi of the device.
		/// </summary>
		public static int width = 480, height = 800;
		public static float dpi = 240f;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		/// <summary>
		/// Always Android here, whereas Unity reports the platform the player is actually running
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Read from UNITY_LANGUAGE, falling back to English, whereas Unity reads the device
		/// language.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE") ?? "English", true, out l) ? l : SystemLanguage.English;
			}
		}
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel(string name) { Engine.requestLoad(name); }
		/// <summary>
		/// Only logs the URL, whereas Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		// nothing is drawn: the screenshot is an empty placeholder file
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
			Debug.Log("[Application.CaptureScreenshot] " + filename + " (blank: nothing is drawn)");
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string operatingSystem { get { return "Android OS 4.4 (API-19)"; } }
	}

	public static class Debug
	{
		static void write(object message, LogType type, string stack)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			if (Application.logCallback != null) Application.logCallback(text, stack ?? "", type);
		}
		public static void Log(object message) { write(message, LogType.Log, null); }
		public static void LogWarning(object message) { write(message, LogType.Warning, null); }
		public static void LogError(object message) { write(message, LogType.Error, Environment.StackTrace); }
		public static void LogException(Exception e) { write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace); Console.WriteLine(e.StackTrace); }
	}

	// kept as text lines "type<TAB>key<TAB>value" (escaped) in UNITY_DATA_DIR/playerprefs.txt
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = load();
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> load()
		{
			var d = new Dictionary<string, object>();
			if (!File.Exists(file)) return d;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				if (p[0] == "i") d[k] = int.Parse(v);
				else if (p[0] == "f") d[k] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
				else d[k] = v;
			}
			return d;
		}
		internal static void reload() { values = load(); }
		public static void Save()
		{
			File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		// stand-in API: the host registers its placeholder assets under their Resources paths
		public static void add(string path, Object asset) { registry[path] = asset; }
		internal static void clear() { registry.Clear(); }
		public static Object Load(string path) { Object o; return registry.TryGetValue(path, out o) ? o : null; }
		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = path.TrimEnd('/') + "/";
			return registry.Where(kv => (path == "" || kv.Key.StartsWith(prefix)) && type.IsInstanceOfType(kv.Value)).OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value).ToArray();
		}
		/// <summary>
		/// Frees nothing and returns an operation object at once, whereas Unity unloads
		/// unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogStartDistance, fogEndDistance = 300f;
	}

	public static class Handheld
	{
		public static int vibrations;
		/// <summary>
		/// Only counts calls, where Unity makes the device vibrate.
		/// </summary>
		public static void Vibrate() { vibrations++; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// the project's own layer names get the free slots from 8 on, as its tag manager would
		public static int NameToLayer(string name)
		{
			// An unknown name gets the next free slot here, while there are fewer than 32; Unity
			// instead returns -1 for a layer that is not defined.
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			if (names.Count >= 32 || string.IsNullOrEmpty(name)) return -1;
			names.Add(name);
			return names.Count - 1;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Empty here, whereas Unity merges the meshes under the root for static batching.
		/// </summary>
		public static void Combine(GameObject[] gos, GameObject root) { }
	}

	public class TextAsset : Object
	{
		string content;
		// stand-in API: a text asset from a data file's contents
		public TextAsset(string text) { content = text ?? ""; }
		public string text { get { return content; } }
	}

	// The Android bridge of a plain device: the few Java classes the scripts ask about.
	public class AndroidJavaException : Exception { public AndroidJavaException(string m) : base(m) { } }
	public class AndroidJavaObject : IDisposable
	{
		internal string javaClass;
		internal object value;
		internal AndroidJavaObject(string javaClass, object value) { this.javaClass = javaClass; this.value = value; }
		/// <summary>
		/// The constructor arguments are ignored and no Java object is created, unlike Unity, which
		/// constructs the Java instance.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { javaClass = className; }
		public void Dispose() { }
		public T Call<T>(string method, params object[] args) { return (T)AndroidDevice.call(this, method, args); }
		public T GetStatic<T>(string field) { return (T)AndroidDevice.getStatic(javaClass, field); }
		public T CallStatic<T>(string method, params object[] args) { return (T)AndroidDevice.callStatic(javaClass, method, args); }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className, null) { } }

	static class AndroidDevice
	{
		static Exception missing(string cls, string member) { return new AndroidJavaException("java.lang.NoSuchMethodError: " + cls + "." + member); }
		internal static object getStatic(string cls, string field)
		{
			if (cls == "android.os.Build$VERSION" && field == "SDK_INT") return 19;
			if (cls == "java/util/Locale" && field == "US") return new AndroidJavaObject("java.util.Locale", SystemLanguage.English);
			if (cls == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return new AndroidJavaObject("android.app.Activity", null);
			throw missing(cls, field);
		}
		internal static object callStatic(string cls, string method, object[] args)
		{
			if (cls == "java/util/Locale" && method == "getDefault") return new AndroidJavaObject("java.util.Locale", Application.systemLanguage);
			throw missing(cls, method);
		}
		internal static object call(AndroidJavaObject o, string method, object[] args)
		{
			if (o.javaClass == "java.util.Locale" && method == "getDisplayLanguage") return o.value.ToString();
			if (o.javaClass == "android.app.Activity" && method == "getIntent") return new AndroidJavaObject("android.content.Intent", null);
			string url = Environment.GetEnvironmentVariable("UNITY_LAUNCH_URL");
			if (o.javaClass == "android.content.Intent" && method == "getAction") return string.IsNullOrEmpty(url) ? "android.intent.action.MAIN" : "android.intent.action.VIEW";
			if (o.javaClass == "android.content.Intent" && method == "getData") return string.IsNullOrEmpty(url) ? null : new AndroidJavaObject("android.net.Uri", url);
			if (method == "toString") return o.value != null ? o.value.ToString() : o.javaClass;
			throw missing(o.javaClass, method);
		}
	}
}
