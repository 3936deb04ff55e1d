// Stand-in for the Unity engine: AudioSource, which plays a clip by advancing its time (no sound is made).

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		bool m_Paused;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public float minVolume { get; set; }

		public float maxVolume { get; set; } = 1f;

		public bool playOnAwake { get; set; } = true;

		public float time { get; set; }

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		// Starts the clip from the beginning, or resumes it after Pause.
		public void Play()
		{
			if (clip == null)
				return;
			if (!m_Paused)
				time = 0f;
			m_Paused = false;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			time = 0f;
		}

		// Stops advancing but keeps the time, so that Play resumes.
		public void Pause()
		{
			if (!m_Playing)
				return;
			m_Playing = false;
			m_Paused = true;
		}

		// As Unity: a "One shot audio" object at the point plays the clip and goes when it ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null)
				return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		// One frame of unscaled time: each playing source moves on, stopping at the end of its clip unless it loops.
		internal static void Advance(float dt)
		{
			if (AudioListener.pause)
				return;
			foreach (Object o in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				var source = (AudioSource)o;
				if (source.m_Playing && source.enabled)
					source.Step(dt);
			}
		}

		void Step(float dt)
		{
			if (clip == null)
			{
				Stop();
				return;
			}
			time += dt * pitch;
			float length = clip.length;
			if (time < length)
				return;
			if (loop && length > 0f)
				time %= length;
			else
				Stop();
		}
	}
}
