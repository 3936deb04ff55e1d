/// <summary>
/// Tank-style controller: vertical input drives along facing, horizontal turns.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
[UnityEngine.AddComponentMenu("Controls/Rotating Character Controller")]
public class RotatingPlayerController : Script {
    private UnityEngine.CollisionFlags collisionFlags;
    private UnityEngine.Rigidbody rb;
    private float currentSpeed;
    private float currentTurnSpeed;
    private UnityEngine.Vector3 moveDirection;
    public float moveSpeed = 7f;
    public float speedSmoothing = 0.2f;
    public float moveDamping = 0.9f;
    public float turnDamping = 0.8f;
    public float rotateSpeed = 300f;
    public RotatingPlayerController() {
    }
    private void Start() {
        rb = base.GetComponent<UnityEngine.Rigidbody>();
    }
    private void FixedUpdate() {
        ApplyMovement();
        ApplyGravity();
    }
    public bool IsGrounded() {
        // collisionFlags is never assigned here, so this stays false.
        return (collisionFlags & UnityEngine.CollisionFlags.Below) != 0;
    }
    public void ApplyMovement() {
        float vertical = UnityEngine.Input.GetAxisRaw("Vertical");
        float horizontal = UnityEngine.Input.GetAxisRaw("Horizontal");
        UnityEngine.Vector3 forwardInput = UnityEngine.Mathf.Abs(vertical) * base.transform.forward;
        if (vertical != 0f) {
            // Steps the travel direction toward forward or backward by rotateSpeed degrees/s;
            // negative input reverses travel.
            moveDirection = UnityEngine.Vector3.RotateTowards(moveDirection, vertical * base.transform.forward, rotateSpeed * 0.017453292f * UnityEngine.Time.deltaTime, 1000f);
            moveDirection = moveDirection.normalized;
            // Eases speed by the speedSmoothing fraction each step.
            currentSpeed = UnityEngine.Mathf.Lerp(currentSpeed, UnityEngine.Mathf.Min(forwardInput.magnitude, 1f) * moveSpeed, speedSmoothing);
        }
        if (vertical != 0f || horizontal != 0f) {
            currentTurnSpeed = horizontal * rotateSpeed;
        }
        UnityEngine.Vector3 velocity = moveDirection * currentSpeed;
        rb.velocity = velocity;
        UnityEngine.Rigidbody body = rb;
        UnityEngine.Vector3 turn = new UnityEngine.Vector3(0f, currentTurnSpeed, 0f);
        body.angularVelocity = turn;
        // Without input, motion and turning decay geometrically; 0.9 per step leaves about 35%
        // after 10 steps.
        moveDirection *= moveDamping;
        currentTurnSpeed *= turnDamping;
    }
    public void ApplyGravity() {
    }
}
