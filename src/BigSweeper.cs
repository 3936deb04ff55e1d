/// <summary>
/// Spins two wheel transforms to match how far the rigidbody travelled along its own forward axis
/// each frame.
/// </summary>
public class BigSweeper : Script {
    public UnityEngine.Transform wheel1;
    public UnityEngine.Transform wheel2;
    public float wheelRadius = 0.5f;
    public BigSweeper() {
    }
    private void RotateWheel(UnityEngine.Transform wheel, UnityEngine.Vector3 forward) {
        // Arc length over radius gives radians; a body moving 2 units/s with radius 0.5 at 0.02 s
        // per frame turns 0.08 rad, about 4.6 degrees.
        float angleFactor = UnityEngine.Time.deltaTime / wheelRadius;
        // Point velocity at the wheel includes the body's spin, so a turning body rolls its two
        // wheels at different rates.
        float radians = UnityEngine.Vector3.Dot(base.rigidbody.GetPointVelocity(wheel.position), forward) * angleFactor;
        UnityEngine.Transform wheelTransform = wheel;
        UnityEngine.Quaternion currentRotation = wheel.localRotation;
        float degrees = radians * 57.29578f;
        // Wheels are assumed to roll about their local Z axis.
        UnityEngine.Vector3 axis = new UnityEngine.Vector3(0f, 0f, 1f);
        wheelTransform.localRotation = currentRotation * UnityEngine.Quaternion.AngleAxis(degrees, axis);
    }
    public virtual void LateUpdate() {
        UnityEngine.Vector3 forward = base.transform.forward;
        RotateWheel(wheel1, forward);
        RotateWheel(wheel2, forward);
    }
}
