/// <summary>
/// Health and hit handling for a bot: stuns on damage, explodes at zero hp.
/// </summary>
public class BotScript : Script {
    public bool hasBeenDamaged;
    public UnityEngine.GameObject hitEffect;
    public UnityEngine.AudioClip hitSound;
    public AudioCrumb knockBackSound;
    public float knockUpAmount;
    public float knockBackAmount;
    public float disableTime = 2f;
    public int hp = 3;
    private bool _alive = true;
    public BotScript() {
    }
    /// <summary>
    /// Reads as dead while time is stopped, which also blocks player knockback during that time.
    /// </summary>
    public bool alive {
        get {
            return _alive && !SingletonScript<GameManager>.i.timeStopped;
        }
    }
    public void TailSwept() {
        if (_alive) {
            DisableRobot();
        }
    }
    protected virtual void DisableRobot() {
        // Horizontal push away from the player plus a fixed upward kick.
        UnityEngine.Vector3 knockBack = knockBackAmount * Util.ProjectOntoPlane(base.transform.position - SingletonScript<PlayerController>.i.transform.position, UnityEngine.Vector3.up).normalized;
        base.rigidbody.velocity = knockBack + knockUpAmount * UnityEngine.Vector3.up;
        _alive = false;
        hp--;
        UnityEngine.GameObject effect;
        if (hp > 0) {
            hasBeenDamaged = true;
            if (hitEffect) {
                effect = Script.Instantiate<UnityEngine.GameObject>(hitEffect, base.transform.position, UnityEngine.Quaternion.identity);
                effect.transform.parent = base.transform;
            }
            if (hitSound) {
                UnityEngine.AudioSource.PlayClipAtPoint(hitSound, base.transform.position);
            }
            // Recovers after disableTime; while stunned, further hits do nothing because alive is
            // false.
            base.Invoke("EnableRobot", disableTime);
        } else {
            base.GetComponent<OrbExplosion>().Explode();
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
    protected void EnableRobot() {
        _alive = true;
    }
    public void OnCollisionEnter(UnityEngine.Collision collision) {
        UnityEngine.Collider other = collision.collider;
        if (other.tag == "Player" && alive) {
            float maxDownDot = 0f;
            UnityEngine.ContactPoint contact;
            UnityEngine.ContactPoint[] contacts = collision.contacts;
            {
                int index;
                int count = contacts.Length;
                index = 0;
                for (; index < count; index++) {
                    contact = contacts[index];
                    // 1 when the contact normal points straight down, meaning the player landed on
                    // top.
                    float downDot = -UnityEngine.Vector3.Dot(contact.normal, UnityEngine.Vector3.up);
                    maxDownDot = UnityEngine.Mathf.Max(maxDownDot, downDot);
                    UnityEngine.Debug.DrawRay(contact.point, contact.normal, UnityEngine.Color.green);
                }
            }
            if (!SingletonScript<GameManager>.i.invincible) {
                // 0.7 is about 45 degrees from vertical; steeper contacts count as a stomp.
                if (maxDownDot < 0.7f) {
                    knockBackSound.Play();
                    other.gameObject.SendMessage("Knockback", base.transform.position);
                } else {
                    // A stomp destroys the bot outright whatever its remaining hp.
                    hp = 0;
                    DisableRobot();
                }
            }
        } else if (other.tag == "HockeyPuck") {
            UnityEngine.GameObject puckObject = other.gameObject;
            // The puck is always bounced away horizontally at speed 20; only a player-hit puck
            // does damage.
            puckObject.rigidbody.velocity = 20f * Util.ProjectOntoPlane(puckObject.transform.position - base.transform.position, UnityEngine.Vector3.up).normalized;
            HockeyPuck puck = Script.GetComponentFrom<HockeyPuck>(puckObject);
            if (puck.hitByPlayer && _alive) {
                DisableRobot();
            }
            // Cleared so a ricochet off one bot cannot damage another.
            puck.hitByPlayer = false;
        }
    }
}
