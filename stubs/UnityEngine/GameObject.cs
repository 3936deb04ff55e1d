// Stand-in for the Unity engine: GameObject, Unity 3.5's (per-object `active`, SetActiveRecursively, component shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal Transform tr;
		internal List<Component> components = new List<Component>();
		// Unity 3.5: each object has its own flag; an inactive parent does not switch its children off.
		internal bool activeSelf = true;
		// Set on a root made by Host.Prefab: it and everything under it is out of the scene.
		internal bool isPrefab;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			objectName = name;
			Host.RegisterGameObject(this);
			tr = new Transform();
			Host.Attach(this, tr);
		}

		public GameObject(string name, params Type[] components) : this(name) {
			if (components == null) return;
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform {
			get { return tr; }
		}

		public bool active {
			get { return activeSelf; }
			set { Host.SetActive(this, value); }
		}

		// This object, then its children and theirs.
		public void SetActiveRecursively(bool state) {
			Host.SetActive(this, state);
			foreach (Transform child in tr.children.ToArray()) child.go.SetActiveRecursively(state);
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		// A component of a type with a public or non-public parameterless constructor; its
		// [RequireComponent]s are added first when missing. On an active scene object it gets Awake and
		// OnEnable at once (at the end of Host.Build when made inside it).
		public Component AddComponent(Type componentType) {
			return Host.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component {
			return (T)Host.AddComponent(this, typeof(T));
		}

		public T GetComponent<T>() where T : Component {
			return (T)FirstOfType(typeof(T));
		}

		public Component[] GetComponents(Type type) {
			var found = new List<Component>();
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return Array.ConvertAll(InChildren(typeof(T), false), c => (T)c);
		}

		public void SendMessage(string methodName) {
			Host.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			Host.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			Host.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Host.Send(this, methodName, value, true, options);
		}

		// An active scene object by name; "a/b" is b under a; a leading "/" looks at root objects only.
		public static GameObject Find(string name) {
			return Host.FindGameObject(name);
		}

		internal Component FirstOfType(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// This object's and its descendants' components of the type, depth first; an inactive object's are
		// skipped unless includeInactive (its children still count: `active` is per object in Unity 3.5).
		internal Component[] InChildren(Type type, bool includeInactive) {
			var found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found) {
			if (includeInactive || activeSelf) {
				foreach (Component c in components) {
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			foreach (Transform child in tr.children) child.go.CollectInChildren(type, includeInactive, found);
		}

		// Out of the scene when its root was made by Host.Prefab.
		internal bool InScene {
			get {
				Transform t = tr;
				while ((object)t.parentT != null) t = t.parentT;
				return !t.go.isPrefab;
			}
		}
	}
}
