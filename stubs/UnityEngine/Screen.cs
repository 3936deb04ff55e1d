// Stand-in for the Unity engine: Screen, the size the host sets (Host.SetScreen) and the full-screen flag.
namespace UnityEngine {
	public static class Screen {
		internal static int w = 1024;
		internal static int h = 768;
		static bool full;

		public static int width {
			get { return w; }
		}

		public static int height {
			get { return h; }
		}

		public static bool fullScreen {
			get { return full; }
			set { full = value; }
		}
	}
}
