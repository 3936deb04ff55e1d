/*
 * Wheeled bot whose broom swings sweepAmount degrees either side about its local x axis while
 * alive; disabled, it holds its last angle.
 */
using UnityEngine;

public class SweeperBotScript : WheelBotScript {
    public Transform broom;
    public float sweepAmount = 40f;
    public float sweepSpeed = 20f;
    public override void LateUpdate() {
        base.LateUpdate();
        if (alive) {
            // At sweepSpeed 20 a full swing takes about 0.31 s, 2π/20.
            float angle = sweepAmount * Mathf.Sin(Time.time * sweepSpeed);
            broom.localRotation = Quaternion.AngleAxis(angle, Vector3.right);
        }
    }
}
