// Stand-in for the Unity engine: AnimationState, one clip's playback state in an Animation.
namespace UnityEngine
{
	public class AnimationState : TrackedReference
	{
		public string name { get; set; }

		public AnimationClip clip { get; internal set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float time { get; set; }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float speed { get; set; } = 1f;

		public float weight { get; set; }

		public WrapMode wrapMode { get; set; }

		// True while the state plays.
		public bool enabled { get; set; }

		public int layer { get; set; }

		public AnimationBlendMode blendMode { get; set; }

		// Stops the state and rewinds it.
		internal void StopState()
		{
			enabled = false;
			time = 0f;
			weight = 0f;
		}

		// Moves a playing state on by dt seconds: Once stops at its end, ClampForever goes on playing, Loop (or no mode set) wraps.
		internal void Advance(float dt)
		{
			if (!enabled)
				return;
			time += dt * speed;
			float len = length;
			switch (wrapMode)
			{
				case WrapMode.Once:
					if ((speed >= 0f && time >= len) || (speed < 0f && time <= 0f))
						StopState();
					break;
				case WrapMode.ClampForever:
					break;
				default:
					if (len > 0f)
					{
						time %= len;
						if (time < 0f)
							time += len;
					}
					else
						time = 0f;
					break;
			}
		}
	}
}
