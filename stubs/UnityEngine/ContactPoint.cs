// Stand-in for the Unity engine: ContactPoint, one point of a collision.
namespace UnityEngine
{
	public struct ContactPoint
	{
		// Host side (Unity's physics engine makes these).
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; }

		public Vector3 normal { get; }
	}
}
