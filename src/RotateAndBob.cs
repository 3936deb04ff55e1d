/*
 * Spins and bobs an object while enabled, with toggles switching it on and off. Rotation advances
 * by real elapsed time, unaffected by timeScale, and position oscillates around the start position
 * along bobVector. A non-kinematic rigidbody suspends both, leaving the object to physics.
 */
using UnityEngine;

public class RotateAndBob : ToggleableScript {
    public bool localPosition;
    private Vector3 initialPosition;
    private float lastTime;
    public Vector3 rotation = Vector3.up;
    public Vector3 bobVector = Vector3.up;
    public float bobFrequency = 0.5f;
    public override void OnToggleOn(int tag) {
        enabled = true;
    }
    public override void OnToggleOff(int tag) {
        enabled = false;
    }
    private void Start() {
        // Start runs once, so re-enabling keeps the original centre.
        initialPosition = localPosition ? transform.localPosition : transform.position;
    }
    private void OnEnable() {
        // Each enable, the first as well, starts the spin from now.
        lastTime = Time.realtimeSinceStartup;
    }
    private void Update() {
        if (rigidbody != null && !rigidbody.isKinematic) {
            return;
        }
        float time = Time.realtimeSinceStartup;
        if (rotation != Vector3.zero) {
            // rotation is degrees per second about local axes.
            transform.Rotate(rotation * (time - lastTime));
        }
        // Sine of time over bobFrequency repeats every 2π·bobFrequency seconds, about 3.14 s at
        // 0.5; the offset swings from -0.5 to 1.5 times bobVector.
        Vector3 position = initialPosition + Mathf.Sin(time / bobFrequency) * bobVector + bobVector * 0.5f;
        if (localPosition) {
            transform.localPosition = position;
        } else {
            transform.position = position;
        }
        lastTime = time;
    }
}
