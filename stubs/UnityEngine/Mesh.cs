// Stand-in for the Unity engine: Mesh, which keeps copies of the arrays it is given.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector4[] m_Tangents = new Vector4[0];
		Vector2[] m_Uv = new Vector2[0];
		Vector2[] m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];

		public Bounds bounds { get; set; }

		// As in Unity, each read gives a copy, and an unset array reads as empty.
		public Vector3[] vertices
		{
			get { return Copy(m_Vertices); }
			set { m_Vertices = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return Copy(m_Normals); }
			set { m_Normals = Copy(value); }
		}

		public Vector4[] tangents
		{
			get { return Copy(m_Tangents); }
			set { m_Tangents = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(m_Uv); }
			set { m_Uv = Copy(value); }
		}

		public Vector2[] uv2
		{
			get { return Copy(m_Uv2); }
			set { m_Uv2 = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(m_Colors); }
			set { m_Colors = Copy(value); }
		}

		public int[] triangles
		{
			get { return Copy(m_Triangles); }
			set { m_Triangles = Copy(value); }
		}

		public int vertexCount
		{
			get { return m_Vertices.Length; }
		}

		static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}
}
