using UnityEngine;

public class TailSwipeEffectScript : Script {
	private float rotationRate = 10;

	// Use this for initialization
	void Start () {
		// One full turn per whip. Example: length 0.5 at speed 1 gives 720 degrees per second.
		rotationRate = 360/(PlayerController.i.tailWhip.length/PlayerController.i.tailWhip.speed);
	}

	// Update is called once per frame
	void Update () {
		//spin the effect
		transform.Rotate(new Vector3(0,0,rotationRate*Time.deltaTime));
	}
}
