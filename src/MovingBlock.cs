using UnityEngine;

/// <summary>
/// Blocks moved by physics: toggling on enables the script, toggling off stops it, and movement
/// sets velocities that reach a target within one physics step.
/// </summary>
public class MovingBlock : ToggleableScript
{
    protected Rigidbody rb;

    public override void OnToggleOn(int tag)
    {
        enabled = true;
    }

    public override void OnToggleOff(int tag)
    {
        Stop();
    }

    protected virtual void Stop()
    {
        enabled = false;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    protected virtual void Awake()
    {
        // An existing Rigidbody is reused as it is; only a newly added one gets infinite mass and
        // inertia and no gravity.
        if ((rb = GetComponent<Rigidbody>()) != null)
            return;

        gameObject.AddComponent(typeof(Rigidbody));
        rb = rigidbody;
        rb.inertiaTensor = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);
        rb.mass = Mathf.Infinity;
        rb.useGravity = false;
        rb.centerOfMass = Vector3.zero;
    }

    protected void MoveTo(Vector3 pos)
    {
        // Example: going from y 0 to y 0.1 with a 0.02 s step gives 5 units per second.
        rb.velocity = (pos - rb.position) / Time.fixedDeltaTime;
    }

    protected void RotateTo(Quaternion rot)
    {
        Vector3 rotation = (rot * Quaternion.Inverse(rb.rotation)).eulerAngles;
        // Euler angles come back as 0 to 360, and mapping values above 180 to negative turns the
        // short way: 350 becomes -10 degrees, about -8.7 rad/s at a 0.02 s step.
        rotation.x = rotation.x > 180 ? rotation.x - 360 : rotation.x;
        rotation.y = rotation.y > 180 ? rotation.y - 360 : rotation.y;
        rotation.z = rotation.z > 180 ? rotation.z - 360 : rotation.z;
        rb.angularVelocity = rotation * (Mathf.Deg2Rad / Time.fixedDeltaTime);
    }
}
