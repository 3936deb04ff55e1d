// Stand-in for the Unity engine: RaycastHit, what Physics.Raycast found (a default one has no collider).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }

		public Vector3 normal { get; internal set; }

		public float distance { get; internal set; }

		public Collider collider { get; internal set; }
	}
}
