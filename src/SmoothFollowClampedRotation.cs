/*
 * Third-person follow camera updated each physics step. It tracks a virtual position whose yaw and
 * height ease toward a spot distance behind and height above the target, optionally pulled in to
 * the first wall hit between target and camera. The real camera sits at that position, clamped
 * within cameraClampRadius of the world origin, and looks along the target's forward rather than
 * at it; virtualRotation only carries the look-at yaw into the next step's easing.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Camera-Control/Smooth Follow Clamped Rotation")]
public class SmoothFollowClampedRotation : Script {
    public Transform target;
    private Vector3 virtualPosition;
    private Quaternion virtualRotation;
    public LayerMask layerMask;
    public bool putCameraBehindWalls;
    public bool maintainHeightAgainstWalls;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 0.1f;
    public float rotationDamping = 0.1f;
    public bool clamp = true;
    public float cameraClampRadius = 20f;
    private void Start() {
        virtualPosition = transform.position;
        virtualRotation = transform.rotation;
    }
    private void FixedUpdate() {
        if (!target) {
            return;
        }
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        // Moves 10% of the remaining angle per step, e.g. from 0 toward 90 it reaches 9 degrees.
        float currentRotationAngle = Mathf.LerpAngle(virtualRotation.eulerAngles.y, wantedRotationAngle, rotationDamping);
        float currentHeight = Mathf.Lerp(virtualPosition.y, wantedHeight, heightDamping);
        Vector3 position = target.position - Quaternion.Euler(0f, currentRotationAngle, 0f) * Vector3.forward * distance;
        position.y = currentHeight;
        if (!putCameraBehindWalls) {
            Debug.DrawLine(position, target.position, Color.green);
            RaycastHit hit;
            if (Physics.Raycast(target.position, position - target.position, out hit, distance, layerMask)) {
                // The camera is pulled in to the wall point in front of the blocker.
                position = hit.point;
                if (maintainHeightAgainstWalls) {
                    position.y = currentHeight;
                }
            }
        }
        virtualPosition = position;
        virtualRotation = Quaternion.LookRotation(target.position - virtualPosition);
        // E.g. a position 30 units from the origin with radius 20 is pulled to 20 along the same
        // direction, height included.
        transform.position = clamp ? Clamp(virtualPosition, cameraClampRadius) : virtualPosition;
        transform.rotation = Quaternion.LookRotation(target.forward);
    }
    private Vector3 Clamp(Vector3 v, float clamp) {
        // Compared squared to avoid a square root.
        return v.sqrMagnitude > clamp * clamp ? v.normalized * clamp : v;
    }
}
