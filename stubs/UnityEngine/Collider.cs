// Stand-in for the Unity engine: Collider, a shape the host reports contacts for and rays can hit (a unit box at the position).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		// The Rigidbody on this object, else on the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// The world-space axis-aligned box around the collider.
		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				GetWorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal virtual void GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(0.5f, 0.5f, 0.5f);
			Vector3 p = transform.position;
			min = p - half;
			max = p + half;
		}
	}
}
