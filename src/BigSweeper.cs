/*
 * Rolls two wheel transforms each frame to match the rigidbody's speed along its facing, turning
 * both wheels the same way about their local z axis.
 */
using UnityEngine;

public class BigSweeper : Script {
    public Transform wheel1;
    public Transform wheel2;
    public float wheelRadius = 0.5f;
    private void RotateWheel(Transform wheel, Vector3 forward) {
        float angleFactor = Time.deltaTime / wheelRadius;
        // Distance travelled over radius gives radians: 2 units/s over a 0.02 s frame with radius
        // 0.5 turns each wheel 0.08 rad.
        float radians = Vector3.Dot(rigidbody.GetPointVelocity(wheel.position), forward) * angleFactor;
        wheel.localRotation = wheel.localRotation * Quaternion.AngleAxis(radians * Mathf.Rad2Deg, Vector3.forward);
    }
    public virtual void LateUpdate() {
        Vector3 forward = transform.forward;
        RotateWheel(wheel1, forward);
        RotateWheel(wheel2, forward);
    }
}
