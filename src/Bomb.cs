/*
 * Blows up after fuseTimer seconds or on its first trigger contact, spawning sparks and knocking
 * the player back if within blastRadius, unless the game is set invincible.
 */
using UnityEngine;

public class Bomb : Script {
    public GameObject bombSparksPrefab;
    public float blastRadius = 10f;
    public float fuseTimer = 10f;
    protected void Detonate() {
        // Destroy takes effect at the end of the frame, so transform is still read below.
        Destroy(gameObject);
        Script.Instantiate<GameObject>(bombSparksPrefab, transform.position, Quaternion.identity);
        PlayerController player = SingletonScript<PlayerController>.i;
        if (!SingletonScript<GameManager>.i.invincible) {
            if ((player.transform.position - transform.position).magnitude < blastRadius) {
                player.Knockback(transform.position);
            }
        }
    }
    protected void Start() {
        Invoke("Detonate", fuseTimer);
    }
    protected void OnTriggerEnter(Collider c) {
        Detonate();
    }
}
