/// <summary>
/// Ground bot that patrols waypoints in order and charges the player when seen inside its area.
/// </summary>
public class SecurityBotArea : BotArea {
    public UnityEngine.Transform[] waypoints;
    public UnityEngine.GameObject lightSpinner;
    public UnityEngine.Color lightAngryColor;
    public UnityEngine.Color lightReallyAngryColor;
    protected int waypoint;
    protected bool playerSighted;
    private UnityEngine.AudioSource audioSource;
    public float sightCone = 90f;
    public float dashAcceleration = 2f;
    public SecurityBotArea() {
    }
    protected override float speed {
        get {
            return base.speed * (!playerSighted ? 1f : dashAcceleration);
        }
    }
    protected override float turnSpeed {
        get {
            return base.turnSpeed * (!playerSighted ? 1f : dashAcceleration);
        }
    }
    public override void Start() {
        audioSource = base.GetComponent<UnityEngine.AudioSource>();
        base.Start();
    }
    public override void UpdateVelocity() {
        // Keeps rigidbody vertical velocity so gravity is not overridden.
        rb.velocity = BotArea.Mix(UnityEngine.Vector3.up, MoveTo(RobotPos()), rb.velocity);
    }
    public override void UpdateRotation() {
        UnityEngine.Vector3 flatVelocity = rb.velocity;
        // Flattened so the bot yaws only; LookRotation of a zero vector logs a warning and returns
        // identity.
        flatVelocity.y = 0f;
        rb.angularVelocity = RotateTo(UnityEngine.Quaternion.LookRotation(flatVelocity, UnityEngine.Vector3.up));
    }
    public override void FixedUpdate() {
        // Reset every step; sighting must be re-earned each physics step.
        playerSighted = false;
        if (bot == null) {
            return;
        }
        UnityEngine.Vector3 playerPos = SingletonScript<Player>.i.transform.position;
        if (IsInArea(playerPos)) {
            UnityEngine.Vector3 toPlayer = (playerPos - bot.transform.position).normalized;
            // An angry bot sees the player anywhere in the area, ignoring the cone.
            if (isAngry() || UnityEngine.Vector3.Dot(bot.transform.forward, toPlayer) > UnityEngine.Mathf.Cos(sightCone / 2f * 0.017453292f)) {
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
        // Advances within 1 unit of the waypoint, wrapping to the first; waypoints must be
        // non-empty.
        if ((waypoints[waypoint].position - rb.position).sqrMagnitude < 1f) {
            waypoint = (waypoint + 1) % waypoints.Length;
        }
        desiredDirection = waypoints[waypoint].position - rb.position;
        UnityEngine.Debug.DrawLine(rb.position, waypoints[waypoint].position, UnityEngine.Color.red);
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
            // Siren audio plays only while the light is shown.
            audioSource.volume = !bot || !lightSpinner || !lightSpinner.active ? 0f : 1f;
        }
    }
    public virtual bool isAngry() {
        return botScript.hasBeenDamaged;
    }
    public void OnDrawGizmos() {
        if (bot == null) {
            return;
        }
        UnityEngine.Gizmos.matrix = bot.transform.localToWorldMatrix;
        UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
        float halfAngle = sightCone / 2f * 0.017453292f;
        float sin = UnityEngine.Mathf.Sin(halfAngle);
        float cos = UnityEngine.Mathf.Cos(halfAngle);
        UnityEngine.Vector3 rightOrigin = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 rightEdge = new UnityEngine.Vector3(sin, 0f, cos);
        UnityEngine.Gizmos.DrawRay(rightOrigin, rightEdge);
        UnityEngine.Vector3 leftOrigin = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 leftEdge = new UnityEngine.Vector3(-sin, 0f, cos);
        UnityEngine.Gizmos.DrawRay(leftOrigin, leftEdge);
        if (playerSighted) {
            UnityEngine.Gizmos.DrawIcon(bot.transform.position, "flagIcon.psd");
        }
    }
}
