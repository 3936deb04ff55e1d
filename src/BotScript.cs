/*
 * Health and hit handling shared by bots. Tail sweeps and puck hits call DisableRobot, which
 * knocks the bot away from the player, marks it not alive, removes one hp and either re-enables it
 * after disableTime or explodes and destroys it when hp runs out. On collision, a live bot knocks
 * the player back, unless a contact normal points mostly downward, which destroys the bot
 * outright.
 */
using UnityEngine;

public class BotScript : Script {
    public bool hasBeenDamaged;
    public GameObject hitEffect;
    public AudioClip hitSound;
    public AudioCrumb knockBackSound;
    public float knockUpAmount;
    public float knockBackAmount;
    public float disableTime = 2f;
    public int hp = 3;
    private bool _alive = true;
    public bool alive {
        get {
            // False while time is stopped, which blocks collision effects; TailSwept and puck hits
            // check _alive and still work then.
            return _alive && !SingletonScript<GameManager>.i.timeStopped;
        }
    }
    public void TailSwept() {
        if (_alive) {
            DisableRobot();
        }
    }
    protected virtual void DisableRobot() {
        // Horizontal direction away from the player scaled by knockBackAmount, plus knockUpAmount
        // straight up.
        Vector3 knockBack = knockBackAmount * Util.ProjectOntoPlane(transform.position - SingletonScript<PlayerController>.i.transform.position, Vector3.up).normalized;
        rigidbody.velocity = knockBack + knockUpAmount * Vector3.up;
        _alive = false;
        hp--;
        // With hp 3, two hits disable the bot and the third destroys it.
        if (hp > 0) {
            hasBeenDamaged = true;
            if (hitEffect) {
                GameObject effect = Script.Instantiate<GameObject>(hitEffect, transform.position, Quaternion.identity);
                effect.transform.parent = transform;
            }
            if (hitSound) {
                AudioSource.PlayClipAtPoint(hitSound, transform.position);
            }
            // EnableRobot only restores _alive; hp stays lowered.
            Invoke("EnableRobot", disableTime);
        } else {
            // Needs an OrbExplosion component on the same object.
            GetComponent<OrbExplosion>().Explode();
            Destroy(gameObject);
        }
    }
    protected void EnableRobot() {
        _alive = true;
    }
    public void OnCollisionEnter(Collision collision) {
        Collider other = collision.collider;
        if (other.tag == "Player" && alive) {
            // Starts at 0, so contacts pointing upward count as side hits.
            float maxDownDot = 0f;
            foreach (ContactPoint contact in collision.contacts) {
                float downDot = -Vector3.Dot(contact.normal, Vector3.up);
                maxDownDot = Mathf.Max(maxDownDot, downDot);
                Debug.DrawRay(contact.point, contact.normal, Color.green);
            }
            if (!SingletonScript<GameManager>.i.invincible) {
                // 0.7 is roughly a 45 degree tilt of the normal from straight down.
                if (maxDownDot < 0.7f) {
                    knockBackSound.Play();
                    other.gameObject.SendMessage("Knockback", transform.position);
                } else {
                    // Forces DisableRobot's decrement below zero, taking the destroy branch
                    // whatever health was left.
                    hp = 0;
                    DisableRobot();
                }
            }
        } else if (other.tag == "HockeyPuck") {
            GameObject puckObject = other.gameObject;
            // The puck is bounced horizontally away at 20 units/s whoever hit it.
            puckObject.rigidbody.velocity = 20f * Util.ProjectOntoPlane(puckObject.transform.position - transform.position, Vector3.up).normalized;
            HockeyPuck puck = Script.GetComponentFrom<HockeyPuck>(puckObject);
            if (puck.hitByPlayer && _alive) {
                DisableRobot();
            }
            // Cleared so later bounces into bots no longer count as player hits until set again.
            puck.hitByPlayer = false;
        }
    }
}
