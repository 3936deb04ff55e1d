/*
 * Plays the door's animations forward on toggle on and backward on toggle off, with a sound each
 * time. In supermarketMode the player entering or leaving the trigger does the toggling.
 */
using UnityEngine;

public class AnimateDoor : ToggleableScript {

	public bool supermarketMode;
	public AudioCrumb soundEffect;
	
	Animation a;
	public void Start() {
		a = GetComponent<Animation>();
		// ClampForever holds the end frame, so the door stays put when an animation finishes.
		a.wrapMode = WrapMode.ClampForever;
	}
	
	public override void OnToggleOn (int tag) {
		SetSpeed (1);
		foreach (AnimationState s in a) {
			// Raises any negative time left by reverse play to 0, so opening starts at once.
			s.normalizedTime = Mathf.Max (0, s.normalizedTime);
		}
		a.Play ();
		soundEffect.Play ();
	}
	public override void OnToggleOff (int tag) {
		SetSpeed (-1);
		foreach (AnimationState s in a) {
			s.normalizedTime = Mathf.Min (1, s.normalizedTime);
		}
		a.Play ();
		soundEffect.Play ();
	}
	
	public void SetSpeed (float f) {
		foreach (AnimationState s in a) {
			s.speed = f;
		}
	}

	public void OnTriggerEnter (Collider c) {
		if (supermarketMode && SingletonScript<PlayerController>.i.gameObject == c.gameObject) {
			OnToggleOn(0);
		}
	}
	public void OnTriggerExit (Collider c) {
		if (supermarketMode && SingletonScript<PlayerController>.i.gameObject == c.gameObject) {
			OnToggleOff(0);
		}
	}
}
