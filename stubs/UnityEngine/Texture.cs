// Stand-in for the Unity engine: Texture, the base of images (known here by name only).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
