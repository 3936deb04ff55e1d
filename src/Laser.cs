/*
 * Adds a rigidbody at start with infinite mass that can only spin about its local Y axis, and
 * wakes it every physics step.
 */
using UnityEngine;

public class Laser : Script {
	
	void InitBody(){
		float mass = 10;
		float x = transform.localScale.x,
		y = transform.localScale.z;
		
		// Thin-plate inertia about Y; for example, scale x 2 and z 1 gives 10/12 × 5 ≈ 4.17.
		float inertia = mass / 12.0f * ((x * x) + (y * y));
		
		gameObject.AddComponent(typeof(Rigidbody));					//Code mandated by engine to create rigidbody
		// Infinite X and Z inertia stops any tipping.
		rigidbody.inertiaTensor = new Vector3(Mathf.Infinity, inertia, Mathf.Infinity);
			  
		rigidbody.mass = Mathf.Infinity;
		rigidbody.useGravity = false;
		rigidbody.angularDrag = 10;
	}											

	public void Start (){
		InitBody();
	}

	public void FixedUpdate (){
		rigidbody.WakeUp();
	}
}
