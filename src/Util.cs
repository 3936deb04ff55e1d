using UnityEngine;

/// <summary>
/// Small vector and rotation helpers: constant-rate turning and stepping, plane projection,
/// length clamping, and error reporting.
/// </summary>
public static class Util {

	// Turns from toward to by at most maxDegrees; reaches to when it is that close. A zero vector
	// has no direction, so from zero it goes straight to to.
	public static Vector3 ConstantSlerp(Vector3 from, Vector3 to, float maxDegrees) {
		float angle = Angle(from, to);
		if (angle <= maxDegrees)
			return to;
		return Vector3.Slerp(from, to, maxDegrees / angle);
	}

	public static Quaternion ConstantSlerp(Quaternion from, Quaternion to, float maxDegrees) {
		float dot = Mathf.Abs(from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w);
		float angle = 2f * (float) System.Math.Acos(Mathf.Min(dot, 1f)) * Mathf.Rad2Deg;
		if (angle <= maxDegrees)
			return to;
		return Quaternion.Slerp(from, to, maxDegrees / angle);
	}

	// Steps from toward to by at most maxStep, like Mathf.MoveTowards: from 0 toward 10 with a
	// step of 1 gives 1, and a step of 20 gives 10.
	public static float ConstantLerp(float from, float to, float maxStep) {
		if (Mathf.Abs(to - from) <= maxStep)
			return to;
		return to > from ? from + maxStep : from - maxStep;
	}

	public static Vector3 ConstantLerp(Vector3 from, Vector3 to, float maxStep) {
		Vector3 delta = to - from;
		float distance = delta.magnitude;
		if (distance <= maxStep || distance == 0f)
			return to;
		return from + delta * (maxStep / distance);
	}

	// v without its part along normal (a unit vector).
	public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal) {
		return v - Vector3.Dot(v, normal) * normal;
	}

	// v shortened to maxLength when it is longer.
	public static Vector3 Clamp(Vector3 v, float maxLength) {
		if (v.sqrMagnitude > maxLength * maxLength)
			return v.normalized * maxLength;
		return v;
	}

	// Reports a setup error; the caller carries on.
	public static void FatalError(string message) {
		Debug.LogError(message);
	}

	// Angle between two vectors in degrees; 0 when either is zero.
	private static float Angle(Vector3 a, Vector3 b) {
		float lengths = Mathf.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
		if (lengths < 1e-15f)
			return 0f;
		float cos = Mathf.Clamp(Vector3.Dot(a, b) / lengths, -1f, 1f);
		return (float) System.Math.Acos(cos) * Mathf.Rad2Deg;
	}
}
