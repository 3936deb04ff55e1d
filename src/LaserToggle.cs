/*
 * Each arrival of a beam flips the linked toggleables, on the first time and off the next; the
 * beam leaving does nothing.
 */
using UnityEngine;

public class LaserToggle : LaserSwitch {
	/// <summary>
	/// Starts false, so the first beam arrival toggles on.
	/// </summary>
	private bool toggleStatus;
	
	public override void OnBeamEnter () {
		if( !toggleStatus) {
			Debug.Log ("toggle on");
		        ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
		} else {
			Debug.Log ("toggle off");
		        ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
		}
		toggleStatus = !toggleStatus;
	}
	
	public override void OnBeamExit () {
	}
}
