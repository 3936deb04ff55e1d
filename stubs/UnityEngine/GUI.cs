// Stand-in for the Unity engine: GUI, the immediate-mode GUI, which records the controls drawn in a pass and answers a queued click.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		static List<Host.Control> s_Controls = new List<Host.Control>();

		// The queued click of a MouseUp pass: the label, which match counts (from 1), the matches seen so far.
		static string s_ClickLabel;
		static int s_ClickIndex;
		static int s_ClickSeen;

		// The controls recorded by the last Repaint pass.
		internal static List<Host.Control> lastControls = new List<Host.Control>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static Color color { get; set; } = Color.white;

		// Unity falls back to its built-in skin when none is set.
		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
					s_Skin = new GUISkin();
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		// Starts an OnGUI pass; click is the queued label (optionally "label#n") for a MouseUp pass, else null.
		internal static void BeginPass(EventType type, string click)
		{
			Event.current = new Event();
			Event.current.type = type;
			matrix = Matrix4x4.identity;
			color = Color.white;
			s_Controls = new List<Host.Control>();
			s_ClickLabel = null;
			s_ClickIndex = 1;
			s_ClickSeen = 0;
			if (click != null)
			{
				s_ClickLabel = click;
				int hash = click.LastIndexOf('#');
				int n;
				if (hash >= 0 && hash < click.Length - 1 && int.TryParse(click.Substring(hash + 1), out n) && n >= 1)
				{
					s_ClickLabel = click.Substring(0, hash);
					s_ClickIndex = n;
				}
			}
		}

		internal static void EndPass()
		{
			if (Event.current.type == EventType.Repaint)
				lastControls = s_Controls;
		}

		static Host.Control Record(string kind, string text, string style, Texture image)
		{
			var c = new Host.Control();
			c.kind = kind;
			c.text = text;
			c.style = style;
			c.texture = image != null ? image.name : null;
			s_Controls.Add(c);
			return c;
		}

		static string StyleName(GUIStyle style)
		{
			return style != null ? style.name : null;
		}

		// True for the one clickable control that the queued click names, in the MouseUp pass only.
		static bool Clicked(Host.Control c)
		{
			if (s_ClickLabel == null || (c.text != s_ClickLabel && c.style != s_ClickLabel && c.texture != s_ClickLabel))
				return false;
			return ++s_ClickSeen == s_ClickIndex;
		}

		public static void Label(Rect position, string text)
		{
			Record("Label", text, "label", null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", text, StyleName(style), null);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", text, StyleName(style), null);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", null, null, image);
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(Record("Button", text, "button", null));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Clicked(Record("Button", text, StyleName(style), null));
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Clicked(Record("Button", null, StyleName(style), image));
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(Record("Toggle", text, StyleName(style), null)) ? !value : value;
		}

		// One control per entry; a click on an entry selects it.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			if (texts == null)
				return selected;
			string name = StyleName(style);
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				if (Clicked(Record("SelectionGrid", texts[i], name, null)))
					result = i;
			}
			return result;
		}

		// Draws the window and calls its function at once, during this pass.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", text, "window", null);
			if (func != null)
				func(id);
			return clientRect;
		}

		public static void BeginGroup(Rect position)
		{
			Record("Group", null, null, null);
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			Record("Group", null, null, image);
		}

		public static void BeginGroup(Rect position, string text)
		{
			Record("Group", text, null, null);
		}

		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Record("Group", text, StyleName(style), null);
		}

		public static void EndGroup()
		{
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}
}
