// Stand-in for the Unity engine: RenderSettings, the scene's fog, ambient light and skybox, kept as set.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static Color fogColor { get; set; }

		public static float fogDensity { get; set; }

		public static Color ambientLight { get; set; }

		public static Material skybox { get; set; }
	}
}
