// Stand-in for the Unity engine: Renderer, which keeps its material and enabled flag and draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;

		// Made on first read when none was set, so that renderer.material.color = x works.
		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}

		// The same material as material (no per-renderer copy is made).
		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}
	}
}
