// Stand-in for the Unity engine: AnimationClip, a named clip of a given length (no curves).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Host side (Unity builds clips from assets).
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}
}
