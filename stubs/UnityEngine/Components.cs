// Stand-in for Unity 4's built-in components and assets. Nothing is drawn or heard: renderers,
// materials, audio, animation and particles keep state only (flags, colours, clip names, times).
// Textures keep real pixels. Cameras project and unproject for real; Physics.Raycast tests rays
// against collider boxes (nearest hit, layer mask, textureCoord on the hit face).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader with that name here, whereas Unity's Shader.Find returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; pixels = Enumerable.Repeat(Color.white, width * height).ToArray(); }
		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge pixel here, whereas Unity clamps
		/// or repeats them according to the texture's wrap mode.
		/// </summary>
		int index(int x, int y) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); return y * w + x; }
		public Color GetPixel(int x, int y) { return pixels[index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { pixels[index(x, y)] = (Color32)c; } // 8 bits a channel: clamped to 0..1, as Unity stores it
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = pixels[(y + j) * w + x + i];
			return r;
		}
		/// <summary>
		/// Empty here, because the pixels live only in this array, whereas Unity's Apply uploads
		/// the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		internal override Object cloneAsset() { Texture2D t = (Texture2D)base.cloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
		/// <summary>
		/// Always reports success and allocates nothing.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
		public void DiscardContents() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; props = new Dictionary<string, object>(source.props); }
		T get<T>(string key, T def) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		/// <summary>
		/// Always true here, whereas Unity answers whether the material's shader has a property of
		/// that name.
		/// </summary>
		public bool HasProperty(string name) { return true; }
		public Color GetColor(string name) { return get(name, Color.white); }
		public void SetColor(string name, Color c) { props[name] = c; }
		public void SetFloat(string name, float v) { props[name] = v; }
		public Texture GetTexture(string name) { return get<Texture>(name, null); }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Vector2 GetTextureOffset(string name) { return get(name + ":offset", Vector2.zero); }
		public void SetTextureOffset(string name, Vector2 o) { props[name + ":offset"] = o; }
		internal override Object cloneAsset() { return new Material(this); }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled = true;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
		// like Unity, reading material(s) gives this renderer its own copies
		public Material material
		{
			get { instance(); return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; instanced = true; }
		}
		public Material[] materials
		{
			get { instance(); return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		void instance()
		{
			if (instanced) return;
			if (shared.Length == 0) shared = new[] { new Material((Shader)null) { name = gameObject.name } };
			else shared = shared.Select(m => m != null ? new Material(m) : null).ToArray();
			instanced = true;
		}
		internal override void afterClone(Dictionary<Object, Object> map) { instanced = false; }
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class Rigidbody : Component
	{
		public bool isKinematic = true;
	}

	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		public bool enabled = true, isTrigger;
		internal override void onAdded() { all.Add(this); }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.rigidbody; if (r != null) return r; } return null; }
		}
		internal virtual Vector3 localCenter { get { return Vector3.zero; } }
		internal virtual Vector3 localSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 c = localCenter, e = localSize * 0.5f, min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = Vector3.Min(min, p); max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
		// ray against the collider's box in its local space: distance and the hit face's uv
		internal bool raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 ls = transform.lossyScale;
			if (ls.x == 0 || ls.y == 0 || ls.z == 0) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - localCenter;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - localCenter - o;
			Vector3 e = localSize * 0.5f;
			float tmin = float.MinValue, tmax = float.MaxValue;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -e[i] || o[i] > e[i]) return false; continue; }
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			float tt = tmin >= 0 ? tmin : tmax;
			if (tt < 0) return false;
			Vector3 local = o + d * tt;
			Vector3 world = transform.TransformPoint(local + localCenter);
			hit.distance = Vector3.Distance(ray.origin, world);
			hit.collider = this;
			int a = axis < 0 ? 2 : axis;
			int ua = a == 0 ? 2 : 0, va = a == 1 ? 2 : 1;
			// Here every hit box gets a face uv, whereas Unity fills textureCoord only for
			// MeshCollider hits and gives Vector2.zero for other collider types.
			hit.textureCoord = new Vector2(e[ua] > 0 ? (local[ua] + e[ua]) / (2 * e[ua]) : 0, e[va] > 0 ? (local[va] + e[va]) / (2 * e[va]) : 0);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 localSize { get { return size; } }
	}
	// a flat unit quad in x/y, as the game's textured planes are
	public class MeshCollider : Collider
	{
		internal override Vector3 localSize { get { return new Vector3(1, 1, 0); } }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Collider.all.ToArray())
			{
				if (!c || !c.enabled || c.gameObject.isAsset || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit h;
				if (c.raycast(ray, out h) && h.distance <= distance && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		internal override void onAdded() { all.Add(this); }
		static IEnumerable<Camera> live { get { return all.Where(c => c && c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy); } }
		public static Camera main { get { return live.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return live.ToArray(); } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		/// <summary>
		/// Does nothing here, whereas Unity renders the camera's view into its target.
		/// </summary>
		public void Render() { }

		// camera-local point (x right, y up, z forward) for a screen point at depth z
		Vector3 screenToLocal(Vector3 s)
		{
			float nx = (s.x - Screen.width * rect.x) / pixelWidth * 2f - 1f, ny = (s.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, s.z);
			float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * th * aspect * s.z, ny * th * s.z, s.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * screenToLocal(position); }
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic) { nx = l.x / (orthographicSize * aspect); ny = l.y / orthographicSize; }
			else
			{
				float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				nx = l.z != 0 ? l.x / (l.z * th * aspect) : 0; ny = l.z != 0 ? l.y / (l.z * th) : 0;
			}
			return new Vector3(Screen.width * rect.x + (nx + 1f) * 0.5f * pixelWidth, Screen.height * rect.y + (ny + 1f) * 0.5f * pixelHeight, l.z);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		// stand-in API: a silent clip of a given length
		public static AudioClip create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		bool playing;
		public AudioClip lastOneShot;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; }
		/// <summary>
		/// The requested start time is ignored: the clip starts at once, as with Play.
		/// </summary>
		public void PlayScheduled(double time) { Play(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
	public static class AudioListener
	{
		public static float volume = 1f;
	}
	/// <summary>
	/// Reuses Time.realtimeSinceStartup here, whereas Unity reads the audio system's own clock.
	/// </summary>
	public static class AudioSettings { public static double dspTime { get { return Time.realtimeSinceStartup; } } }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public float time, speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}
	// states are advanced with the frame; a state that does not loop stops at its clip's end
	public class Animation : Behaviour
	{
		internal static readonly List<Animation> all = new List<Animation>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal override void onAdded() { all.Add(this); }
		internal override void afterClone(Dictionary<Object, Object> map)
		{
			states = states.ToDictionary(kv => kv.Key, kv => new AnimationState { clip = kv.Value.clip, speed = kv.Value.speed, wrapMode = kv.Value.wrapMode });
		}
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip, wrapMode = clip.wrapMode }; if (this.clip == null) this.clip = clip; }
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states.Values) o.enabled = false;
			s.enabled = true;
			s.time = 0;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
		internal void tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int particleCount;
		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position; }
		public float startLifetime = 1f;
		List<Particle> particles = new List<Particle>();
		public void Play() { }
		public void Stop() { }
		public void Clear() { particles.Clear(); }
		public void Emit(int count) { for (int i = 0; i < count; i++) particles.Add(new Particle { position = transform.position }); }
		public int GetParticles(Particle[] into) { int n = Math.Min(into.Length, particles.Count); particles.CopyTo(0, into, 0, n); return n; }
		public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToList(); }
		internal override void afterClone(Dictionary<Object, Object> map) { particles = new List<Particle>(); }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}
}
