/*
 * Snaps any rigidbody entering the trigger to the child named Direction and launches it along that
 * child's forward axis at speed accel. The player also gets a sound and a jump-launch call.
 */
using UnityEngine;

public class JumpLauncher : Script {
	
	public AudioCrumb launchSound;
	public float accel = 100f;

	public void OnTriggerEnter (Collider c) {
		if (Player.IsPlayer(c.gameObject)){
			launchSound.Play();
			SingletonScript<PlayerController>.i.JumpLaunch();
		}

		Rigidbody rigidbody = c.gameObject.rigidbody;
		if (rigidbody != null)
		{
			Transform direction = transform.Find("Direction");
			// Velocity is set rather than added, so any incoming motion is discarded.
			rigidbody.velocity = (direction.rotation * Vector3.forward) * accel;
			rigidbody.position = direction.position;
		}
	}
	
	public void Update () {
		Quaternion dir = transform.Find("Direction").rotation;
		Debug.DrawLine(dir*Vector3.forward * accel + transform.position, transform.position, Color.yellow);
		
	}
}
