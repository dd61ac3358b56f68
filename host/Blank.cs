// Missing art is a blank placeholder: gives a component's unset inspector fields blank children
// named after the field (on the HUD layer with a box collider, where the code may tap them),
// blank materials, silent clips and plain textures, as the scene file would have held art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
	public static class Blank
	{
		// array fields that need a number of elements, "Type.field" -> length (sound lists get two clips)
		public static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
		{
			{ "UpgradeGroup.bars", 5 }, { "NewHighScoreAnimation.highScoreLetters", 2 },
			{ "PauseGoals.currentGoalsScr", 3 }, { "SummaryGoals.currentGoalsScr", 3 }, { "SummaryGoals.effects", 3 },
		};
		// types that are never made here: cameras and scene singletons are wired by the scene, popups are prefabs
		static readonly Type[] wired = { typeof(Camera), typeof(LevelController), typeof(CameraFlollow), typeof(Character), typeof(GameHud), typeof(Module) };

		/// <summary>
		/// Gives -1 when no HUD layer exists; no object has that layer, so child then adds no
		/// collider.
		/// </summary>
		public static int hud { get { return LayerMask.NameToLayer("HUD"); } }

		// fields named in unset stay empty, as the prefab leaves them
		public static T fill<T>(T c, params string[] unset) where T : Component { fill((Component)c, unset); return c; }
		public static void fill(Component c, params string[] unset)
		{
			// Shared by all fields of this component so their blanks don't overlap; a nested
			// widget's own fill counts from 0 again.
			int slot = 0;
			foreach (FieldInfo f in fields(c.GetType()).Where(f => !unset.Contains(f.Name)))
			{
				object v = f.GetValue(c);
				Array a = v as Array;
				int n;
				// Keyed by the declaring type, so an inherited field uses its base class name. n
				// stays 0 for other arrays, which are then left alone.
				if (!lengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n) && f.FieldType == typeof(AudioClip[])) n = 2;
				// A non-empty array keeps its length and only its null elements are filled; a null
				// or empty one becomes n new elements.
				if (f.FieldType.IsArray && (a != null && a.Length > 0 || n > 0 && (a = Array.CreateInstance(f.FieldType.GetElementType(), n)) != null))
				{
					for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(make(f.FieldType.GetElementType(), f.Name + i, c.gameObject, ref slot), i);
					f.SetValue(c, a);
				}
				else if (v != null) continue;
				else if (!f.FieldType.IsArray && (v = make(f.FieldType, f.Name, c.gameObject, ref slot)) != null) f.SetValue(c, v);
			}
		}

		static IEnumerable<FieldInfo> fields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(HideInInspector), false)
						&& !f.Name.EndsWith("Target") && !f.Name.EndsWith("Prefab") && !f.Name.EndsWith("Prefabs"))
						yield return f;
		}

		static object make(Type t, string name, GameObject parent, ref int slot)
		{
			bool top = parent.transform.parent == null;
			if (t == typeof(GameObject)) return child(parent, name, place(top, ref slot, false), true);
			// Besides the wired types, popups and types with a public static instance field stay
			// null.
			if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !wired.Any(w => w.IsAssignableFrom(t)) && !t.Name.EndsWith("Popup")
				&& t.GetField("instance", BindingFlags.Static | BindingFlags.Public) == null)
			{
				// Every script but CCText is a widget: it takes a whole row, gets a collider on
				// the HUD layer and has its own fields filled.
				bool widget = typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(CCText);
				GameObject go = child(parent, name, place(top, ref slot, widget), widget);
				Component c = t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
				if (widget) fill(c);
				return c;
			}
			if (t == typeof(Material)) return new Material(Shader.Find("Diffuse")) { name = name };
			if (t == typeof(AudioClip)) return AudioClip.create(name, 1f);
			if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(32, 32) { name = name };
			if (t == typeof(Shader)) return Shader.Find(name);
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return ScriptableObject.CreateInstance(t);
			return null;
		}

		// free places: a grid on a screen's root (a widget takes a whole row), a row inside a widget
		static Vector3 place(bool top, ref int slot, bool row)
		{
			// Inside a widget 12 fit per row, 0.4 apart: slot 11 sits at x 2.2, slot 12 wraps to
			// -2.2.
			if (!top) return new Vector3(-2.2f + slot++ % 12 * 0.4f, 0, -0.01f);
			// Rounds up to a full row: slot 7 becomes 12, so y = 4 - 2 * 0.8 = 2.4 and the next
			// blank starts at 18.
			if (row) slot = (slot + 5) / 6 * 6;
			Vector3 p = row ? new Vector3(0, 4f - slot / 6 * 0.8f, 0) : new Vector3(-2f + slot % 6 * 0.8f, 4f - slot / 6 * 0.8f, 0);
			slot += row ? 6 : 1;
			return p;
		}

		// blank materials on every renderer of the objects that have none
		public static void paint(IEnumerable<GameObject> roots)
		{
			foreach (GameObject root in roots)
				foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
					if (r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = r.gameObject.name };
		}

		// a blank child; on the HUD layer a tappable one (a button or a widget) has a box collider
		public static GameObject child(GameObject parent, string name, Vector3 position, bool tappable)
		{
			GameObject go = new GameObject(name);
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
			go.transform.localPosition = position;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			if (tappable && go.layer == hud) go.AddComponent<BoxCollider>().size = parent.transform.parent == null ? new Vector3(0.7f, 0.7f, 0.05f) : new Vector3(0.35f, 0.35f, 0.05f);
			return go;
		}
	}
}
