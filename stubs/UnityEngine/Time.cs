// Stand-in for the Unity engine: Time, advanced by the host's frame loop (Host.step a frame, scaled by timeScale).
namespace UnityEngine {
	public static class Time {
		// Kept in double so that many frames add up without drift.
		internal static double now;
		internal static double realNow;
		internal static double levelLoadAt;
		internal static float frameDelta;
		internal static float scale = 1f;
		internal static bool inFixedStep;
		internal const float fixedStep = 0.02f;

		public static float time {
			get { return (float)now; }
		}

		// Inside FixedUpdate it is the fixed step, as in Unity.
		public static float deltaTime {
			get { return inFixedStep ? fixedStep : frameDelta; }
		}

		public static float fixedDeltaTime {
			get { return fixedStep; }
		}

		public static float realtimeSinceStartup {
			get { return (float)realNow; }
		}

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}

		public static float timeSinceLevelLoad {
			get { return (float)(now - levelLoadAt); }
		}
	}
}
