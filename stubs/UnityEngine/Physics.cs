// Stand-in for the Unity engine: Physics, ray casts against collider bounds and the fixed step of the rigidbodies.
namespace UnityEngine
{
	public static class Physics
	{
		internal static readonly Vector3 gravityVector = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, -1);
		}

		// Tests the ray against the world box of every collider on an active object whose layer is in layerMask;
		// gives the nearest hit. As in Unity, a collider that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length <= 0f)
				return false;
			Vector3 dir = direction / length;
			bool found = false;
			float best = distance;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				var c = (Collider)o;
				int layer = c.gameObject.layer;
				if ((layerMask & (1 << layer)) == 0)
					continue;
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				float t;
				Vector3 normal;
				if (!Slab(origin, dir, min, max, out t, out normal))
					continue;
				if (t > best || (found && t == best))
					continue;
				found = true;
				best = t;
				hitInfo = new RaycastHit();
				hitInfo.point = origin + dir * t;
				hitInfo.normal = normal;
				hitInfo.distance = t;
				hitInfo.collider = c;
			}
			return found;
		}

		// Slab test: the distance at which the ray enters the box, and the face it enters through.
		static bool Slab(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float enter, out Vector3 normal)
		{
			enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (d == 0f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float sign = -1f;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					sign = 1f;
				}
				if (t1 > enter)
				{
					enter = t1;
					normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
				}
				if (t2 < exit)
					exit = t2;
				if (enter > exit)
					return false;
			}
			// No hit when the box lies behind the origin or holds it.
			return enter >= 0f && exit >= enter;
		}

		// One fixed step (called by the frame loop): every non-kinematic body on an active object falls
		// (where useGravity), moves by its velocity and turns by its angular velocity.
		internal static void Step(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				var body = (Rigidbody)o;
				if (body.isKinematic)
					continue;
				if (body.useGravity)
					body.velocity = body.velocity + gravityVector * dt;
				body.position = body.position + body.velocity * dt;
				Vector3 w = body.angularVelocity;
				float radians = w.magnitude * dt;
				if (radians > 0f)
					body.rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, w.normalized) * body.rotation;
			}
		}
	}
}
