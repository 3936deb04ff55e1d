/*
 * Turns toward its target and, on FireZeMissiles, flies a blast in a straight line from aimFrom to
 * the target's position at firing time. On arrival the blast stops its emitters, detaches its
 * children and is destroyed. Target accepts a new target only when a raycast along the barrel is
 * clear. Toggling on sets off, which removes the blast and swings back toward world forward;
 * toggling off resumes.
 */
using UnityEngine;

public class LaserTargetingComputer : ToggleableScript {
	
	public float turnSpeed = 10f;
	//We need ToggleableScript for turning off lasers to prevent them from automatically
		//being turned back on when a switch is flipped off
	public bool off = false;
	
	public Transform aimFrom;
	public GameObject target;
	public LayerMask raycastLayers;
	public GameObject firingBlast;
	public float rechargeTime = 1.5f;
	/// <summary>
	/// Destination, origin, start time and travel time are captured at firing, so the blast doesn't
	/// follow a target that moves.
	/// </summary>
	Vector3 destination;
	Vector3 origin;
	float startTime;
	float travelTime;
	GameObject currentBlast;
	
	// --- Sound Effects ---
	public AudioCrumb fireSound;
	public AudioCrumb hitSound;
	public AudioOrSpeechCrumb playerHitSoundEffect;
	
	/// <summary>
	/// Here "on" means disabled, the reverse of the usual sense, as the log messages show.
	/// </summary>
	public override void OnToggleOn( int tag ) {
		Debug.Log ("targeting computer disabled");
		off = true;
	}
	
	public override void OnToggleOff( int tag ) {
		Debug.Log ("targeting computer enabled");
		off = false;
	}
	
	public void Target (GameObject target) {
		Vector3 aimDirection = aimFrom.transform.position - transform.position;
		float distance = aimDirection.magnitude;
	        
		RaycastHit aimHit;
		// The ray runs outward from aimFrom along the barrel direction and stops 0.5 short of the
		// pivot-to-aimFrom distance. For example, aimFrom 3 units out gives a 2.5-unit check. Any
		// collider in raycastLayers keeps the previous target.
		if (!Physics.Raycast (aimFrom.position, aimDirection.normalized, out aimHit, distance - 0.5f, raycastLayers)) {
			this.target = target;
		} else {
			Debug.Log ("blocked by " + aimHit.collider.gameObject.name);
		}
	}
		
	/// <summary>
	/// A new shot replaces any blast still in flight. A timeToTarget of 0 makes the next Update end
	/// the blast at once.
	/// </summary>
	public void FireZeMissiles( float timeToTarget ) {
		if (off) return;
		
		if (fireSound != null){
			fireSound.Play();
		}
		
		travelTime = timeToTarget;
		startTime = Time.time;
		destination = target.transform.position;
		origin = aimFrom.transform.position;
		if (currentBlast != null){
			Destroy (currentBlast);
		}
		currentBlast = Instantiate(firingBlast, origin ,Random.rotation) as GameObject;
	}
	
	public void Update () {
		//If the targeting computer is off.
		if (off) {
			Destroy (currentBlast);
			// Swings back 15 times faster than normal tracking.
			transform.rotation = Quaternion.LookRotation(Util.ConstantSlerp(transform.forward, Vector3.forward, turnSpeed * Time.deltaTime*15));
			return;
		}
		if (target) {
		        Vector3 desVec = (target.transform.position - aimFrom.transform.position).normalized;
		        transform.rotation = Quaternion.LookRotation (Util.ConstantSlerp (transform.forward, desVec, turnSpeed * Time.deltaTime));
		}
		
		if(currentBlast != null){
			float currentTime = (Time.time - startTime);
			if( currentTime >= travelTime ){
				if (hitSound != null){
					hitSound.Play();
				}
				// Needs blast children named Gas and Shards with emitters. Detaching them lets
				// their existing particles finish after the parent is destroyed.
				currentBlast.transform.Find("Gas").particleEmitter.emit = false;
				currentBlast.transform.Find("Shards").particleEmitter.emit = false;
				currentBlast.transform.DetachChildren();
				
				Destroy(currentBlast);
			} else {
				// Halfway through travelTime the blast sits at the midpoint; it also spins 700
				// degrees per second about its z axis.
				currentBlast.transform.position = Vector3.Lerp( origin, destination, currentTime / travelTime );
				currentBlast.transform.Rotate(new Vector3(0, 0, 700 * Time.deltaTime));
			}
		}
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color = Color.yellow;
		Vector3 aimDirection = aimFrom.transform.position - transform.position;
		// Shows the barrel direction with the same length used by the aim check.
		Gizmos.DrawLine(aimFrom.position, aimFrom.position + aimDirection );
	}
}
