/*
 * Boss security area that always counts as angry, so it chases whenever the player is in the area.
 * Otherwise it patrols, but once near its current waypoint it stops and turns to face the player.
 */
using UnityEngine;

public class BossBotArea : SecurityBotArea {
    public GameObject iceCube;
    public override bool isAngry() {
        return true;
    }
    public override void Start() {
        iceCube.active = false;
        base.Start();
    }
    public override void PlayerNotFound() {
        float distanceSq = (waypoints[waypoint].position - rb.position).sqrMagnitude;
        // 15 is a squared distance, about 3.9 units.
        if (distanceSq > 15f) {
            base.PlayerNotFound();
        } else {
            rb.velocity = Vector3.zero;
            // This branch skips BotArea.FixedUpdate, so no direction easing or movement runs here.
            rb.angularVelocity = RotateTo(Quaternion.LookRotation(SingletonScript<PlayerController>.i.transform.position - rb.transform.position, Vector3.up));
        }
    }
}
