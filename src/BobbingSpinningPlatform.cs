using UnityEngine;

public class BobbingSpinningPlatform : MovingPlatform
{
    public Vector3 bobVector;
    public Vector3 rotation = Vector3.zero;
	public float bobFrequency = 0.5f;
    private Vector3 initialPosition;

	protected void Start ()
	{
		initialPosition = transform.position;
	}

	protected override void FixedUpdate()
	{
		// 1st part gets the sinusoidal component
		// then we multiply the amplitude and add the equalibrium point
		// (also accounts for the offset since we center on orgin)
		rigidbody.angularVelocity = rotation * Time.fixedDeltaTime;

		// The half bobVector offset shifts the sine's centre, so the motion spans -0.5 to 1.5 of
		// bobVector from the start position.
		MoveTo (initialPosition +
			(Mathf.Sin (Time.time/bobFrequency) * bobVector) + 
			bobVector * 0.5f);
		// Keeps the body awake so velocity-driven moves are never skipped by sleeping.
		rb.WakeUp ();
	}

}
