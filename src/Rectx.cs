using UnityEngine;

/// <summary>
/// Rect helpers.
/// </summary>
public static class Rectx {

	// The middle of r, with z 0.
	public static Vector3 GetCenter(this Rect r) {
		return new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, 0f);
	}
}
