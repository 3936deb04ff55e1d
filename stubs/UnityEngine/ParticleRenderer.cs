// Stand-in for the Unity engine: ParticleRenderer, the legacy particle renderer.
namespace UnityEngine
{
	public class ParticleRenderer : Renderer
	{
	}
}
