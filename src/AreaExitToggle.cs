/*
 * Flips state each time the player leaves the trigger or stops touching the collider, toggling the
 * targets on at odd exits and off at even ones.
 */
using UnityEngine;

public class AreaExitToggle : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;

	public bool state = false;
	public void OnTriggerExit(Collider c) {
		if(Player.IsPlayer(c.gameObject)) {
			state = !state;
			if(state) {
				ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
			} else {
				ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
			}
		}
	}

    public void OnCollisionExit(Collision col) {
        OnTriggerExit(col.collider);
    }
}
