/*
 * Toggle on sets the object and its children active to match reverse, and toggle off sets them to
 * the opposite.
 */
using UnityEngine;

public class EnableGameObject : ToggleableScript {
	
	public bool reverse = false;

	public override void OnToggleOn (int tag) {
		gameObject.SetActiveRecursively (reverse); 
	}
	
	public override void OnToggleOff (int tag) {
		gameObject.SetActiveRecursively (!reverse);
	}
}
