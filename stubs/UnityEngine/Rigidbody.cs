// Stand-in for the Unity engine: Rigidbody, moved each fixed step by its velocity (and gravity); contacts are not simulated.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		// Radians per second.
		public Vector3 angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		public float mass { get; set; } = 1f;

		public float angularDrag { get; set; } = 0.05f;

		public Vector3 inertiaTensor { get; set; } = Vector3.one;

		public Vector3 centerOfMass { get; set; }

		public bool useConeFriction { get; set; }

		// The body's position and rotation are its transform's.
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void WakeUp()
		{
		}

		// The velocity of the body at a world point: linear plus angular (radians/s) about the body's position.
		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - position);
		}
	}
}
