using UnityEngine;

/// <summary>
/// Base of the game's scripts: a MonoBehaviour with a few static helpers for making, finding and
/// reaching components.
/// </summary>
public class Script : MonoBehaviour {

	// Copies of original, as Object.Instantiate makes them. Plain Instantiate calls in subclasses
	// land here as well, with T taken from the original's type.
	public static new T Instantiate<T>(T original) where T : Object {
		return (T) Object.Instantiate(original);
	}

	public static new T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		return (T) Object.Instantiate(original, position, rotation);
	}

	// The T on that object, or null when there is none or the object is null.
	public static T GetComponentFrom<T>(GameObject go) where T : Component {
		if (go == null)
			return null;
		return go.GetComponent<T>();
	}

	public static T GetComponentFrom<T>(Component c) where T : Component {
		if (c == null)
			return null;
		return c.GetComponent<T>();
	}

	// Every live, active object of type T in the scene.
	public static new T[] FindObjectsOfType<T>() where T : Object {
		Object[] found = Object.FindObjectsOfType(typeof(T));
		T[] result = new T[found.Length];
		for (int i = 0; i < found.Length; i++)
			result[i] = (T) found[i];
		return result;
	}

	// The first one found, or null.
	public static new T FindObjectOfType<T>() where T : Object {
		Object[] found = Object.FindObjectsOfType(typeof(T));
		if (found.Length == 0)
			return null;
		return (T) found[0];
	}

	// The T on the object whose collider was hit; null when the ray hit nothing.
	public static T GetHitComponent<T>(RaycastHit hit) where T : Component {
		if (hit.collider == null)
			return null;
		return GetComponentFrom<T>(hit.collider.gameObject);
	}
}
