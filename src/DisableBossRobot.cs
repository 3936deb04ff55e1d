/*
 * Either toggle detaches the bot from the boss area, whose FixedUpdate then returns early and
 * stops driving it.
 */
using UnityEngine;

public class DisableBossRobot : ToggleableScript {
    public BossBotArea boss;
    public override void OnToggleOn(int tag) {
        Debug.Log("Disabling boss robot");
        boss.bot = null;
    }
    public override void OnToggleOff(int tag) {
        Debug.Log("Disabling boss robot");
        boss.bot = null;
    }
}
