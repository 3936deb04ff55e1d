// Stand-in for the Unity engine: EventType, the kinds of GUI event the stand-in sends.
namespace UnityEngine
{
	public enum EventType
	{
		MouseUp = 1,
		Repaint = 7,
		Layout = 8
	}
}
