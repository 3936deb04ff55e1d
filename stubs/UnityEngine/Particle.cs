// Stand-in for the Unity engine: Particle, one legacy particle.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }

		public Vector3 velocity { get; set; }

		public float size { get; set; }

		public float energy { get; set; }

		public Color color { get; set; }
	}
}
