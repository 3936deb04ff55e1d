/*
 * Tank-style player movement read from raw input each physics step: Vertical drives speed and
 * forward or backward travel, Horizontal sets a yaw rate, and both decay by damping factors once
 * input stops. Velocity and angular velocity are assigned directly to the rigidbody.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Controls/Rotating Character Controller")]
public class RotatingPlayerController : Script {
    private CollisionFlags collisionFlags;
    private Rigidbody rb;
    private float currentSpeed;
    private float currentTurnSpeed;
    private Vector3 moveDirection;
    public float moveSpeed = 7f;
    public float speedSmoothing = 0.2f;
    public float moveDamping = 0.9f;
    public float turnDamping = 0.8f;
    public float rotateSpeed = 300f;
    private void Start() {
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate() {
        ApplyMovement();
        ApplyGravity();
    }
    public bool IsGrounded() {
        return (collisionFlags & CollisionFlags.Below) != 0;
    }
    public void ApplyMovement() {
        float vertical = Input.GetAxisRaw("Vertical");
        float horizontal = Input.GetAxisRaw("Horizontal");
        // Abs makes backward input also give positive speed; direction comes from moveDirection.
        Vector3 forwardInput = Mathf.Abs(vertical) * transform.forward;
        if (vertical != 0f) {
            // Steps the travel direction toward forward or backward by rotateSpeed degrees/s;
            // negative input reverses travel.
            moveDirection = Vector3.RotateTowards(moveDirection, vertical * transform.forward, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000f);
            moveDirection = moveDirection.normalized;
            // Eases 20% of the way each step, e.g. 0 to 7 goes 1.4, then 2.52; speed is not
            // lowered when input stops.
            currentSpeed = Mathf.Lerp(currentSpeed, Mathf.Min(forwardInput.magnitude, 1f) * moveSpeed, speedSmoothing);
        }
        if (vertical != 0f || horizontal != 0f) {
            currentTurnSpeed = horizontal * rotateSpeed;
        }
        rb.velocity = moveDirection * currentSpeed;
        rb.angularVelocity = new Vector3(0f, currentTurnSpeed, 0f);
        // Stopping comes from shrinking moveDirection: at 0.9, velocity falls to about 35% after
        // 10 idle steps; input renormalizes it.
        moveDirection *= moveDamping;
        // Turning decays by 0.8 per step once both axes are idle.
        currentTurnSpeed *= turnDamping;
    }
    public void ApplyGravity() {
    }
}
