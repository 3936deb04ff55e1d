/*
 * Wheeled bot with an empty DisableRobot, so sweeps, stomps and pucks never knock it back or
 * disable it.
 */
using UnityEngine;

public class BossBotScript : WheelBotScript {
    protected override void DisableRobot() {
    }
}
