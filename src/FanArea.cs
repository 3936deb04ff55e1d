/*
 * Pushes a player standing in a box trigger with wind that is strongest at the box's bottom and
 * weakens with height, and clears it when the player leaves.
 */
using UnityEngine;

public class FanArea : Script {
	public Vector3 wind;
	public float minWind = .5f;
	private Bounds bounds;
	
	public void Start () {
		// Bounds are read once in world space, so later moving or resizing the box isn't
		// reflected.
		bounds = GetComponent<BoxCollider>().bounds;
	}
	
	PlayerController GetPlayerController (Collider collider) {
		return GetComponentFrom<PlayerController>(collider.gameObject);
	}
	
	public void OnTriggerStay (Collider collider) {
		PlayerController playerController = GetPlayerController(collider);
		if (playerController) {
			float height = playerController.transform.position.y - bounds.min.y;
			// At the bottom height/size is 0 and the factor is 1. At the top it is 1 and the
			// factor is minWind (0.5 by default). Mathf.Lerp clamps t, so positions outside the
			// box stay in that range.
			float scaling = Mathf.Lerp(minWind, 1.0f, (1.0f - height / bounds.size.y));
	        	playerController.wind = scaling * wind;
		}
	}
	
	public void OnTriggerExit (Collider collider) {
		PlayerController playerController = GetPlayerController(collider);
		if (playerController) {
			playerController.wind = Vector3.zero;
		}
	}
	
}
