// Stand-in for the Unity engine: Collision, what OnCollision* messages carry (made by the host).
namespace UnityEngine
{
	public class Collision
	{
		// Host side (Unity's physics engine makes these); gameObject is the collider's.
		public Collision(Collider collider, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts ?? new ContactPoint[0];
		}

		public Collider collider { get; }

		public Vector3 relativeVelocity { get; }

		public ContactPoint[] contacts { get; }

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}
}
