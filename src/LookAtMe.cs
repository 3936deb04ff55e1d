/*
 * Toggle on turns the camera toward this object for lookDuration and pauses the game clock. Update
 * counts elapsed time and unpauses the clock once it passes lookDuration.
 */
using UnityEngine;

public class LookAtMe : ToggleableScript {

	public float lookDuration = 1;
	float timer = 0;
	bool isTimerOn = false;

	public override void OnToggleOn (int tag) {
		SingletonScript<CameraController>.i.LookAt(transform, lookDuration);
		isTimerOn = true;
		SingletonScript<GameManager>.i.clockPaused = true;

	}
	public override void OnToggleOff (int tag) {

	}

	void Update () {

		if(isTimerOn){
			if(timer <= lookDuration) timer+= Time.deltaTime; 
			else  {
				isTimerOn = false;
				SingletonScript<GameManager>.i.clockPaused = false;
				timer = 0;
			}
		}

	}
}
