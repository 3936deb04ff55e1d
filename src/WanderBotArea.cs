/*
 * Bot area that picks a new random flat direction every randomChangeDelay seconds, moving
 * horizontally with vertical velocity left to physics. Outside the box it moves slower and turns
 * faster, by the edge factors, so it returns soon after ClampMovement flips its direction.
 */
using UnityEngine;

public class WanderBotArea : BotArea {
    public float edgeSpeedFactor = 0.5f;
    public float edgeTurnFactor = 3f;
    protected override float speed {
        get {
            return base.speed * (IsInArea(rb.position) ? 1f : edgeSpeedFactor);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (IsInArea(rb.position) ? 1f : edgeTurnFactor);
        }
    }
    public override void Start() {
        // Zero delay picks a first direction at once; randomChangeDelay is read only here.
        InvokeRepeating("RandomVelocity", 0f, randomChangeDelay);
        base.Start();
    }
    protected virtual void RandomVelocity() {
        Vector2 random = Random.insideUnitCircle;
        desiredDirection = new Vector3(random.x, 0f, random.y).normalized;
    }
    public override void UpdateVelocity() {
        rb.velocity = BotArea.Mix(Vector3.up, MoveTo(RobotPos()), rb.velocity);
    }
    public override void UpdateRotation() {
        Vector3 flatVelocity = rb.velocity;
        flatVelocity.y = 0f;
        rb.angularVelocity = RotateTo(Quaternion.LookRotation(flatVelocity, Vector3.up));
    }
}
