/*
 * The puck starts, and is reset, with a random push and an offset centre of mass. It remembers
 * whether the player touched it, either directly or by a tail sweep.
 */
using UnityEngine;

public class HockeyPuck : Script {

	public bool hitByPlayer = false;
	public Vector3 startPos;
	public float hitSpeed = 10f;
	
	void Start () {
		startPos = transform.position;
		// insideUnitCircle is a Vector2, so the push lies in the XY plane with a speed under 20.
		rigidbody.velocity = Random.insideUnitCircle * 20;
		rigidbody.centerOfMass = new Vector3(0, 0, -.5f);
	}
	
	/// <summary>
	/// hitByPlayer isn't cleared here, so a reset puck still counts as hit.
	/// </summary>
	public void ResetPuck(){
		transform.position = startPos;
		rigidbody.velocity = Random.insideUnitCircle * 20;
		rigidbody.centerOfMass = new Vector3(0, 0, -.5f);
	}
	
	public void TailSwept(){
		rigidbody.velocity =  SingletonScript<PlayerController>.i.transform.forward * hitSpeed;
		hitByPlayer = true;
	}
	
	public void OnCollisionEnter(Collision c){
		if (Player.IsPlayer(c.gameObject)){
			hitByPlayer = true;
		}
	}
}
