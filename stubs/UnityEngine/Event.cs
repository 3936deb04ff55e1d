// Stand-in for the Unity engine: Event, the GUI event of the current OnGUI pass.
namespace UnityEngine
{
	public class Event
	{
		// Set by GUI.BeginPass for each pass.
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }
	}
}
