// Stand-in for the Unity engine: Screen, the size the host sets (Host.SetScreen) and the full-screen flag.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; internal set; } = 1024;

		public static int height { get; internal set; } = 768;

		public static bool fullScreen { get; set; }
	}
}
