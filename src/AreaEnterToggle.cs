/*
 * Each player entry, by trigger or by collision, flips state and toggles the targets to match. The
 * first entry turns them on, the second turns them off, and so on.
 */
using UnityEngine;

public class AreaEnterToggle : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;

	public bool state = false;
	public void OnTriggerEnter(Collider c) {
		if(Player.IsPlayer(c.gameObject)) {
			state = !state;
			if(state) {
				ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
			} else {
				ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
			}
		}
	}

    public void OnCollisionEnter(Collision col)
    {
        OnTriggerEnter(col.collider);
    }
	
	/// <summary>
	/// When selected, draws red editor lines to each non-null target.
	/// </summary>
	public void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		foreach (var t in toggleables) {
			if (t != null) Gizmos.DrawLine (transform.position, t.gameObject.transform.position);
		}
	}
}
