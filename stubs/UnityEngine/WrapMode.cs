// Stand-in for the Unity engine: WrapMode, how an animation state treats time past its end.
namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}
}
