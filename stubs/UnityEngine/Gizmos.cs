// Stand-in for the Unity engine: Gizmos, editor drawing: the calls do nothing, colour and matrix are kept.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawIcon(Vector3 center, string name)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
