// Stand-in for the Unity engine: AudioClip, a named sound of a given length (no samples).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Unscaled time (Time.realtimeSinceStartup) at which a streamed clip is loaded; negative when not streamed.
		float m_ReadyAt = -1f;

		// Host side (Unity has no public constructor): a clip that is ready to play.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// A clip streamed by WWW: ready after 0.3 s of frames.
		internal AudioClip(string name, float length, float loadSeconds) : this(name, length)
		{
			m_ReadyAt = Time.realtimeSinceStartup + loadSeconds;
		}

		public float length { get; }

		public bool isReadyToPlay
		{
			get { return m_ReadyAt < 0f || Time.realtimeSinceStartup >= m_ReadyAt - 0.0001f; }
		}
	}
}
