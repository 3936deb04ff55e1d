/*
 * Toggle on sets the behaviour's enabled flag to reverse, and toggle off sets it to the opposite.
 */
using UnityEngine;

public class EnableComponent : ToggleableScript {
	
	public bool reverse = false;
	public Behaviour c;

	public override void OnToggleOn (int tag) {
		c.enabled = reverse; 
	}
	
	public override void OnToggleOff (int tag) {
		c.enabled = !reverse; 
	}
}
