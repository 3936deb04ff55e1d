/// <summary>
/// Time formatting for the HUD and menus.
/// </summary>
public static class Utility {

	// "MM:SS" in whole seconds, both parts zero-padded: 615.7 gives "10:15".
	public static string toMinuteSeconds(float seconds) {
		int whole = (int) seconds;
		return (whole / 60).ToString("00") + ":" + (whole % 60).ToString("00");
	}

	// "MM:SS:hh", the same with the nearest hundredth after it (the layout GameManager.OnGUI's
	// "\d1:\d\d:1\d" pattern looks for): 75.5 gives "01:15:50".
	public static string toMinuteSubSeconds(float seconds) {
		int hundredths = (int) System.Math.Round(seconds * 100f);
		int whole = hundredths / 100;
		return (whole / 60).ToString("00") + ":" + (whole % 60).ToString("00") + ":" + (hundredths % 100).ToString("00");
	}
}
