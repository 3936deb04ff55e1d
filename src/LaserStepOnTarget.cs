/*
 * When the player touches this object, by trigger or by collision, it asks the scene's
 * LaserTargetingComputer to target it.
 */
using UnityEngine;

public class LaserStepOnTarget : Script {
	private LaserTargetingComputer compy;
	
	public void Start () {
		// Looked up once; the result is used in every later touch.
		compy = FindObjectOfType<LaserTargetingComputer>();
	}
	
	public void OnTriggerEnter(Collider c){
		if (Player.IsPlayer(c.gameObject)){
			compy.Target (gameObject);
		}
	}
	
	public void OnCollisionEnter(Collision col){
		OnTriggerEnter(col.collider);
	}
}
