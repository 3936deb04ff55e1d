/*
 * Each toggle tagged 0 or 1 flips its own flag. Whenever both flags are set, toggle on deactivates
 * the object and toggle off activates it.
 */
using UnityEngine;

public class DoubleEnableGameObject : ToggleableScript {
	
	bool one = false;
	bool two = false;
	
	public override void OnToggleOn (int tag) {
		if (tag == 0) one = !one;
		if (tag == 1) two = !two;
		
		if (one && two) {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public override void OnToggleOff (int tag) {
		if (tag == 0) one = !one;
		if (tag == 1) two = !two;
		
		if (one && two) {
			gameObject.SetActiveRecursively(true);
		}
	}
	
}
