using UnityEngine;

/// <summary>
/// Extension methods the scripts call on Unity objects: gameObject.GetComponentFrom&lt;T&gt;(), and a
/// ParticleEmitter.Emit that emits a whole expanding burst in one call.
/// </summary>
public static class ScriptExtensions {

	// Same as Script.GetComponentFrom<T>(go).
	public static T GetComponentFrom<T>(this GameObject go) where T : Component {
		return Script.GetComponentFrom<T>(go);
	}

	/// <summary>
	/// Emits count particles at position + offset, spread evenly round a flat ring. Each moves as
	/// the emitter's own particles do, plus velocity, plus its ring direction scaled by expansion,
	/// so the ring grows outward. They take color, or the entries of colors in turn when it has any.
	/// </summary>
	public static void Emit(this ParticleEmitter emitter, int count, Vector3 position, Vector3 offset, Vector3 velocity,
		Vector3 expansion, Color color, float size, float energy, Color[] colors) {
		int first = emitter.particleCount;
		emitter.Emit(count);
		Particle[] particles = emitter.particles;
		for (int i = 0; i < count; i++) {
			float angle = 2f * Mathf.PI * i / count;
			Vector3 outward = new Vector3(Mathf.Cos(angle) * expansion.x, 0f, Mathf.Sin(angle) * expansion.z);
			int n = first + i;
			particles[n].position = position + offset;
			particles[n].velocity = particles[n].velocity + velocity + outward;
			particles[n].size = size;
			particles[n].energy = energy;
			particles[n].color = colors.Length > 0 ? colors[i % colors.Length] : color;
		}
		emitter.particles = particles;
	}
}
