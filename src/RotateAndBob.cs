/// <summary>
/// Spins and bobs an object on real time, so it keeps moving when game time is scaled or paused.
/// </summary>
public class RotateAndBob : ToggleableScript {
    public bool localPosition;
    private UnityEngine.Vector3 initialPosition;
    private float lastTime;
    public UnityEngine.Vector3 rotation = UnityEngine.Vector3.up;
    public UnityEngine.Vector3 bobVector = UnityEngine.Vector3.up;
    public float bobFrequency = 0.5f;
    public RotateAndBob() {
    }
    public override void OnToggleOn(int tag) {
        base.enabled = true;
    }
    public override void OnToggleOff(int tag) {
        base.enabled = false;
    }
    private void Start() {
        initialPosition = !localPosition ? base.transform.position : base.transform.localPosition;
    }
    private void OnEnable() {
        // Each enable, the first as well, starts the spin from now.
        lastTime = UnityEngine.Time.realtimeSinceStartup;
    }
    private void Update() {
        // Non-kinematic bodies are left to physics.
        if (base.rigidbody != null && !base.rigidbody.isKinematic) {
            return;
        }
        float time = UnityEngine.Time.realtimeSinceStartup;
        if (rotation != UnityEngine.Vector3.zero) {
            // Rotation is degrees per second scaled by real elapsed time.
            base.transform.Rotate(rotation * (time - lastTime));
        }
        // Sin takes radians, so one cycle lasts 2π × bobFrequency seconds; offset by half
        // bobVector.
        UnityEngine.Vector3 position = initialPosition + UnityEngine.Mathf.Sin(time / bobFrequency) * bobVector + bobVector * 0.5f;
        if (localPosition) {
            base.transform.localPosition = position;
        } else {
            base.transform.position = position;
        }
        lastTime = time;
    }
}
