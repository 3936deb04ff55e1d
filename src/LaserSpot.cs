/*
 * Turns the spot to match the main camera's rotation before rendering. It also pulses its uniform
 * scale between baseScale and baseScale + pulse.
 */
using UnityEngine;

public class LaserSpot : Script {
	public float baseScale = 2f, pulse = .2f, rate = 10f;

	public void OnRenderObject() {
		if (Camera.main) {
			transform.rotation = Camera.main.transform.rotation;
		}
	}

	public void Update() {
		// With the defaults, scale swings between 2 and 2.2 every 2π/10 ≈ 0.63 s.
		transform.localScale = (baseScale + pulse * (.5f + .5f * Mathf.Sin(rate * Time.time))) * Vector3.one;
	}
}
