/*
 * Bot that rolls its two wheels to match body speed along its facing each frame, on top of
 * BotScript's hit handling; subclasses extend LateUpdate after the wheels.
 */
using UnityEngine;

public class WheelBotScript : BotScript {
    public Transform wheel1;
    public Transform wheel2;
    public float wheelRadius = 0.5f;
    private void RotateWheel(Transform wheel, Vector3 forward, float flip) {
        // A flip of -1 reverses the second wheel, which is mounted facing the other way.
        float angleFactor = flip * Time.deltaTime / wheelRadius;
        // 2 units/s over a 0.02 s frame with radius 0.5 turns a wheel 0.08 rad.
        float radians = Vector3.Dot(rigidbody.GetPointVelocity(wheel.position), forward) * angleFactor;
        wheel.localRotation = wheel.localRotation * Quaternion.AngleAxis(radians * Mathf.Rad2Deg, Vector3.forward);
    }
    public virtual void LateUpdate() {
        Vector3 forward = transform.forward;
        RotateWheel(wheel1, forward, 1f);
        RotateWheel(wheel2, forward, -1f);
    }
}
