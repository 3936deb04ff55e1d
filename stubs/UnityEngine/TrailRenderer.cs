// Stand-in for the Unity engine: TrailRenderer, which keeps its trail time.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}
}
