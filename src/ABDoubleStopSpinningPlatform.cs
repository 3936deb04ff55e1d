/*
 * Spins while it moves. Toggling on or off re-enables it and sets opposite directions for the two
 * cases.
 */
using UnityEngine;

public class ABDoubleStopSpinningPlatform : ABStopPlatform
{
    public Vector3 rotation = Vector3.zero;

    protected override void FixedUpdate()
    {
        // Rotation is scaled by the fixed timestep, so with 0.02 s steps a rotation of (0,50,0)
        // spins at 1 rad/s.
        rigidbody.angularVelocity = rotation * Time.fixedDeltaTime;
        base.FixedUpdate();
    }

    public override void OnToggleOn(int tag)
    {
        enabled = true;
		switchDirection = false;
    }

    public override void OnToggleOff(int tag)
    {
        enabled = true;
		switchDirection = true;
    }
}
