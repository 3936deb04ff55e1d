// Stand-in for the Unity engine: Animation, the legacy animation component holding named states.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		WrapMode m_WrapMode;

		// The default clip; the first clip added becomes it when none is set.
		public AnimationClip clip { get; set; }

		// The wrap mode of every state, and of states added later.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set
			{
				m_WrapMode = value;
				foreach (AnimationState s in m_States)
					s.wrapMode = value;
			}
		}

		// The state of that name, or null.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
				{
					if (s.name == name)
						return s;
				}
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState state = this[newName];
			if (state == null)
			{
				state = new AnimationState();
				state.name = newName;
				state.wrapMode = m_WrapMode;
				m_States.Add(state);
			}
			state.clip = clip;
			if (this.clip == null)
				this.clip = clip;
		}

		// Plays the default clip's state (added under the clip's name if missing), or the first state;
		// the other states of its layer stop. A state already playing keeps its time.
		public bool Play()
		{
			AnimationState state = null;
			if (clip != null)
			{
				foreach (AnimationState s in m_States)
				{
					if ((object)s.clip == (object)clip)
					{
						state = s;
						break;
					}
				}
				if (state == null)
				{
					AddClip(clip, clip.name);
					state = this[clip.name];
				}
			}
			else if (m_States.Count > 0)
				state = m_States[0];
			if (state == null)
				return false;
			PlayAlone(state);
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		// No fade is simulated.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state != null)
				PlayAlone(state);
		}

		// Plays the state at that weight, leaving the others alone (no fade is simulated).
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null)
				return;
			state.enabled = true;
			state.weight = targetWeight;
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
				state.StopState();
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void SyncLayer(int layer)
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}

		// Plays the state at full weight and stops the other states of its layer.
		void PlayAlone(AnimationState state)
		{
			foreach (AnimationState s in m_States)
			{
				if (s != state && s.layer == state.layer && (s.enabled || s.weight > 0f))
					s.StopState();
			}
			state.enabled = true;
			state.weight = 1f;
		}

		// dt is the frame's scaled deltaTime: the playing states of every enabled Animation move on.
		internal static void Advance(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Animation)))
			{
				var animation = (Animation)o;
				if (!animation.enabled)
					continue;
				foreach (AnimationState s in animation.m_States)
					s.Advance(dt);
			}
		}
	}
}
