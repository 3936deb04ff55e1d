using UnityEngine;

public class SingletonScript {}

public class SingletonScript<T> : Script where T : Object {
	
	private static T instance;
	
	public static T i {
		get {
			// Casting to object compares the raw reference, so a destroyed but cached instance is
			// still returned.
			if((object)instance != null) return instance;
			var ts = FindObjectsOfType(typeof(T));
			// Zero or several matches return null and cache nothing, so each access searches the
			// scene again.
			if(ts.Length > 1) return null;
			if(ts.Length == 0) return null;
			instance = (T) ts[0];
			return instance;
		}
	}
	
	public static bool Exists() {
		var ts = FindObjectsOfType(typeof(T));
		return ts.Length >= 1;
	}
	
	public static bool Existed() {
		return (object)i != null;
	}
	
	
	/*When a level is loaded, the cached instance is cleared.
	We set it to null, to force a search for a new instance.*/
	public void OnLevelWasLoaded() {
		instance = null;
	}
}
