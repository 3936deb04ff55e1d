// Stand-in for the Unity engine: Texture2D, an image of a given size (no pixels).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal int width;
		internal int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
