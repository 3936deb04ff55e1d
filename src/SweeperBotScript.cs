public class SweeperBotScript : WheelBotScript {
    public UnityEngine.Transform broom;
    public float sweepAmount = 40f;
    public float sweepSpeed = 20f;
    public SweeperBotScript() {
    }
    /// <summary>
    /// Broom swings ±sweepAmount degrees about local X and freezes while stunned.
    /// </summary>
    public override void LateUpdate() {
        base.LateUpdate();
        if (alive) {
            UnityEngine.Transform broomTransform = broom;
            float angle = sweepAmount * UnityEngine.Mathf.Sin(UnityEngine.Time.time * sweepSpeed);
            UnityEngine.Vector3 axis = new UnityEngine.Vector3(1f, 0f, 0f);
            broomTransform.localRotation = UnityEngine.Quaternion.AngleAxis(angle, axis);
        }
    }
}
