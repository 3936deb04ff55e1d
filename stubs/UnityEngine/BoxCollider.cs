// Stand-in for the Unity engine: BoxCollider, a box given by a local centre and size.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		// Local centre and size, set by the host.
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The world box around the eight corners, through the transform's position, rotation and scale.
		internal override void GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 half = size * 0.5f;
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 local = new Vector3(
					center.x + ((i & 1) != 0 ? half.x : -half.x),
					center.y + ((i & 2) != 0 ? half.y : -half.y),
					center.z + ((i & 4) != 0 ? half.z : -half.z));
				Vector3 p = transform.TransformPoint(local);
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
		}
	}
}
