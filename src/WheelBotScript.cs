/// <summary>
/// Wheeled bot: rolls wheels from body motion, same formula as BigSweeper with a sign per wheel.
/// </summary>
public class WheelBotScript : BotScript {
    public UnityEngine.Transform wheel1;
    public UnityEngine.Transform wheel2;
    public float wheelRadius = 0.5f;
    public WheelBotScript() {
    }
    private void RotateWheel(UnityEngine.Transform wheel, UnityEngine.Vector3 forward, float flip) {
        // A flip of -1 reverses the second wheel, which is mounted facing the other way.
        float angleFactor = flip * UnityEngine.Time.deltaTime / wheelRadius;
        float radians = UnityEngine.Vector3.Dot(base.rigidbody.GetPointVelocity(wheel.position), forward) * angleFactor;
        UnityEngine.Transform wheelTransform = wheel;
        UnityEngine.Quaternion currentRotation = wheel.localRotation;
        float degrees = radians * 57.29578f;
        UnityEngine.Vector3 axis = new UnityEngine.Vector3(0f, 0f, 1f);
        wheelTransform.localRotation = currentRotation * UnityEngine.Quaternion.AngleAxis(degrees, axis);
    }
    public virtual void LateUpdate() {
        UnityEngine.Vector3 forward = base.transform.forward;
        RotateWheel(wheel1, forward, 1f);
        RotateWheel(wheel2, forward, -1f);
    }
}
