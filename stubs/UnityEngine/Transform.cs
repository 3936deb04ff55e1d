// Stand-in for the Unity engine: Transform, local values composed through the parent chain, and the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		internal Transform() {
		}

		public Vector3 localPosition {
			get { return lp; }
			set { lp = value; }
		}

		public Quaternion localRotation {
			get { return lr; }
			set { lr = value; }
		}

		public Vector3 localScale {
			get { return ls; }
			set { ls = value; }
		}

		public Vector3 position {
			get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentT == null ? lr : parentT.rotation * lr; }
			set { lr = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(lp, lr, ls);
				return (object)parentT == null ? local : parentT.localToWorldMatrix * local;
			}
		}

		// Setting it keeps the world position, rotation and (as far as it can) scale, as Unity's does.
		public Transform parent {
			get { return parentT; }
			set { SetParent(value); }
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 v = lr * Mul(ls, position) + lp;
			return (object)parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			if ((object)parentT != null) position = parentT.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(lr) * (position - lp), ls);
		}

		// Turns by Euler angles in local space.
		public void Rotate(Vector3 eulerAngles) {
			lr = lr * Quaternion.Euler(eulerAngles);
		}

		// Points forward at the world position, with up toward world up.
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		// A direct child by name, or a path of names ("a/b"); inactive children are found too.
		public Transform Find(string name) {
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.go.objectName == part && !child.go.destroyed) {
						next = child;
						break;
					}
				}
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public void DetachChildren() {
			foreach (Transform child in children.ToArray()) child.SetParent(null);
		}

		// The children as they are when the loop starts.
		public IEnumerator GetEnumerator() {
			// In this stub, children moved to another parent during the loop are still visited.
			// Unity's enumerator reads the live child list by index instead, so there reparenting
			// a child during the loop can skip others.
			return children.ToArray().GetEnumerator();
		}

		internal Vector3 lossyScale {
			get { return (object)parentT == null ? ls : Mul(parentT.lossyScale, ls); }
		}

		internal void SetParent(Transform value) {
			if ((object)value == (object)parentT) return;
			for (Transform t = value; (object)t != null; t = t.parentT) {
				if ((object)t == (object)this) {
					Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = value;
			if ((object)value != null) value.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
			ls = (object)parentT == null ? worldScale : Div(worldScale, parentT.lossyScale);
		}

		static Vector3 Mul(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
