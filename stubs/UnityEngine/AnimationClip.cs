// Stand-in for the Unity engine: AnimationClip, a named clip of a given length (no curves).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		float m_Length;

		// Host side (Unity builds clips from assets).
		public AnimationClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length
		{
			get { return m_Length; }
		}
	}
}
