// Stand-in for the Unity engine: TextMesh, which keeps its text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
