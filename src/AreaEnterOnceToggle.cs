/*
 * Toggles the targets on the first time the player enters. After that, state blocks any further
 * toggling.
 */
using UnityEngine;

public class AreaEnterOnceToggle : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;

	public bool state = false;
	public void OnTriggerEnter(Collider c) {
		if(Player.IsPlayer(c.gameObject) && !state) {
			ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
			state = true;
		}
	}
}
