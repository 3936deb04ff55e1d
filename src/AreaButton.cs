/*
 * Toggles every listed target on when the player enters the trigger or touches the collider, and
 * off when the player leaves, passing toggleTag and toggleInvert.
 */
using UnityEngine;

public class AreaButton : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;
	
	public void OnTriggerEnter (Collider c) {
		if (Player.IsPlayer (c.gameObject)) {
			ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
		}
	}

    public void OnCollisionEnter(Collision col)
    {
        OnTriggerEnter(col.collider); 
    }

    public void OnCollisionExit(Collision col)
    {
        OnTriggerExit(col.collider);
    }

	public void OnTriggerExit (Collider c) {
		if (Player.IsPlayer ( c.gameObject)) {
			ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
		}
	}
	
	/// <summary>
	/// In the editor, draws red lines from the selected button to each non-null target.
	/// </summary>
	public void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		foreach (var t in toggleables) {
			if (t != null) Gizmos.DrawLine (transform.position, t.gameObject.transform.position);
		}
	}
}
