/*
 * Scores once when a player-hit puck leaves the net trigger, toggling the linked scripts on. A
 * puck the player hasn't hit is pushed out along the net's right axis.
 */
using UnityEngine;

public class HockeyNet : Script {

	public ToggleableScript[] toggleables;
	public int toggleTag = 0;
	public bool toggleInvert = false;
	
	/// <summary>
	/// Set at the first goal and never cleared, so later goals toggle nothing.
	/// </summary>
	private bool state = false;
	
	void OnTriggerStay(Collider c){
		HockeyPuck puck = GetComponentFrom<HockeyPuck>(c.gameObject);
		if (puck && !puck.hitByPlayer){
			c.gameObject.rigidbody.velocity = transform.right * 20;
		}
	}
	
	void OnTriggerExit(Collider c){
		HockeyPuck puck = GetComponentFrom<HockeyPuck>(c.gameObject);
		if (puck && puck.hitByPlayer && !state){
			Debug.Log("Goal");
			ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
			state = true;
		}
	}
}
