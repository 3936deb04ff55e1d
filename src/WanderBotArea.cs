/// <summary>
/// Wanders with a new random horizontal heading every randomChangeDelay seconds.
/// </summary>
public class WanderBotArea : BotArea {
    public float edgeSpeedFactor = 0.5f;
    public float edgeTurnFactor = 3f;
    public WanderBotArea() {
    }
    protected override float speed {
        get {
            // Outside the box it moves slower and turns faster to get back in.
            return base.speed * (!IsInArea(rb.position) ? edgeSpeedFactor : 1f);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (!IsInArea(rb.position) ? edgeTurnFactor : 1f);
        }
    }
    public override void Start() {
        // First heading is chosen immediately.
        base.InvokeRepeating("RandomVelocity", 0f, randomChangeDelay);
        base.Start();
    }
    protected virtual void RandomVelocity() {
        UnityEngine.Vector2 random = UnityEngine.Random.insideUnitCircle;
        UnityEngine.Vector3 direction = new UnityEngine.Vector3(random.x, 0f, random.y);
        desiredDirection = direction.normalized;
    }
    public override void UpdateVelocity() {
        rb.velocity = BotArea.Mix(UnityEngine.Vector3.up, MoveTo(RobotPos()), rb.velocity);
    }
    public override void UpdateRotation() {
        UnityEngine.Vector3 flatVelocity = rb.velocity;
        flatVelocity.y = 0f;
        rb.angularVelocity = RotateTo(UnityEngine.Quaternion.LookRotation(flatVelocity, UnityEngine.Vector3.up));
    }
}
