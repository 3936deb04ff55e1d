// Stand-in for the Unity engine: Rect, a 2D rectangle (x, y, width, height).
namespace UnityEngine
{
	public struct Rect
	{
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float left, float top, float width, float height)
		{
			m_XMin = left;
			m_YMin = top;
			m_Width = width;
			m_Height = height;
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// True when the point's x and y lie inside (min edges inclusive, max edges exclusive); z is ignored.
		public bool Contains(Vector3 point)
		{
			return point.x >= m_XMin && point.x < m_XMin + m_Width
				&& point.y >= m_YMin && point.y < m_YMin + m_Height;
		}
	}
}
