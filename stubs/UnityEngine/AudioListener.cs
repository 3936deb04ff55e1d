// Stand-in for the Unity engine: AudioListener, the ears of the scene, with the global pause and volume.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		// While true, no AudioSource advances.
		public static bool pause { get; set; }

		public static float volume { get; set; } = 1f;
	}
}
