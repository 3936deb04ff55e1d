// Stand-in for the Unity engine: PlayerPrefs, an in-memory typed key/value store (Host.Prefs lists it).
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerPrefs {
		// Values are boxed int or float; a getter of the other type gives the default, as in Unity.
		internal static Dictionary<string, object> store = new Dictionary<string, object>();

		public static int GetInt(string key) {
			object v;
			if (key != null && store.TryGetValue(key, out v) && v is int) return (int)v;
			return 0;
		}

		public static void SetInt(string key, int value) {
			store[key] = value;
		}

		public static float GetFloat(string key) {
			object v;
			if (key != null && store.TryGetValue(key, out v) && v is float) return (float)v;
			return 0f;
		}

		public static void SetFloat(string key, float value) {
			store[key] = value;
		}

		public static bool HasKey(string key) {
			return key != null && store.ContainsKey(key);
		}

		public static void DeleteAll() {
			store.Clear();
		}
	}
}
