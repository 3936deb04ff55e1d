using UnityEngine;

/// <summary>
/// GUI controls with a drop shadow: the caption is drawn once more as a label, offset down and
/// right, underneath the control. The text may be null (drawn as empty, without a shadow).
/// </summary>
public static class GUIx {
	public static float shadowOffset = 2f;

	public static void LabelShadow(Rect rect, string text) {
		if (!string.IsNullOrEmpty(text))
			GUI.Label(Shadow(rect), text);
		GUI.Label(rect, text ?? "");
	}

	public static void LabelShadow(Rect rect, string text, GUIStyle style) {
		DrawShadow(rect, text, style);
		GUI.Label(rect, text ?? "", style);
	}

	// True when the button was clicked.
	public static bool ButtonShadow(Rect rect, string text, GUIStyle style) {
		DrawShadow(rect, text, style);
		return GUI.Button(rect, text ?? "", style);
	}

	// The toggle's new value.
	public static bool ToggleShadow(Rect rect, bool value, string text, GUIStyle style) {
		DrawShadow(rect, text, style);
		return GUI.Toggle(rect, value, text ?? "", style);
	}

	private static void DrawShadow(Rect rect, string text, GUIStyle style) {
		if (!string.IsNullOrEmpty(text))
			GUI.Label(Shadow(rect), text, style);
	}

	private static Rect Shadow(Rect rect) {
		return new Rect(rect.x + shadowOffset, rect.y + shadowOffset, rect.width, rect.height);
	}
}
