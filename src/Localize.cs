using System.Collections.Generic;

/// <summary>
/// Texts in the current language. Most keys are already the English text; the few that are not
/// get their English text here. A key with no text for the language comes back as it is.
/// </summary>
public static class Localize {
	public static string language = "English";

	private static Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>> {
		{ "English", new Dictionary<string, string> {
			{ "MagnetPowerupText", "Magnet! For a short time, collectables are pulled in from farther away." },
			{ "TimeStopPowerupText", "Time Stop! For a short time, the robots are frozen." },
			{ "InvincPowerupText", "Invincible! For a short time, nothing can hurt you and you run faster." },
		} },
	};

	public static string Get(string key) {
		Dictionary<string, string> table;
		string text;
		if (key != null && texts.TryGetValue(language, out table) && table.TryGetValue(key, out text))
			return text;
		return key;
	}
}
