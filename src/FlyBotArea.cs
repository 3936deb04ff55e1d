/*
 * Wandering flyer that dives at the player. When the player is inside the area and within the
 * bot's forward sightCone, it locks onto that direction, speeds up by dashAcceleration until
 * DiveDone fires after diveTime, and keeps heading the same way slowed by blindSpeed until
 * blindTime runs out. It cannot spot the player again until both have ended. Random wander
 * directions tilt downward during a dive and upward otherwise.
 */
using UnityEngine;

public class FlyBotArea : WanderBotArea {
    protected bool playerSighted;
    private Vector3 diveTarget;
    private float blindTimer;
    public float sightCone = 90f;
    public float dashAcceleration = 2f;
    public float diveTime = 1.3f;
    public float blindTime = 2.5f;
    public float blindSpeed = 0.7f;
    protected override void RandomVelocity() {
        // Vertical part is replaced after normalizing, so the result is renormalized below.
        desiredDirection = Random.insideUnitSphere.normalized;
        if (playerSighted) {
            desiredDirection.y = -0.2f;
        } else {
            desiredDirection.y = 0.2f;
        }
        desiredDirection = desiredDirection.normalized;
    }
    protected override float speed {
        get {
            // Base 1, dash 2, blind 0.7 gives 1.4 during the dive and 0.7 after it while blind;
            // base already includes the wander edge factor.
            return base.speed * (playerSighted ? dashAcceleration : 1f) * (blindTimer > 0f ? blindSpeed : 1f);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (playerSighted ? dashAcceleration : 1f) * (blindTimer > 0f ? blindSpeed : 1f);
        }
    }
    public override void UpdateVelocity() {
        // Unlike WanderBotArea, motion stays fully 3D and the bot pitches toward its velocity.
        rb.velocity = MoveTo(RobotPos());
    }
    public override void UpdateRotation() {
        rb.angularVelocity = RotateTo(Quaternion.LookRotation(rb.velocity, Vector3.up));
    }
    public override void FixedUpdate() {
        if (bot == null) {
            return;
        }
        if (!playerSighted && blindTimer <= 0f) {
            Vector3 playerPos = SingletonScript<Player>.i.transform.position;
            if (IsInArea(playerPos)) {
                Vector3 toPlayer = (playerPos - bot.transform.position).normalized;
                // With sightCone 90 the player must be within 45 degrees of forward, cos about
                // 0.707.
                if (Vector3.Dot(bot.transform.forward, toPlayer) > Mathf.Cos(sightCone / 2f * Mathf.Deg2Rad)) {
                    diveTarget = toPlayer;
                    desiredDirection = toPlayer;
                    playerSighted = true;
                    // The blind timer starts with the dive: with defaults, 1.3 s of dash then 1.2
                    // s slowed.
                    blindTimer = blindTime;
                    Invoke("DiveDone", diveTime);
                }
            }
        } else {
            // Overrides any random wander direction picked since the last step.
            desiredDirection = diveTarget;
        }
        // Keeps decreasing past zero; only its sign is tested.
        blindTimer -= Time.fixedDeltaTime;
        base.FixedUpdate();
    }
    public void DiveDone() {
        Debug.Log("Dive done");
        playerSighted = false;
    }
    public void OnDrawGizmos() {
        if (bot == null) {
            return;
        }
        if (blindTimer > 0f) {
            Gizmos.DrawIcon(bot.transform.position, "Stun.psd");
        }
        if (playerSighted) {
            Gizmos.DrawIcon(bot.transform.position, "flagIcon.psd");
        }
    }
}
