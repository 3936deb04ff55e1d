/// <summary>
/// Flying bot that dives straight at the player once sighted, then cannot look again for blindTime
/// seconds.
/// </summary>
public class FlyBotArea : WanderBotArea {
    protected bool playerSighted;
    private UnityEngine.Vector3 diveTarget;
    private float blindTimer;
    public float sightCone = 90f;
    public float dashAcceleration = 2f;
    public float diveTime = 1.3f;
    public float blindTime = 2.5f;
    public float blindSpeed = 0.7f;
    public FlyBotArea() {
    }
    protected override void RandomVelocity() {
        desiredDirection = UnityEngine.Random.insideUnitSphere.normalized;
        if (playerSighted) {
            // Small vertical bias: drifts down while chasing, up otherwise.
            desiredDirection.y = -0.2f;
        } else {
            desiredDirection.y = 0.2f;
        }
        desiredDirection = desiredDirection.normalized;
    }
    protected override float speed {
        get {
            // Dash multiplier while sighted, slowed while the blind timer runs; both can apply
            // together.
            return base.speed * (!playerSighted ? 1f : dashAcceleration) * (!(blindTimer > 0f) ? 1f : blindSpeed);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (!playerSighted ? 1f : dashAcceleration) * (!(blindTimer > 0f) ? 1f : blindSpeed);
        }
    }
    public override void UpdateVelocity() {
        rb.velocity = MoveTo(RobotPos());
    }
    public override void UpdateRotation() {
        UnityEngine.Vector3 velocity = rb.velocity;
        rb.angularVelocity = RotateTo(UnityEngine.Quaternion.LookRotation(velocity, UnityEngine.Vector3.up));
    }
    public override void FixedUpdate() {
        if (bot == null) {
            return;
        }
        // Sighting is checked only when not diving and not blind.
        if (!playerSighted && blindTimer <= 0f) {
            UnityEngine.Vector3 playerPos = SingletonScript<Player>.i.transform.position;
            if (IsInArea(playerPos)) {
                UnityEngine.Vector3 toPlayer = (playerPos - bot.transform.position).normalized;
                // Half the cone angle in radians compared by cosine; 90 degrees gives cos 45,
                // about 0.707.
                if (UnityEngine.Vector3.Dot(bot.transform.forward, toPlayer) > UnityEngine.Mathf.Cos(sightCone / 2f * 0.017453292f)) {
                    // Direction is captured once; the dive does not track the player afterward.
                    diveTarget = toPlayer;
                    desiredDirection = toPlayer;
                    playerSighted = true;
                    blindTimer = blindTime;
                    base.Invoke("DiveDone", diveTime);
                }
            }
        } else {
            desiredDirection = diveTarget;
        }
        // Goes negative when idle, which still reads as not blind.
        blindTimer -= UnityEngine.Time.fixedDeltaTime;
        base.FixedUpdate();
    }
    public void DiveDone() {
        UnityEngine.Debug.Log("Dive done");
        playerSighted = false;
    }
    public void OnDrawGizmos() {
        if (bot == null) {
            return;
        }
        if (blindTimer > 0f) {
            UnityEngine.Gizmos.DrawIcon(bot.transform.position, "Stun.psd");
        }
        if (playerSighted) {
            UnityEngine.Gizmos.DrawIcon(bot.transform.position, "flagIcon.psd");
        }
    }
}
