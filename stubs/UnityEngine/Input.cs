// Stand-in for the Unity engine: Input, axes, buttons, keys and the mouse position as the host sets them.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<string> held = new HashSet<string>();
		// Keys pressed this frame, and the ones the host pressed for the next frame.
		internal static HashSet<string> down = new HashSet<string>();
		internal static List<string> pressedNext = new List<string>();

		public static bool anyKeyDown {
			get { return down.Count > 0; }
		}

		public static Vector3 mousePosition {
			get { return Host.mousePosition; }
		}

		public static float GetAxisRaw(string axisName) {
			float v;
			return axisName != null && axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName) {
			return buttonName != null && buttons.Contains(buttonName);
		}

		public static bool GetKey(string name) {
			string key = KeyName(name);
			return held.Contains(key) || down.Contains(key);
		}

		public static bool GetKeyDown(string name) {
			return down.Contains(KeyName(name));
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(KeyName(key));
		}

		// Unity's key names: lower case; KeyCode.Return is "return", KeyCode.KeypadEnter "enter".
		internal static string KeyName(string name) {
			return name == null ? "" : name.Trim().ToLowerInvariant();
		}

		internal static string KeyName(KeyCode key) {
			return key == KeyCode.Return ? "return" : "enter";
		}

		internal static void BeginFrame() {
			down.Clear();
			foreach (string k in pressedNext) down.Add(k);
			pressedNext.Clear();
		}

		internal static void EndFrame() {
			down.Clear();
		}

		internal static void Clear() {
			axes.Clear();
			buttons.Clear();
			held.Clear();
			down.Clear();
			pressedNext.Clear();
		}
	}
}
