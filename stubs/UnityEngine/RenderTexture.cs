// Stand-in for the Unity engine: RenderTexture, a texture a camera would render into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		internal int width;
		internal int height;
		internal int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public bool isPowerOfTwo { get; set; }

		public bool useMipMap { get; set; }

		public bool Create()
		{
			return true;
		}
	}
}
