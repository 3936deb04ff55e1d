/*
 * When collected, grants invincibility through the game manager and removes the pickup.
 */
using UnityEngine;

public class InvincPickup : OrbPickup {

	public override void GotIt () {
		SingletonScript<GameManager>.i.GetInvinc();
		
		Destroy(gameObject);
	}
	
}
