/*
 * Slides a button between its rest point and end in parent-local space, with Hermite easing and a
 * tint from upColor to downColor. Toggle on presses it and toggle off releases it, each with a
 * sound. Reaching either end disables the component until the next toggle.
 */
using UnityEngine;

public class Button : ToggleableScript {
	
	public Transform end;
	public bool inverted = false;
	public float duration = 0.1f;
	
	protected bool switchDirection = true;
	
	protected Vector3 APos;
	protected Vector3 BPos;
	protected float alpha = 0;
	
	public Color upColor;
	public Color downColor;
	
	public void Start () {
		// Stores positions in parent space so the button follows a moving parent.
		APos = transform.parent.InverseTransformPoint(transform.position);
		BPos = transform.parent.InverseTransformPoint(end.position);
		if (inverted) { 
			alpha = 1;
			switchDirection = false;
		}
	}

	
	public override void OnToggleOn (int tag) {
		AudioSource.PlayClipAtPoint(SingletonScript<GameManager>.i.buttonDownSound,transform.position);
		enabled = true;
		switchDirection = false;
		
	}
	
	
	public override void OnToggleOff (int tag) {
		AudioSource.PlayClipAtPoint(SingletonScript<GameManager>.i.buttonUpSound,transform.position);
		enabled = true;
		switchDirection = true;
	}
	
	protected void ReachedA () {
		switchDirection = false;
		alpha = 0;
		enabled = false;
	}
	protected void ReachedB () {
		switchDirection = true;
		alpha = 1;
		enabled = false;
	}


	// Update is called once per frame
	public void Update () {
		// Example: with duration 0.1 and a 0.03 s frame, alpha moves by 0.3. Starting from 0.9
		// this gives 1.2, so diff is 0.2, and ReachedB sets alpha to 1 and stops updates.
		float temp = alpha + (Time.deltaTime/duration)*(!switchDirection?1:-1);
		alpha = Mathf.Clamp01(temp);
		float diff = temp - alpha;
		alpha -= diff;
		if (diff > 0) ReachedB();
		if (diff < 0) ReachedA();
		
		this.transform.localPosition = Vector3x.Hermite(APos, BPos, !inverted ? alpha : 1-alpha);
		
		renderer.material.color = Color.Lerp (upColor, downColor, !inverted ? alpha : 1-alpha);
	}
}
