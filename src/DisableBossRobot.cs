public class DisableBossRobot : ToggleableScript {
    public BossBotArea boss;
    public DisableBossRobot() {
    }
    /// <summary>
    /// Both toggle states halt the boss.
    /// </summary>
    public override void OnToggleOn(int tag) {
        UnityEngine.Debug.Log("Disabling boss robot");
        boss.bot = null;
    }
    public override void OnToggleOff(int tag) {
        UnityEngine.Debug.Log("Disabling boss robot");
        boss.bot = null;
    }
}
