/*
 * On a tail sweep, destroys its object and then runs the inherited explosion.
 */
using UnityEngine;

public class BoxExplosion : OrbExplosion {
	
	public void TailSwept () {
		Destroy (gameObject);
		Explode();
	}
	
}
