/*
 * Patrol bot that cycles through waypoints on the ground plane and dashes at the player when it
 * sees them. Each physics step clears playerSighted, then sets it if the player is inside the area
 * and either the bot is angry or the player is within sightCone of its facing. A sighting aims
 * desiredDirection straight at the player; otherwise PlayerNotFound steers toward the current
 * waypoint. Update shows the spinning light and sets the audio volume from the same state.
 */
using UnityEngine;

public class SecurityBotArea : BotArea {
    /// <summary>
    /// Must be non-empty whenever PlayerNotFound runs; the index wraps by modulo.
    /// </summary>
    public Transform[] waypoints;
    public GameObject lightSpinner;
    public Color lightAngryColor;
    public Color lightReallyAngryColor;
    protected int waypoint;
    protected bool playerSighted;
    private AudioSource audioSource;
    public float sightCone = 90f;
    public float dashAcceleration = 2f;
    protected override float speed {
        get {
            return base.speed * (playerSighted ? dashAcceleration : 1f);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (playerSighted ? dashAcceleration : 1f);
        }
    }
    public override void Start() {
        audioSource = GetComponent<AudioSource>();
        base.Start();
    }
    public override void UpdateVelocity() {
        // Horizontal motion comes from the predicted position; vertical velocity is kept, so
        // gravity still acts.
        rb.velocity = BotArea.Mix(Vector3.up, MoveTo(RobotPos()), rb.velocity);
    }
    public override void UpdateRotation() {
        Vector3 flatVelocity = rb.velocity;
        // Flattened so the bot only turns about the vertical axis.
        flatVelocity.y = 0f;
        rb.angularVelocity = RotateTo(Quaternion.LookRotation(flatVelocity, Vector3.up));
    }
    public override void FixedUpdate() {
        playerSighted = false;
        if (bot == null) {
            return;
        }
        Vector3 playerPos = SingletonScript<Player>.i.transform.position;
        if (IsInArea(playerPos)) {
            Vector3 toPlayer = (playerPos - bot.transform.position).normalized;
            // An angry bot skips the cone test and sees the player anywhere in the area; at 90
            // degrees the cone is cos 45, about 0.707.
            if (isAngry() || Vector3.Dot(bot.transform.forward, toPlayer) > Mathf.Cos(sightCone / 2f * Mathf.Deg2Rad)) {
                desiredDirection = toPlayer;
                playerSighted = true;
            }
        }
        if (!playerSighted) {
            PlayerNotFound();
        } else {
            base.FixedUpdate();
        }
    }
    public virtual void PlayerNotFound() {
        // Advances once within 1 unit; with three waypoints the order is 0, 1, 2, 0.
        if ((waypoints[waypoint].position - rb.position).sqrMagnitude < 1f) {
            waypoint = (waypoint + 1) % waypoints.Length;
        }
        desiredDirection = waypoints[waypoint].position - rb.position;
        Debug.DrawLine(rb.position, waypoints[waypoint].position, Color.red);
        // Flattened so height differences do not slow horizontal travel.
        desiredDirection.y = 0f;
        desiredDirection.Normalize();
        base.FixedUpdate();
    }
    private void Update() {
        if (bot && lightSpinner) {
            lightSpinner.active = playerSighted || isAngry();
            if (isAngry()) {
                lightSpinner.renderer.material.SetColor("_TintColor", lightReallyAngryColor);
            } else {
                lightSpinner.renderer.material.SetColor("_TintColor", lightAngryColor);
            }
        }
        if (audioSource != null) {
            // Sound plays only while the light shows; silent without a bot or light.
            audioSource.volume = bot && lightSpinner && lightSpinner.active ? 1f : 0f;
        }
    }
    public virtual bool isAngry() {
        // hasBeenDamaged is set after a first non-fatal hit and nothing here clears it, so the bot
        // stays angry.
        return botScript.hasBeenDamaged;
    }
    public void OnDrawGizmos() {
        if (bot == null) {
            return;
        }
        Gizmos.matrix = bot.transform.localToWorldMatrix;
        Gizmos.color = Color.yellow;
        // Two unit rays at plus and minus half the cone, in the bot's space.
        float halfAngle = sightCone / 2f * Mathf.Deg2Rad;
        float sin = Mathf.Sin(halfAngle);
        float cos = Mathf.Cos(halfAngle);
        Vector3 rightEdge = new Vector3(sin, 0f, cos);
        Gizmos.DrawRay(Vector3.zero, rightEdge);
        Vector3 leftEdge = new Vector3(-sin, 0f, cos);
        Gizmos.DrawRay(Vector3.zero, leftEdge);
        if (playerSighted) {
            Gizmos.DrawIcon(bot.transform.position, "flagIcon.psd");
        }
    }
}
