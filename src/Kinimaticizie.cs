using UnityEngine;

/// <summary>
/// Toggle on hands the rigidbody to physics and wakes it. Toggle off does nothing.
/// </summary>
public class Kinimaticizie : ToggleableScript {

	public Rigidbody rb;


	public override void OnToggleOn (int tag) {
		rb.isKinematic = false;
		rb.WakeUp ();
	}

	public override void OnToggleOff (int tag) {
	}

}
