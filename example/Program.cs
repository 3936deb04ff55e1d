using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The engine's part: registers the game's scenes, loads "Main Menu", then plays frames from the
/// commands read on standard input, one a line, until its end or `quit`. Every command but `where`,
/// `prefs` and `quit` runs one frame (`frames N` runs N), and two more when a scene loaded; the frames
/// print what they log, and the scene's name when one loads; then the controls the screen shows.
/// </summary>
public static class Program {
	const string Usage = "commands: click LABEL[#n] | key NAME | axis NAME VALUE | trigger OBJECT | frames N | where OBJECT | prefs | quit";

	static int built;

	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Scenes.RegisterAll();
		Host.LoadFirstScene("Main Menu");
		Run(1);
		Show();
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string command = words[0];
			string rest = words.Length > 1 ? words[1].Trim() : "";
			if (command == "quit") break;
			if (!Do(command, rest)) Console.WriteLine(Usage);
		}
	}

	// False when the command is not understood.
	static bool Do(string command, string rest) {
		int n;
		float value;
		switch (command) {
			case "click":
				if (rest == "") return false;
				if (!Clickable(rest)) {
					Console.WriteLine("nothing to click named " + rest);
					return true;
				}
				Host.Click(rest);
				break;
			case "key":
				if (rest == "") return false;
				Host.PressKey(rest);
				break;
			case "axis":
				string[] axis = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (axis.Length != 2 || !float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return false;
				Host.SetAxis(axis[0], value);
				break;
			case "trigger":
				if (rest == "") return false;
				if (!Trigger(rest)) return true;
				break;
			case "frames":
				if (!int.TryParse(rest, out n) || n < 0) return false;
				Run(n);
				Show();
				return true;
			case "where":
				if (rest == "") return false;
				Where(rest);
				return true;
			case "prefs":
				var prefs = Host.Prefs();
				if (prefs.Count == 0) Console.WriteLine("(no keys)");
				foreach (var kv in prefs) Console.WriteLine(kv.Key + " = " + kv.Value);
				return true;
			default:
				return false;
		}
		Run(1);
		Show();
		return true;
	}

	// n frames; when a scene loads its name is printed, and two more frames let it start and draw.
	static void Run(int n) {
		bool changed = false;
		for (int i = 0; i < n; i++) {
			Scenes.Frames(1);
			if (Scenes.built != built) {
				built = Scenes.built;
				Console.WriteLine("scene: " + Application.loadedLevelName);
				if (!changed) n += 2;
				changed = true;
			}
		}
	}

	// The player's collider enters the object's trigger, as physics would report it.
	static bool Trigger(string name) {
		GameObject target = Scenes.Find(name);
		Collider player = Scenes.player ? Scenes.player.GetComponent<Collider>() : null;
		if (!target || !target.GetComponent<Collider>()) {
			Console.WriteLine("no object with a collider named " + name);
			return false;
		}
		if (!player) {
			Console.WriteLine("no player in this scene");
			return false;
		}
		Host.Trigger("OnTriggerEnter", player, target.GetComponent<Collider>());
		return true;
	}

	static void Where(string name) {
		GameObject go = Scenes.Find(name);
		if (!go) {
			Console.WriteLine("no object named " + name);
			return;
		}
		Vector3 p = go.transform.position;
		Console.WriteLine(string.Format("{0}: ({1:0.00}, {2:0.00}, {3:0.00}) {4}", go.name, p.x, p.y, p.z, go.active ? "active" : "inactive"));
	}

	// A button, toggle or grid entry on screen whose text, style or texture is the label (before any #n).
	static bool Clickable(string label) {
		int hash = label.LastIndexOf('#');
		if (hash > 0) label = label.Substring(0, hash);
		foreach (Host.Control c in Host.Controls) {
			if (c.kind != "Button" && c.kind != "Toggle" && c.kind != "SelectionGrid") continue;
			if (c.text == label || c.style == label || c.texture == label) return true;
		}
		return false;
	}

	// The last repaint's controls on a few lines: a text in quotes, else the texture or [style]; art
	// drawn over a button just after it as +name (a map icon's padlock). Other art and groups are left
	// out, and so is the shadow label GUIx draws under a caption.
	static void Show() {
		var parts = new List<string>();
		List<Host.Control> controls = Host.Controls;
		bool overButton = false;
		for (int i = 0; i < controls.Count; i++) {
			Host.Control c = controls[i];
			if (c.kind == "Texture" && overButton) parts[parts.Count - 1] += " +" + c.texture;
			if (c.kind == "Texture" || c.kind == "Group") continue;
			overButton = c.kind == "Button";
			bool hasText = !string.IsNullOrEmpty(c.text);
			if (c.kind == "Label" && !hasText) continue;
			if (c.kind == "Label" && i + 1 < controls.Count && controls[i + 1].text == c.text && controls[i + 1].style == c.style) continue;
			if (hasText) parts.Add(c.kind + " \"" + c.text.Replace("\n", "\\n") + "\"");
			else if (c.texture != null) parts.Add(c.kind + " " + c.texture + " [" + c.style + "]");
			else parts.Add(c.kind + " [" + c.style + "]");
		}
		string line = "screen:";
		if (parts.Count == 0) line += " (nothing)";
		foreach (string part in parts) {
			if (line.Length + part.Length > 110) {
				Console.WriteLine(line);
				line = "       ";
			}
			line += " " + part + ",";
		}
		Console.WriteLine(line.TrimEnd(','));
	}
}
