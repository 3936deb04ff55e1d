/*
 * Toggling on or off re-enables the platform and sets opposite directions for the two cases.
 */
using UnityEngine;

public class ABDoubleStopPlatform : ABStopPlatform {
	
	public override void OnToggleOn (int tag) {
		enabled = true;
		switchDirection = false;
	}
	
	public override void OnToggleOff (int tag) {
		enabled = true;
		switchDirection = true;
	}
}
