/// <summary>
/// Explodes after fuseTimer seconds or on first trigger contact, knocking back the player if within
/// blastRadius.
/// </summary>
public class Bomb : Script {
    public UnityEngine.GameObject bombSparksPrefab;
    public float blastRadius = 10f;
    public float fuseTimer = 10f;
    public Bomb() {
    }
    protected void Detonate() {
        // Destroy is deferred to the end of the frame, so the transform below is still readable.
        UnityEngine.Object.Destroy(base.gameObject);
        UnityEngine.Transform bombTransform = base.transform;
        Script.Instantiate<UnityEngine.GameObject>(bombSparksPrefab, bombTransform.position, UnityEngine.Quaternion.identity);
        PlayerController player = SingletonScript<PlayerController>.i;
        if (!SingletonScript<GameManager>.i.invincible) {
            // Compared against the bomb centre, not the nearest collider surface.
            if ((player.transform.position - base.transform.position).magnitude < blastRadius) {
                player.Knockback(base.transform.position);
            }
        }
    }
    protected void Start() {
        base.Invoke("Detonate", fuseTimer);
    }
    protected void OnTriggerEnter(UnityEngine.Collider c) {
        Detonate();
    }
}
