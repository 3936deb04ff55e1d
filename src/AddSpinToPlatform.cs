/*
 * Sets the rigidbody's angular velocity on each physics step to rotation scaled by the fixed
 * timestep.
 */
using UnityEngine;

public class AddSpinToPlatform : Script
{
    public Vector3 rotation = Vector3.zero;

    // Just add angular velocity
    protected void FixedUpdate ()
    {
        rigidbody.angularVelocity = rotation * Time.fixedDeltaTime;
    }
}
