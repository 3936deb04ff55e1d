/*
 * Toggles the targets on when a beam enters and off when it leaves, through overridable
 * OnBeamEnter and OnBeamExit hooks. When selected, it draws red lines to each target.
 */
using UnityEngine;

public class LaserSwitch : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;
	
	public virtual void OnBeamEnter () {
		ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
	}

	public virtual void OnBeamExit () {
		ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
	}
	
	public void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		foreach (var t in toggleables) { 
			if (t != null) Gizmos.DrawLine (transform.position, t.gameObject.transform.position);
		}
	}
}
