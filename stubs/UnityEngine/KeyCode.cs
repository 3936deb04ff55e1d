// Stand-in for the Unity engine: KeyCode, the keys the scripts test by code (Unity's values).
namespace UnityEngine {
	public enum KeyCode {
		// The host presses it as "return".
		Return = 13,
		// The host presses it as "enter".
		KeypadEnter = 271
	}
}
