// Stand-in for the Unity engine: Object, the base of what the engine keeps (==, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		internal bool dontDestroy;
		internal string objectName;

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() {
			return objectName;
		}

		internal virtual void SetName(string value) {
			objectName = value;
		}

		public override string ToString() {
			return name;
		}

		// A destroyed object equals null, as in Unity; two live references are equal when they are the same object.
		public static bool operator ==(Object x, Object y) {
			bool xNull = (object)x == null;
			bool yNull = (object)y == null;
			if (xNull && yNull) return true;
			if (yNull) return x.destroyed;
			if (xNull) return y.destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool(Object exists) {
			return (object)exists != null && !exists.destroyed;
		}

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		// At the end of the frame, or t seconds of game time later.
		public static void Destroy(Object obj) {
			Host.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			Host.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj) {
			Host.QueueDestroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target) {
			if ((object)target == null) return;
			Component c = target as Component;
			if ((object)c != null && (object)c.go != null) c.go.dontDestroy = true;
			else target.dontDestroy = true;
		}

		public static Object Instantiate(Object original) {
			return Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Clone(original, true, position, rotation);
		}

		// Live components of the type (or a subclass) on active scene objects, enabled or not, in creation
		// order; for GameObject, the active scene objects. The array's element type is the type asked for.
		public static Object[] FindObjectsOfType(Type type) {
			return (Object[])Host.FindAll(type);
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])Host.FindAll(typeof(T));
		}

		public static T FindObjectOfType<T>() where T : Object {
			T[] all = (T[])Host.FindAll(typeof(T));
			return all.Length > 0 ? all[0] : null;
		}

		// ---- Instantiate -------------------------------------------------------------------------------

		// A GameObject (or a Component's GameObject) is copied with its children and components; every
		// instance field is copied, references into the copied hierarchy pointing at the copies. Another
		// Object (Material, ...) is copied field by field.
		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if ((object)original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component) source = ((Component)original).go;
			if ((object)source != null) {
				var made = new List<GameObject>();
				var pairs = new List<KeyValuePair<Component, Component>>();
				GameObject copy = CloneHierarchy(source, null, map, made, pairs);
				foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
				Transform t = copy.tr;
				t.localScale = source.tr.localScale;
				if (placed) {
					t.localPosition = position;
					t.localRotation = rotation;
				} else {
					t.localPosition = source.tr.position;
					t.localRotation = source.tr.rotation;
				}
				copy.objectName = source.objectName + "(Clone)";
				Host.AwakeClones(made);
				return (Object)map[original];
			}
			Type type = original.GetType();
			var clone = (Object)RuntimeHelpers.GetUninitializedObject(type);
			map[original] = clone;
			CopyFields(original, clone, map);
			clone.objectName = original.objectName + "(Clone)";
			return clone;
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map,
				List<GameObject> made, List<KeyValuePair<Component, Component>> pairs) {
			var go = new GameObject(src.objectName);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.tr] = go.tr;
			go.tr.lp = src.tr.lp;
			go.tr.lr = src.tr.lr;
			go.tr.ls = src.tr.ls;
			if ((object)parent != null) {
				go.tr.parentT = parent;
				parent.children.Add(go.tr);
			}
			made.Add(go);
			foreach (Component c in src.components.ToArray()) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
				Host.Attach(go, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.tr.children.ToArray()) {
				if (!child.go.destroyed) CloneHierarchy(child.go, go.tr, map, made, pairs);
			}
			return go;
		}

		// The engine's own bookkeeping (links, lifecycle flags, transform values) is set by the cloner,
		// not copied: fields are taken from the most-derived type up to the first core class.
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> deepValueCache = new Dictionary<Type, bool>();
		static readonly Dictionary<Type, bool> cloneableCache = new Dictionary<Type, bool>();

		static bool IsCoreType(Type t) {
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(GameObject);
		}

		// Instance fields of the type and its bases, up to (not including) the engine's core classes.
		static FieldInfo[] FieldsOf(Type type) {
			FieldInfo[] fields;
			lock (fieldCache) {
				if (fieldCache.TryGetValue(type, out fields)) return fields;
			}
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				if (IsCoreType(t)) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					list.Add(f);
				}
			}
			fields = list.ToArray();
			lock (fieldCache) fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			foreach (FieldInfo f in FieldsOf(src.GetType())) {
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object mapped;
			Object uo = v as Object;
			if ((object)uo != null) return map.TryGetValue(uo, out mapped) ? mapped : uo;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (t.IsValueType) {
				if (!NeedsDeepCopy(t)) return v;
				object box = Activator.CreateInstance(t);
				foreach (FieldInfo f in FieldsOf(t)) f.SetValue(box, CopyValue(f.GetValue(v), map));
				return box;
			}
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Delegate) return v;
			if (t.IsArray) return CopyArray((Array)v, t, map);
			if (t.IsGenericType && t.Namespace == "System.Collections.Generic") {
				object coll = CopyCollection(v, t, map);
				if (coll != null) return coll;
			}
			if (!IsCloneableClass(t)) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			foreach (FieldInfo f in FieldsOf(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}

		static object CopyArray(Array arr, Type t, Dictionary<object, object> map) {
			Type et = t.GetElementType();
			if (arr.Rank != 1) {
				Array md = (Array)arr.Clone();
				map[arr] = md;
				return md;
			}
			Array na = Array.CreateInstance(et, arr.Length);
			map[arr] = na;
			if (et.IsPrimitive || et.IsEnum || et == typeof(string) || (et.IsValueType && !NeedsDeepCopy(et))) {
				Array.Copy(arr, na, arr.Length);
			} else {
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
			}
			return na;
		}

		// List, Dictionary, HashSet, LinkedList, Queue and Stack are rebuilt element by element (a memberwise
		// copy would keep the old hash codes of remapped keys).
		static object CopyCollection(object v, Type t, Dictionary<object, object> map) {
			Type def = t.GetGenericTypeDefinition();
			if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(LinkedList<>) || def == typeof(Queue<>)) {
				object copy = def == typeof(HashSet<>)
					? Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v))
					: Activator.CreateInstance(t);
				map[v] = copy;
				string adder = def == typeof(LinkedList<>) ? "AddLast" : def == typeof(Queue<>) ? "Enqueue" : "Add";
				MethodInfo add = t.GetMethod(adder, new[] { t.GetGenericArguments()[0] });
				foreach (object e in (IEnumerable)v) add.Invoke(copy, new[] { CopyValue(e, map) });
				return copy;
			}
			if (def == typeof(Stack<>)) {
				object copy = Activator.CreateInstance(t);
				map[v] = copy;
				var items = new List<object>();
				foreach (object e in (IEnumerable)v) items.Add(e);
				MethodInfo push = t.GetMethod("Push");
				for (int i = items.Count - 1; i >= 0; i--) push.Invoke(copy, new[] { CopyValue(items[i], map) });
				return copy;
			}
			if (def == typeof(Dictionary<,>)) {
				object copy = Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v));
				map[v] = copy;
				var dict = (IDictionary)copy;
				foreach (DictionaryEntry e in (IDictionary)v) dict.Add(CopyValue(e.Key, map), CopyValue(e.Value, map));
				return copy;
			}
			return null;
		}

		// A struct needs a deep copy when it holds references somewhere inside.
		static bool NeedsDeepCopy(Type t) {
			bool deep;
			lock (deepValueCache) {
				if (deepValueCache.TryGetValue(t, out deep)) return deep;
			}
			deep = false;
			foreach (FieldInfo f in FieldsOf(t)) {
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer) continue;
				if (!ft.IsValueType || ft == t || NeedsDeepCopy(ft)) { deep = true; break; }
			}
			lock (deepValueCache) deepValueCache[t] = deep;
			return deep;
		}

		// Class instances of the game's and the stand-in's own types are copied; the runtime's are shared.
		static bool IsCloneableClass(Type t) {
			bool ok;
			lock (cloneableCache) {
				if (cloneableCache.TryGetValue(t, out ok)) return ok;
			}
			string asm = t.Assembly.GetName().Name;
			ok = t.Assembly != typeof(object).Assembly && !asm.StartsWith("System", StringComparison.Ordinal)
				&& !asm.StartsWith("Microsoft", StringComparison.Ordinal) && !asm.StartsWith("netstandard", StringComparison.Ordinal)
				&& !typeof(MemberInfo).IsAssignableFrom(t);
			lock (cloneableCache) cloneableCache[t] = ok;
			return ok;
		}
	}
}
