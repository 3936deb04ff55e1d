using UnityEngine;

/// <summary>
/// Screen helpers for GUI layout.
/// </summary>
public static class Screenx {

	// rect moved so that it sits in the middle of the screen's width, in the GUI space that
	// GUI.matrix (a scale and an offset, as ScaleGUIToHeight sets) currently gives.
	public static Rect CenterHorizontalRect(Rect rect) {
		Matrix4x4 m = GUI.matrix;
		float scale = m[0];
		float offset = m[12];
		float x = (Screen.width * 0.5f - offset) / scale - rect.width * 0.5f;
		return new Rect(x, rect.y, rect.width, rect.height);
	}
}
