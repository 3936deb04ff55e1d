/*
 * Resets the assigned puck whenever it leaves this arena's trigger.
 */
using UnityEngine;

public class HockeyArena : Script {

	public GameObject puck;
	
	public void OnTriggerExit(Collider c){
		if (c.gameObject == puck){
			puck.GetComponent<HockeyPuck>().ResetPuck();
		}
	}
}
