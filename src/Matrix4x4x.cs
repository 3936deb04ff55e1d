using UnityEngine;

/// <summary>
/// Matrices for GUI.matrix: a move, and a scale or rotation about a pivot point.
/// </summary>
public static class Matrix4x4x {

	public static Matrix4x4 Translate(Vector3 offset) {
		return Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
	}

	// Scales about origin, which stays where it is.
	public static Matrix4x4 ScaleAtOrigin(Vector3 origin, Vector3 scale) {
		return Translate(origin) * Matrix4x4.Scale(scale) * Translate(origin * -1f);
	}

	// Rotates by eulerDegrees about origin, which stays where it is.
	public static Matrix4x4 RotateAtOrigin(Vector3 origin, Vector3 eulerDegrees) {
		return Translate(origin) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(eulerDegrees), Vector3.one) * Translate(origin * -1f);
	}
}
