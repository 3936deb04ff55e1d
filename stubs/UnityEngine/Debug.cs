// Stand-in for the Unity engine: Debug, log lines to the console and to Host.log; drawing does nothing.
namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			Host.Write(Text(message));
		}

		public static void LogWarning(object message) {
			Host.Write("Warning: " + Text(message));
		}

		public static void LogError(object message) {
			Host.Write("Error: " + Text(message));
		}

		public static void DrawLine(Vector3 start, Vector3 end) {
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}

		static string Text(object message) {
			return message == null ? "Null" : message.ToString();
		}
	}
}
