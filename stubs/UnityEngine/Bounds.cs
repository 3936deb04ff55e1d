// Stand-in for the Unity engine: Bounds, an axis-aligned box (centre and size).
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 min { get { return m_Center - m_Extents; } }

		public Vector3 size { get { return m_Extents * 2f; } }

		// Points on the surface count as inside.
		public bool Contains(Vector3 point)
		{
			Vector3 lo = m_Center - m_Extents;
			Vector3 hi = m_Center + m_Extents;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		// Grows the size by amount along each axis (amount/2 on every side).
		public void Expand(float amount)
		{
			amount *= 0.5f;
			m_Extents = m_Extents + new Vector3(amount, amount, amount);
		}
	}
}
