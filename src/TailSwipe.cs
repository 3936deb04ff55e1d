/*
 * Passes each collider staying in the trigger to the player controller's TailSwipe every physics
 * step.
 */
using UnityEngine;

public class TailSwipe: Script {

	public void OnTriggerStay(Collider c) {
		SingletonScript<PlayerController>.i.TailSwipe(c.gameObject);
	}
}
