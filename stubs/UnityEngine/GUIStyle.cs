// Stand-in for the Unity engine: GUIStyle, a GUI style known by its name.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name { get; set; }

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			if (other != null)
				name = other.name;
		}

		// A style given by name, as the scripts pass them ("options", "toggleButton", ...).
		public static implicit operator GUIStyle(string str)
		{
			var style = new GUIStyle();
			style.name = str;
			return style;
		}
	}
}
