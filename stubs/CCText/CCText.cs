// Stand-in for the Catlike Coding "Text Box" plug-in (CCText, CCFont, CCTextModifier,
// CCTextVerticalColorer): they hold what the game sets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class CCText : MonoBehaviour
{
	public string Text = "";
	public CCFont Font;
	public CCTextModifier Modifier;
	public Color Color = new Color(1f, 1f, 1f, 1f);
	public float Width;
}

public class CCFont : ScriptableObject
{
	public class Char
	{
		public char id;
		public float width, xOffset;
	}

	public float spaceAdvance;
	public List<Char> chars = new List<Char>();

	// a glyph the font lacks measures zero
	public Char this[char c]
	{
		get {
			foreach (Char ch in chars) if (ch.id == c) return ch;
			return new Char { id = c };
		}
	}
}

public class CCTextModifier : ScriptableObject
{
}

public class CCTextVerticalColorer : CCTextModifier
{
	public Color topColor = new Color(1f, 1f, 1f, 1f);
	public Color bottomColor = new Color(1f, 1f, 1f, 1f);
}
