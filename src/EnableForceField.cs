/*
 * Toggle on fades the field out over fadeDuration and then deactivates it through the base class.
 * Toggle off shows it again at once. Update derives alpha and audio volume from fadeTime, and a
 * white flash from the last collision time.
 */
using UnityEngine;

public class EnableForceField : EnableGameObject {

	public float fadeDuration = 2.0f;
	public float flashDuration = 0.5f;

	AudioSource al;




	private float fadeTime, flashTime;
	private Color baseColor;
	
	public override void OnToggleOn (int tag) {
		fadeTime = Time.time;
		Invoke("FinishTurnOff", fadeDuration);
	}
	
	void FinishTurnOff()
	{
		base.OnToggleOn(0);
	}

	public override void OnToggleOff (int tag) {
		// With fadeTime infinite, the alpha term clamps to 1, and CancelInvoke drops any pending
		// deactivation.
		fadeTime = float.PositiveInfinity;
		base.OnToggleOff (tag);
		CancelInvoke();
	}
	
	// Use this for initialization
	void Start () {
		baseColor = this.renderer.material.color;
		flashTime = float.NegativeInfinity;
		fadeTime = float.PositiveInfinity;

		var t = GetComponent <AudioSource>();
		if (t != null) al = t;

		// If the parent has an AudioSource, it replaces the object's own.
		t = (transform.parent.GetComponent <AudioSource>());
		if (t != null) al = t;
	}
	
	// Update is called once per frame
	void Update () {
	
		var t = Time.time;
		// Example: 0.25 s after a hit with flashDuration 0.5, the color is halfway to white. From
		// 0.5 s on, it is the base color.
		var c = Color.Lerp(baseColor, Color.white, Mathf.Clamp01(1- ((t-flashTime) / flashDuration)));
		c.a = Mathf.Clamp01(1- ((t-fadeTime) / fadeDuration));
		if (al != null) al.volume = c.a;
		this.renderer.material.color = c;
	}
	
	void OnCollisionEnter(Collision c) {
		flashTime = Time.time;
	}
}
