/*
 * Spins the platform about world up once per duration seconds while bobbing it along bobVector
 * with the same period, so the spin and the bob stay in step.
 */
using UnityEngine;

public class BobbingSpinningPlatformSync : MovingPlatform
{
    public Vector3 bobVector;
    private Vector3 initialPosition;

    protected void Start ()
    {
        initialPosition = transform.position;
    }
    
    protected override void FixedUpdate()
    {        
        rigidbody.angularVelocity = (2 * Mathf.PI / duration) * Vector3.up;

        MoveTo (initialPosition + Mathf.Sin (2 * Mathf.PI * (Time.time / duration)) * bobVector);
    }

}
