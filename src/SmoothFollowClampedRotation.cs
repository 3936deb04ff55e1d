/// <summary>
/// Follows target from behind, damping yaw and height, optionally pulled in front of walls and
/// clamped to a sphere about the world origin.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Camera))]
[UnityEngine.AddComponentMenu("Camera-Control/Smooth Follow Clamped Rotation")]
public class SmoothFollowClampedRotation : Script {
    public UnityEngine.Transform target;
    private UnityEngine.Vector3 virtualPosition;
    private UnityEngine.Quaternion virtualRotation;
    public UnityEngine.LayerMask layerMask;
    public bool putCameraBehindWalls;
    public bool maintainHeightAgainstWalls;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 0.1f;
    public float rotationDamping = 0.1f;
    public bool clamp = true;
    public float cameraClampRadius = 20f;
    public SmoothFollowClampedRotation() {
    }
    private void Start() {
        virtualPosition = base.transform.position;
        virtualRotation = base.transform.rotation;
    }
    private void FixedUpdate() {
        if (!target) {
            return;
        }
        float wantedRotationAngle, wantedHeight, currentRotationAngle, currentHeight;
        UnityEngine.Vector3 position;
        UnityEngine.RaycastHit hit;
        bool blocked;
        UnityEngine.Vector3 targetEuler = target.eulerAngles;
        wantedRotationAngle = targetEuler.y;
        UnityEngine.Vector3 targetPosition = target.position;
        wantedHeight = targetPosition.y + height;
        // Damping is a per-step fraction, so higher values respond faster.
        currentRotationAngle = UnityEngine.Mathf.LerpAngle(virtualRotation.eulerAngles.y, wantedRotationAngle, rotationDamping);
        currentHeight = UnityEngine.Mathf.Lerp(virtualPosition.y, wantedHeight, heightDamping);
        position = target.position - UnityEngine.Quaternion.Euler(0f, currentRotationAngle, 0f) * UnityEngine.Vector3.forward * distance;
        position.y = currentHeight;
        if (!putCameraBehindWalls) {
            UnityEngine.Debug.DrawLine(position, target.position, UnityEngine.Color.green);
            // Casts from the target to the camera; a hit moves the camera to the blocking point.
            blocked = UnityEngine.Physics.Raycast(target.position, position - target.position, out hit, distance, layerMask);
            if (blocked) {
                position = hit.point;
                if (maintainHeightAgainstWalls) {
                    // Keeps the damped height instead of the hit point's.
                    position.y = currentHeight;
                }
            }
        }
        virtualPosition = position;
        // Damping continues from the unclamped position so clamping does not feed back.
        virtualRotation = UnityEngine.Quaternion.LookRotation(target.position - virtualPosition);
        base.transform.position = !clamp ? virtualPosition : Clamp(virtualPosition, cameraClampRadius);
        // Camera faces target's forward, not the target itself.
        base.transform.rotation = UnityEngine.Quaternion.LookRotation(target.forward);
    }
    private UnityEngine.Vector3 Clamp(UnityEngine.Vector3 v, float clamp) {
        // Beyond clamp, pulled onto the sphere of that radius.
        return !(v.sqrMagnitude > clamp * clamp) ? v : v.normalized * clamp;
    }
}
