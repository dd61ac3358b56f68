// Stand-in for the iTween plug-in: real tweens over frames, written from the game's calls.
// Each tween is an iTween component on the tweened GameObject, advanced in Update by
// Time.deltaTime (or unscaled real time with "ignoretimescale"), removed when it ends.
// Hash keys are read case-insensitively; callbacks go through SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Launch copies the hash into a case-insensitive table, kills a running tween of the same kind,
/// and adds a component whose Setup reads time, delay, ease and loop. A From tween swaps its ends
/// and jumps to the start at once. Other tweens capture their start values only when the delay runs
/// out. Update then turns elapsed time into progress from 0 to 1, and Apply either writes the
/// transform or sends onupdate; on pingPong the ends are swapped each cycle.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// iTween also has eases such as easeOutCubic, easeInOutQuad, spring and punch; a name missing
	/// from this list makes Enum.Parse throw in Setup.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInCubic, easeInOutCubic, easeInQuint, easeOutQuint, easeInSine, easeOutSine, easeOutExpo, easeInBack, easeOutBack, easeOutElastic, easeOutBounce }
	/// <summary>
	/// iTween also has loop, which restarts from the beginning; here a looptype string of "loop"
	/// makes Enum.Parse throw in Setup.
	/// </summary>
	public enum LoopType { none, pingPong }

	public string type;	// type: move, scale, rotate, shake, value
	Hashtable args;
	bool isFrom, islocal, ignoreTimeScale, paused, running, done, killed, isColor, isVector, isInt;
	float time, delay, elapsed, lastReal, f0, f1;
	EaseType ease;
	LoopType loop;
	Vector3 v0, v1;
	Color c0, c1;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", false); }

	public static int Count(GameObject target)
	{
		int n = 0;
		foreach (iTween t in target.GetComponents<iTween>()) if (!t.done) n++;
		return n;
	}

	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Kill(); }
	public static void Pause(GameObject target) { Pause(target, null); }
	public static void Pause(GameObject target, string type) { SetPaused(target, type, true); }
	public static void Resume(GameObject target) { Resume(target, null); }
	public static void Resume(GameObject target, string type) { SetPaused(target, type, false); }

	static void SetPaused(GameObject target, string type, bool p)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (type == null || string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase)) t.paused = p;
	}

	static void Launch(GameObject target, Hashtable raw, string type, bool from)
	{
		Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in raw) a[e.Key.ToString()] = e.Value;
		// a new move/scale/rotate/shake replaces a running one of the same kind on the object
		if (type != "value")
			foreach (iTween o in target.GetComponents<iTween>()) if (o.running && !o.done && o.type == type) o.Kill();
		iTween t = target.AddComponent<iTween>();
		t.Setup(a, type, from);
	}

	void Setup(Hashtable a, string type, bool from)
	{
		args = a;
		this.type = type;
		time = a.Contains("time") ? F(a["time"]) : 1f;
		delay = a.Contains("delay") ? F(a["delay"]) : 0f;
		islocal = a["islocal"] is bool l && l;
		ignoreTimeScale = a["ignoretimescale"] is bool i && i;
		ease = a["easetype"] is EaseType et ? et : a["easetype"] is string es ? (EaseType)Enum.Parse(typeof(EaseType), es, true) : EaseType.easeOutExpo;
		loop = a["looptype"] is LoopType lt ? lt : a["looptype"] is string ls ? (LoopType)Enum.Parse(typeof(LoopType), ls, true) : LoopType.none;
		lastReal = Time.realtimeSinceStartup;
		if (type == "value") {
			object fr = a["from"], to = a["to"];
			if (fr is Color) { isColor = true; c0 = (Color)fr; c1 = (Color)to; }
			else if (fr is Vector3) { isVector = true; v0 = (Vector3)fr; v1 = (Vector3)to; }
			else { f0 = F(fr); f1 = F(to); isInt = fr is int && to is int; }
		}
		isFrom = from;
		if (from) {
			Capture();
			Vector3 t = v0; v0 = v1; v1 = t;
			Set(v0);
		}
	}

	// start values at the tween's beginning (after its delay), end values from the keys
	void Capture()
	{
		v0 = Get();
		if (type == "shake") { v1 = Keys(Vector3.zero, "amount"); return; }
		v1 = Keys(v0, type == "move" ? "position" : type == "scale" ? "scale" : "rotation");
		if (type == "rotate") v1 = new Vector3(v0.x + Delta(v0.x, v1.x), v0.y + Delta(v0.y, v1.y), v0.z + Delta(v0.z, v1.z));
		if (type == "move" && args["path"] != null) {
			object p = args["path"];
			Vector3[] pts;
			if (p is Transform[] tr) {
				pts = new Vector3[tr.Length];
				for (int i = 0; i < tr.Length; i++) pts[i] = islocal ? tr[i].localPosition : tr[i].position;
			} else pts = (Vector3[])((Vector3[])p).Clone();
			if ((!(args["movetopath"] is bool m) || m) && pts.Length > 0 && (pts[0] - v0).sqrMagnitude > 0f) {
				Vector3[] q = new Vector3[pts.Length + 1];
				q[0] = v0;
				Array.Copy(pts, 0, q, 1, pts.Length);
				pts = q;
			}
			if (pts.Length > 0) { path = pts; v1 = pts[pts.Length - 1]; }
		}
	}

	Vector3 Keys(Vector3 v, string vecKey)
	{
		object o = args[vecKey];
		if (o is Vector3) v = (Vector3)o;
		else if (o is Transform tr) v = type == "move" ? (islocal ? tr.localPosition : tr.position) : type == "scale" ? tr.localScale : tr.eulerAngles;
		if (args.Contains("x")) v.x = F(args["x"]);
		if (args.Contains("y")) v.y = F(args["y"]);
		if (args.Contains("z")) v.z = F(args["z"]);
		return v;
	}

	Vector3 Get()
	{
		if (type == "scale") return transform.localScale;
		if (type == "rotate") return islocal ? transform.localEulerAngles : transform.eulerAngles;
		return islocal ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (type == "scale") transform.localScale = v;
		else if (type == "rotate") { if (islocal) transform.localEulerAngles = v; else transform.eulerAngles = v; }
		else if (islocal) transform.localPosition = v;
		else transform.position = v;
	}

	void Update()
	{
		if (done) return;
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastReal : Time.deltaTime;
		lastReal = now;
		if (paused) return;
		if (!running) {
			delay -= dt;
			if (delay > 0) return;
			running = true;
			dt = -delay;
			if (type != "value" && !isFrom) Capture();
			Send("onstart", null, false);
		}
		elapsed += dt;
		float p = time > 0 ? Math.Min(elapsed / time, 1f) : 1f;
		Apply(p);
		if (p < 1f) return;
		if (loop != LoopType.none) {
			elapsed -= time;
			if (loop == LoopType.pingPong) {
				Vector3 v = v0; v0 = v1; v1 = v;
				Color c = c0; c0 = c1; c1 = c;
				float f = f0; f0 = f1; f1 = f;
				if (path != null) Array.Reverse(path);
			}
			return;
		}
		done = true;
		Send("oncomplete", null, false);
		Kill();
	}

	void Apply(float p)
	{
		float f = p >= 1f ? 1f : Ease(ease, p);
		if (type == "value") {
			if (isColor) Send("onupdate", new Color(L(c0.r, c1.r, f), L(c0.g, c1.g, f), L(c0.b, c1.b, f), L(c0.a, c1.a, f)), true);
			else if (isVector) Send("onupdate", V(v0, v1, f), true);
			else if (isInt) Send("onupdate", Convert.ToInt32(L(f0, f1, f)), true);
			else Send("onupdate", L(f0, f1, f), true);
			return;
		}
		if (type == "shake") {
			float k = 1f - f;
			Set(p >= 1f ? v0 : v0 + new Vector3(v1.x * R() * k, v1.y * R() * k, v1.z * R() * k));
			return;
		}
		Set(path != null ? PathPoint(path, f) : V(v0, v1, f));
		object look = args["looktarget"];
		if (look != null) {
			Vector3 lp = look is Transform lt ? lt.position : (Vector3)look;
			Vector3 d = lp - transform.position;
			if (d.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(d);
		}
	}

	void Kill()
	{
		if (killed) return;
		killed = done = true;
		Destroy(this);
	}

	// SendMessage to the "<key>target" object (default: the tweened one) with the value or "<key>params"
	void Send(string key, object value, bool hasValue)
	{
		string m = args[key] as string;
		if (string.IsNullOrEmpty(m)) return;
		object tv = args[key + "target"];
		GameObject t = tv == null ? gameObject : tv as GameObject;
		if (t == null) return;
		object prm = hasValue ? value : args[key + "params"];
		if (prm == null) t.SendMessage(m, SendMessageOptions.DontRequireReceiver);
		else t.SendMessage(m, prm, SendMessageOptions.DontRequireReceiver);
	}

	static float F(object o) { return Convert.ToSingle(o); }
	static float L(float a, float b, float f) { return a + (b - a) * f; }
	static Vector3 V(Vector3 a, Vector3 b, float f) { return new Vector3(L(a.x, b.x, f), L(a.y, b.y, f), L(a.z, b.z, f)); }
	static float R() { return UnityEngine.Random.Range(-1f, 1f); }
	static float Delta(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	// Catmull-Rom spline through the points, uniform in the segments
	static Vector3 PathPoint(Vector3[] p, float f)
	{
		int n = p.Length - 1;
		if (n < 1) return p[0];
		float u = f * n;
		int i = Math.Min(Math.Max((int)Math.Floor(u), 0), n - 1);
		u -= i;
		Vector3 b = p[i], c = p[i + 1];
		Vector3 a = i > 0 ? p[i - 1] : b + (b - c);
		Vector3 d = i + 2 <= n ? p[i + 2] : c + (c - b);
		float u2 = u * u, u3 = u2 * u;
		return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * u2 + (b * 3f - a - c * 3f + d) * u3) * 0.5f;
	}

	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f;
		switch (e) {
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
			case EaseType.easeInQuint: return MathF.Pow(t, 5f);
			case EaseType.easeOutQuint: return 1f - MathF.Pow(1f - t, 5f);
			case EaseType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
			case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case EaseType.easeOutElastic: return t <= 0f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
