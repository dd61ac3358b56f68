// Stand-in for the Unity 4 player loop. Not part of Unity's API: this is the stand-in's own driver,
// used by the host and the tests. One call to step() runs one frame of fixed length scaled by
// Time.timeScale: pending Starts, trigger events, Update, Invokes and coroutines, LateUpdate,
// end-of-frame coroutines, then destroys and a requested level load, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here lasts exactly this long, scaled by Time.timeScale. In Unity, a frame's
		/// length follows the real time that frame took.
		/// </summary>
		public const float frameLength = 1f / 30f;
		// while true, new GameObjects are assets (prefabs): never awake, never found, kept across loads
		public static bool assetMode;
		// while true (building a scene), Awake/OnEnable wait until the whole scene is built
		public static bool loading;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> pendingActivation = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string levelToLoad;
		static readonly HashSet<long> overlapping = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		class InvokeEntry { public MonoBehaviour target; public string method; public float time, repeat; }

		internal static void register(GameObject go) { if (!go.isAsset) objects.Add(go); }
		internal static IEnumerable<GameObject> sceneObjects() { return objects.Where(o => !o.destroyed).ToArray(); }

		// ---- scenes -------------------------------------------------------------------------
		public static void registerScene(string name, Action build) { scenes[name] = build; }
		public static void loadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in sceneObjects().Where(o => o.transform.parent == null && !o.keepOnLoad)) destroyNow(go);
			loading = true;
			try { build(); }
			finally { endLoading(); }
		}
		internal static void requestLoad(string name) { levelToLoad = name; }
		public static void endLoading()
		{
			loading = false;
			var list = pendingActivation.ToArray();
			pendingActivation.Clear();
			foreach (GameObject go in list) if (!go.destroyed && go.activeInHierarchy) activateTree(go.transform);
		}

		// ---- frame loop ---------------------------------------------------------------------
		public static void step()
		{
			Time.advance(frameLength);
			foreach (MonoBehaviour mb in liveBehaviours()) ensureStarted(mb);
			if (Time.timeScale > 0) physicsStep();
			foreach (MonoBehaviour mb in liveBehaviours()) { ensureStarted(mb); if (mb.started && !mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy) call(mb, "Update"); }
			runInvokes();
			runCoroutines(false);
			foreach (Animation a in Animation.all.ToArray()) if (a && a.gameObject.activeInHierarchy) a.tick(Time.deltaTime);
			foreach (MonoBehaviour mb in liveBehaviours()) if (mb.started && !mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy) call(mb, "LateUpdate");
			runCoroutines(true);
			runDestroys();
			if (levelToLoad != null) { string l = levelToLoad; levelToLoad = null; loadScene(l); }
			Input.endFrame();
		}
		public static void run(float seconds) { for (int i = 0, n = Mathf.CeilToInt(seconds / frameLength - 0.001f); i < n; i++) step(); }

		public static void applicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in liveBehaviours()) if (mb.awoken && mb.gameObject.activeInHierarchy) call(mb, "OnApplicationPause", paused);
			if (paused) PlayerPrefs.Save();
		}
		public static void quit()
		{
			foreach (MonoBehaviour mb in liveBehaviours()) if (mb.awoken && mb.gameObject.activeInHierarchy) call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
		// forget the whole world (a new run of the program)
		public static void reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) { go.keepOnLoad = false; destroyNow(go); }
			objects.Clear(); behaviours.Clear(); pendingActivation.Clear(); pendingDestroy.Clear();
			coroutines.Clear(); invokes.Clear(); scenes.Clear(); overlapping.Clear(); pairs.Clear();
			levelToLoad = null; assetMode = false; loading = false;
			Resources.clear(); Time.reset(); Input.endFrame(); PlayerPrefs.reload(); Random.reseed();
			Animation.all.Clear(); Camera.all.Clear(); Collider.all.Clear();
			AudioListener.volume = 1f; RenderSettings.fogColor = Color.gray;
		}

		static MonoBehaviour[] liveBehaviours() { behaviours.RemoveAll(b => b.destroyed); return behaviours.ToArray(); }
		static void ensureStarted(MonoBehaviour mb)
		{
			if (mb.started || !mb.awoken || mb.destroyed || !mb.isEnabled || !mb.gameObject.activeInHierarchy) return;
			mb.started = true;
			call(mb, "Start");
		}

		// ---- lifecycle ----------------------------------------------------------------------
		internal static void componentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset) return;
			behaviours.Add(mb);
			if (!c.gameObject.activeInHierarchy) return;
			if (loading) { if (!pendingActivation.Contains(c.gameObject)) pendingActivation.Add(c.gameObject); return; }
			awake(mb);
		}
		static void awake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; call(mb, "Awake"); }
			if (mb.isEnabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; call(mb, "OnEnable"); }
		}
		static void activateTree(Transform t)
		{
			if (!t.gameObject.selfActive) return;
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) awake(mb);
			foreach (Transform c in t.children.ToArray()) activateTree(c);
		}
		static void deactivateTree(Transform t)
		{
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				stopCoroutines(mb, c => true);
				if (mb.live) { mb.live = false; call(mb, "OnDisable"); }
			}
			foreach (Transform c in t.children.ToArray()) if (c.gameObject.selfActive) deactivateTree(c);
		}
		internal static void activationChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now)
			{
				if (loading) { if (!pendingActivation.Contains(go)) pendingActivation.Add(go); }
				else activateTree(go.transform);
			}
			else deactivateTree(go.transform);
		}
		internal static void enabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy || mb.live == mb.isEnabled) return;
			mb.live = mb.isEnabled;
			call(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
		}

		// ---- destroy ------------------------------------------------------------------------
		internal static void scheduleDestroy(Object o, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }
		static void runDestroys()
		{
			var due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-5f).ToArray();
			pendingDestroy.RemoveAll(p => p.Value <= Time.time + 1e-5f);
			foreach (var p in due) if (p.Key) destroyNow(p.Key);
			if (due.Length > 0) objects.RemoveAll(o => o.destroyed);
		}
		internal static void destroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) deactivateTree(go.transform);
				destroyTree(go.transform);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					stopCoroutines(mb, x => true);
					if (mb.live) { mb.live = false; call(mb, "OnDisable"); }
				}
				if (mb != null && mb.awoken) call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				cancelInvoke(mb, null);
				return;
			}
			o.destroyed = true;
		}
		static void destroyTree(Transform t)
		{
			foreach (Transform c in t.children.ToArray()) destroyTree(c);
			GameObject go = t.gameObject;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) { stopCoroutines(mb, x => true); cancelInvoke(mb, null); if (mb.awoken) call(mb, "OnDestroy"); }
				c.destroyed = true;
			}
			go.destroyed = true;
		}

		// ---- instantiate --------------------------------------------------------------------
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null) return original.cloneAsset();
			var map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			int pendingBefore = pendingActivation.Count;
			loading = true;
			GameObject clone;
			try
			{
				clone = cloneTree(srcGo.transform, null, map).gameObject;
				clone.name = srcGo.name + "(Clone)";
				foreach (var pair in map.ToArray())
				{
					Component sc = pair.Key as Component;
					if (sc != null && !(sc is Transform)) copyComponent(sc, (Component)pair.Value, map);
				}
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally { loading = wasLoading; }
			pendingActivation.RemoveRange(pendingBefore, pendingActivation.Count - pendingBefore);
			if (!loading) { if (clone.activeInHierarchy) activateTree(clone.transform); }
			else pendingActivation.Add(clone);
			return original is GameObject ? (Object)clone : map[original];
		}
		static Transform cloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.gameObject.tag;
			go.layer = src.gameObject.layer;
			go.selfActive = src.gameObject.selfActive;
			Transform t = go.transform;
			if (parent != null) { t.parent = parent; }
			t.localPosition = src.localPosition;
			t.localRotation = src.localRotation;
			t.localScale = src.localScale;
			map[src.gameObject] = go;
			map[src] = t;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = go.AddComponent(c.GetType());
			}
			foreach (Transform child in src.children) cloneTree(child, t, map);
			return t;
		}
		static readonly Type[] baseTypes = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object) };
		static void copyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool all = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && !baseTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!all && !serialized(f)) continue;
					f.SetValue(dst, cloneValue(f.GetValue(src), map, all));
				}
			if (src is Behaviour) ((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
			dst.afterClone(map);
		}
		static bool serialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return serializableType(f.FieldType);
		}
		static bool serializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && serializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && serializableType(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine") return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}
		static object cloneValue(object v, Dictionary<Object, Object> map, bool all)
		{
			if (v == null) return null;
			Object uo = v as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(cloneValue(a.GetValue(i), map, all), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(cloneValue(e, map, all));
				return list;
			}
			if (all || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(o, serialized(f) ? cloneValue(f.GetValue(v), map, false) : null);
			return o;
		}

		// ---- messages -----------------------------------------------------------------------
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		internal static MethodInfo[] findMethods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => sameSignature(x, m))) list.Add(m);
			return methodCache[key] = list.ToArray();
		}
		static bool sameSignature(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}
		internal static object invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
		static void call(MonoBehaviour mb, string name, params object[] args)
		{
			foreach (MethodInfo m in findMethods(mb.GetType(), name))
			{
				if (m.GetParameters().Length != args.Length && m.GetParameters().Length != 0) continue;
				object r = invoke(mb, m, m.GetParameters().Length == 0 ? new object[0] : args);
				if (r is IEnumerator) startCoroutine(mb, (IEnumerator)r, null);
				return;
			}
		}
		static bool accepts(Type p, object value, out object converted)
		{
			converted = value;
			if (value == null) return !p.IsValueType;
			if (p.IsInstanceOfType(value)) return true;
			// a fraction never goes into a whole-number parameter: the method is not called
			if (p.IsPrimitive && value is IConvertible && value.GetType().IsPrimitive && !((value is float || value is double) && p != typeof(float) && p != typeof(double)))
			{
				try { converted = Convert.ChangeType(value, p); return true; } catch (Exception) { }
			}
			return false;
		}
		// Unity's SendMessage: every MonoBehaviour on the object with a method of that name is called;
		// a value given is passed to a one-parameter method (whole numbers converted to its numeric type).
		internal static bool sendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go != null && !go.destroyed && go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo[] ms = findMethods(mb.GetType(), name);
					if (ms.Length == 0 || mb.destroyed) continue;
					object[] args = null;
					MethodInfo chosen = null;
					foreach (MethodInfo m in ms)
					{
						var ps = m.GetParameters();
						object conv;
						if (hasValue && ps.Length == 1 && accepts(ps[0].ParameterType, value, out conv)) { chosen = m; args = new[] { conv }; break; }
						if (ps.Length == 0 && chosen == null) { chosen = m; args = new object[0]; }
					}
					if (chosen == null)
					{
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": calling it " + (hasValue ? "with a " + (value == null ? "null" : value.GetType().Name) + " parameter" : "with no parameters") + " does not meet its declaration");
						received = true;
						continue;
					}
					received = true;
					object r = invoke(mb, chosen, args);
					if (r is IEnumerator) startCoroutine(mb, (IEnumerator)r, null);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!" + (go != null && !go.activeInHierarchy ? " (" + go.name + " is inactive)" : ""));
			return received;
		}

		// ---- coroutines and invokes ---------------------------------------------------------
		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			advance(c);
			return c;
		}
		internal static void stopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.finished = true; coroutines.Remove(c); }
		}
		static void advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.wait = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); break; }
				if (c.finished) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is Coroutine)) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.finished = true;
			coroutines.Remove(c);
		}
		static void runCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.lastFrame == Time.frameCount && !endOfFrame) continue;
				object w = c.wait;
				if (w is WaitForSeconds && Time.time + 1e-5f < c.resumeAt) continue;
				if (w is Coroutine && !((Coroutine)w).finished) continue;
				if (w is WWW && !((WWW)w).isDone) continue;
				advance(c);
			}
		}
		internal static void addInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void cancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
		}
		static void runInvokes()
		{
			foreach (InvokeEntry i in invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				MethodInfo m = findMethods(i.target.GetType(), i.method).FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called."); continue; }
				object r = invoke(i.target, m, new object[0]);
				if (r is IEnumerator && i.target.gameObject.activeInHierarchy) startCoroutine(i.target, (IEnumerator)r, null);
			}
		}

		// ---- triggers -----------------------------------------------------------------------
		// OnTriggerEnter/Exit between overlapping colliders (world bounds) where one is a trigger
		// and one side has a Rigidbody.
		static void physicsStep()
		{
			Collider[] live = Collider.all.Where(c => c && c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
			var now = new HashSet<long>();
			var bounds = live.ToDictionary(c => c, c => c.bounds);
			foreach (Collider a in live)
			{
				if (a.attachedRigidbody == null) continue;
				foreach (Collider b in live)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger)) continue;
					if (b.attachedRigidbody != null && b.GetInstanceID() < a.GetInstanceID()) continue;
					// Overlap is judged only from the two colliders' bounds boxes, so a pair whose
					// boxes meet counts as touching even where Unity's exact collider shapes would
					// not.
					if (!bounds[a].Intersects(bounds[b])) continue;
					long key = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
					now.Add(key);
					pairs[key] = new[] { a, b };
				}
			}
			// Only OnTriggerEnter and OnTriggerExit are sent. Unlike Unity, no OnTriggerStay is
			// sent while a pair keeps overlapping, and pairs where neither collider is a trigger
			// get no OnCollision messages.
			foreach (long key in now.Where(k => !overlapping.Contains(k)).ToArray()) triggerMessage(pairs[key], "OnTriggerEnter");
			foreach (long key in overlapping.Where(k => !now.Contains(k)).ToArray())
			{
				Collider[] p = pairs[key];
				if (p[0] && p[1] && p[0].enabled && p[1].enabled && p[0].gameObject.activeInHierarchy && p[1].gameObject.activeInHierarchy) triggerMessage(p, "OnTriggerExit");
				pairs.Remove(key);
			}
			overlapping.Clear();
			overlapping.UnionWith(now);
		}
		static void triggerMessage(Collider[] p, string message)
		{
			for (int i = 0; i < 2; i++)
			{
				Collider self = p[i], other = p[1 - i];
				if (!self || !other) return;
				foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed && mb.awoken && mb.isEnabled) call(mb, message, other);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int lastFrame;
		internal bool finished;
	}
}
