// Stand-in for the Unity engine: ParticleEmitter, the legacy emitter, which keeps its particles (they do not move or age).
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		List<Particle> m_Particles = new List<Particle>();

		public bool emit { get; set; } = true;

		public Vector3 worldVelocity { get; set; }

		// A copy; writing it replaces the particles.
		public Particle[] particles
		{
			get { return m_Particles.ToArray(); }
			set { m_Particles = value == null ? new List<Particle>() : new List<Particle>(value); }
		}

		public int particleCount
		{
			get { return m_Particles.Count; }
		}

		public void Emit()
		{
			Emit(1);
		}

		// count particles at the object's position, moving with worldVelocity.
		public void Emit(int count)
		{
			Vector3 at = transform.position;
			for (int i = 0; i < count; i++)
			{
				var p = new Particle();
				p.position = at;
				p.velocity = worldVelocity;
				p.size = 0.1f;
				p.energy = 3f;
				p.color = Color.white;
				m_Particles.Add(p);
			}
		}
	}
}
