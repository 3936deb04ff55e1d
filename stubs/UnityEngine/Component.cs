// Stand-in for the Unity engine: Component, a part of a GameObject (lookups, messages, Unity 3 shortcuts).
using System;

namespace UnityEngine {
	/// <summary>
	/// Ties a component to its GameObject through go: the name (when go is set), tag, transform,
	/// Unity 3 shortcut properties and every GetComponent lookup read that object, and SendMessage
	/// and BroadcastMessage pass it to Host.Send.
	/// </summary>
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return (object)go == null ? null : go.tr; }
		}

		public string tag {
			get { return go.tag; }
		}

		// A component's name is its GameObject's.
		internal override string GetName() {
			return (object)go != null ? go.objectName : objectName;
		}

		internal override void SetName(string value) {
			if ((object)go != null) go.objectName = value;
			else objectName = value;
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public ParticleEmitter particleEmitter {
			get { return GetComponent<ParticleEmitter>(); }
		}

		public Component GetComponent(Type type) {
			return go.FirstOfType(type);
		}

		public T GetComponent<T>() where T : Component {
			return (T)go.FirstOfType(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component {
			return Array.ConvertAll(go.GetComponents(typeof(T)), c => (T)c);
		}

		public Component[] GetComponentsInChildren(Type t, bool includeInactive) {
			return go.InChildren(t, includeInactive);
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return go.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			Host.Send(go, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Host.Send(go, methodName, value, true, options);
		}

		// To this object and its descendants.
		public void BroadcastMessage(string methodName, object parameter) {
			Host.Send(go, methodName, parameter, true, SendMessageOptions.RequireReceiver, true);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			Host.Send(go, methodName, null, false, options, true);
		}
	}
}
