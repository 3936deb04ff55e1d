/*
 * While toggled on, a coroutine repeatedly makes the scene's LaserTargetingComputer fire. It
 * knocks back the player if they are inside damageBox, widened by 1 unit per side, and spawns
 * freezeEffect. The loop ends once the player is more than 40 units away, and toggling off stops
 * it.
 */
using UnityEngine;
using System.Collections;

public class FreezePlatform : ToggleableScript {
	
	public float freezeRadius = 6.0f;
	public float freezeDelay = 0.5f;
	public float firingTime = 0.3f;
	public GameObject freezeEffect;
	public BoxCollider damageBox;
	
	LaserTargetingComputer compy;

	public void Start() {
		compy = FindObjectOfType<LaserTargetingComputer>();
	}
	IEnumerator LaserCycle() {
		while (true) {
			// The wait of freezeDelay minus firingTime, followed by the firing time, puts each hit
			// freezeDelay after the cycle starts (0.2 s plus 0.3 s with the defaults).
			yield return new WaitForSeconds(freezeDelay-firingTime);
			
			compy.FireZeMissiles(firingTime);
			yield return new WaitForSeconds(firingTime);
			var bounds = damageBox.bounds;
			bounds.Expand(2.0f);
			if(bounds.Contains(SingletonScript<Player>.i.transform.position)) {
				var player = SingletonScript<Player>.i.gameObject;
				if(compy.playerHitSoundEffect!=null) compy.playerHitSoundEffect.Play();
				player.SendMessage("Knockback", transform.position);
			}
			Instantiate(freezeEffect, transform.position, Quaternion.identity);
			
			if(Vector3.Distance(transform.position, SingletonScript<Player>.i.transform.position) > 40.0f) break;
			yield return new WaitForSeconds(compy.rechargeTime);
		}
	}

	public override void OnToggleOn (int tag) {
		this.StartCoroutine("LaserCycle");
	}
	public override void OnToggleOff (int tag) {
		StopAllCoroutines(); 
	}
}
