/*
 * Drives a bot's rigidbody inside a box area defined by this transform, assigning velocity and
 * angular velocity directly each physics step. FixedUpdate eases currentDirection toward
 * desiredDirection, which subclasses set; UpdateVelocity and UpdateRotation, also overridable,
 * then turn that direction into motion. RobotPos works in the area's local space, where the box
 * spans 0 to width, height and depth, and ClampMovement flips desiredDirection back inward when
 * the predicted position leaves it. Nothing moves while time is stopped, and a bot that is not
 * alive stops turning.
 */
using UnityEngine;

public class BotArea : Script {
    public bool useGravity;
    public GameObject bot;
    [HideInInspector]
    public BotScript botScript;
    protected Rigidbody rb;
    protected Transform trans;
    protected Vector3 desiredDirection;
    protected Vector3 currentDirection;
    public float mass = 10f;
    public float _speed = 1f;
    public float _turnSpeed = 10f;
    public float randomChangeDelay = 1f;
    public float width = 5f;
    public float depth = 5f;
    public float height = 5f;
    // The bot's body takes this area's gravity and mass; trans is the area, whose space bounds it.
    public virtual void Start() {
        rb = bot.rigidbody;
        rb.useGravity = useGravity;
        rb.mass = mass;
        trans = transform;
        botScript = Script.GetComponentFrom<BotScript>(bot);
    }
    protected virtual float speed {
        get {
            return _speed;
        }
    }
    protected virtual float turnSpeed {
        get {
            return _turnSpeed;
        }
    }
    protected Vector3 MoveTo(Vector3 pos) {
        // Velocity that reaches pos in exactly one fixed step: 0.1 units with fixedDeltaTime 0.02
        // gives 5 units/s.
        return (pos - rb.position) / Time.fixedDeltaTime;
    }
    protected Vector3 RotateTo(Quaternion rot) {
        // Each axis of the rotation delta is wrapped from 0..360 to -180..180 so the short way
        // round is taken, e.g. 350 becomes -10, then converted to radians per step so one step
        // would reach rot.
        Vector3 euler = (rot * Quaternion.Inverse(rb.rotation)).eulerAngles;
        euler.x = euler.x > 180f ? euler.x - 360f : euler.x;
        euler.y = euler.y > 180f ? euler.y - 360f : euler.y;
        euler.z = euler.z > 180f ? euler.z - 360f : euler.z;
        return euler * (Mathf.Deg2Rad / Time.fixedDeltaTime);
    }
    protected static Vector3 Mix(Vector3 axis, Vector3 tangent, Vector3 normal) {
        // Returns tangent with its component along axis replaced by normal's; with axis up, the
        // computed horizontal move is kept and the current vertical velocity, such as falling,
        // survives. Axis must be unit length.
        return tangent + Vector3.Dot(axis, normal) * axis - Vector3.Dot(axis, tangent) * axis;
    }
    protected static Vector3 Reflect(Vector3 v, Vector3 axis) {
        // Mirrors v across the plane perpendicular to axis; axis must be unit length.
        return v - 2f * Vector3.Dot(v, axis) * axis;
    }
    protected bool IsInArea(Vector3 point) {
        Vector3 local = transform.InverseTransformPoint(point);
        // Strict comparisons: a point exactly on a face counts as outside.
        return local.x > 0f && local.y > 0f && local.z > 0f && local.x < width && local.y < height && local.z < depth;
    }
    protected virtual void ClampMovement(Vector3 pos) {
        // Only the sign is forced to point back into the box, magnitude kept; currentDirection
        // follows over later steps, so the bot can overshoot briefly.
        if (pos.x < 0f) {
            desiredDirection.x = Mathf.Abs(desiredDirection.x);
        } else if (pos.x > width) {
            desiredDirection.x = -Mathf.Abs(desiredDirection.x);
        }
        if (pos.y < 0f) {
            desiredDirection.y = Mathf.Abs(desiredDirection.y);
        } else if (pos.y > height) {
            desiredDirection.y = -Mathf.Abs(desiredDirection.y);
        }
        if (pos.z < 0f) {
            desiredDirection.z = Mathf.Abs(desiredDirection.z);
        } else if (pos.z > depth) {
            desiredDirection.z = -Mathf.Abs(desiredDirection.z);
        }
    }
    protected Vector3 RobotPos() {
        // Predicts next-step position in area space, which includes the area's scale, so width,
        // height, depth and speed are all in local units.
        Vector3 local = trans.InverseTransformPoint(rb.position);
        local += currentDirection * speed * Time.fixedDeltaTime;
        // Only desiredDirection is corrected; the returned position itself is not clamped.
        ClampMovement(local);
        return trans.TransformPoint(local);
    }
    public virtual void UpdateVelocity() {
        rb.velocity = MoveTo(RobotPos());
    }
    public virtual void UpdateRotation() {
        rb.angularVelocity = RotateTo(Quaternion.LookRotation(rb.velocity, Vector3.up));
    }
    public virtual void FixedUpdate() {
        if (bot == null) {
            return;
        }
        rb.WakeUp();
        // While time is stopped the bot is frozen entirely.
        if (SingletonScript<GameManager>.i.timeStopped) {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            return;
        }
        if (!botScript.alive) {
            // Linear velocity is left alone, so a knockback set by BotScript plays out under
            // physics while disabled.
            rb.angularVelocity = Vector3.zero;
            return;
        }
        currentDirection = Util.ConstantSlerp(currentDirection, desiredDirection, turnSpeed * Time.fixedDeltaTime);
        UpdateVelocity();
        UpdateRotation();
    }
    public void OnDrawGizmosSelected() {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.yellow;
        Vector3 size = new Vector3(width, height, depth);
        // Box drawn from the local origin corner, matching IsInArea's 0..size range.
        Gizmos.DrawWireCube(size / 2f, size);
    }
}
