// Stand-in for the Unity engine: AnimationBlendMode, how a state blends with the others.
namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Additive = 1
	}
}
