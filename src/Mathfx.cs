using UnityEngine;

/// <summary>
/// Easing curves from start to end over value 0..1.
/// </summary>
public static class Mathfx {

	// Smooth start and end.
	public static float Hermite(float start, float end, float value) {
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}

	// Fast start, easing out.
	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	// Easing in, fast end.
	public static float Coserp(float start, float end, float value) {
		return Mathf.Lerp(start, end, 1f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}

	// Overshoots end and springs back before it settles. value is clamped to 0..1 first, so a
	// negative value holds at start.
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
}
