// Stand-in for the Unity engine: GUISkin, a set of GUI styles looked up by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

		// The skin's style of that name (made on first use, then the same one).
		public GUIStyle GetStyle(string styleName)
		{
			string key = styleName ?? "";
			GUIStyle style;
			if (!m_Styles.TryGetValue(key, out style))
			{
				style = new GUIStyle();
				style.name = styleName;
				m_Styles[key] = style;
			}
			return style;
		}
	}
}
