// Stand-in for the Unity engine: MeshFilter, which holds an object's mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		// Made empty on first read when none was set.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}
}
