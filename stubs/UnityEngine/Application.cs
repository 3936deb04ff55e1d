// Stand-in for the Unity engine: Application, level loading through the host's registered scenes, and host flags.
namespace UnityEngine {
	public static class Application {
		public static string absoluteURL {
			get { return Host.absoluteURL; }
		}

		public static bool isEditor {
			get { return Host.isEditor; }
		}

		public static string loadedLevelName { get; internal set; } = "";

		// A registered scene whose stream progress is 1.
		public static bool CanStreamedLevelBeLoaded(string levelName) {
			return Host.HasScene(levelName) && GetStreamProgressForLevel(levelName) >= 1f;
		}

		// 1 for a registered scene unless the host set it (Host.SetStreamProgress); 0 for an unknown one.
		public static float GetStreamProgressForLevel(string levelName) {
			return Host.StreamProgress(levelName);
		}

		// Loads at the end of the frame (Host.Frame).
		public static void LoadLevel(string name) {
			Host.QueueLoad(name);
		}
	}
}
