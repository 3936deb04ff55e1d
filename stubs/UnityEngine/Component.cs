// Stand-in for the Unity engine: Component, a part of a GameObject (lookups, messages, Unity 3 shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return (object)go == null ? null : go.tr; }
		}

		public string tag {
			get { return go.tagValue; }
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
			var found = new List<T>();
			foreach (Component c in go.components) {
				if (c is T) found.Add((T)c);
			}
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type t, bool includeInactive) {
			var found = new List<Component>();
			go.CollectInChildren(t, includeInactive, found);
			return found.ToArray();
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
			Host.Broadcast(go, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			Host.Broadcast(go, methodName, null, false, options);
		}
	}
}
