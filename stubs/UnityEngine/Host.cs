// Stand-in for the Unity engine: Host, the engine's host part (scenes, frames, input, clicks, log) and its runtime
// (object registry, lifecycle, messages by name, Invoke and coroutine scheduler, Destroy, level loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		// A control drawn by the last OnGUI repaint pass (GUI records them).
		public class Control {
			public string kind;
			public string text;
			public string style;
			public string texture;

			public override string ToString() {
				string s = kind + " \"" + text + "\"";
				if (style != null) s += " style=" + style;
				if (texture != null) s += " texture=" + texture;
				return s;
			}
		}

		// ---- Host settings and state ------------------------------------------------------------------

		// The frame's unscaled length.
		public static float step = 0.02f;
		// Every line printed by Debug.Log/LogWarning/LogError ("Warning: ", "Error: " in front).
		public static List<string> log = new List<string>();
		// Stops console printing (the log still fills).
		public static bool quiet;
		public static bool isEditor;
		public static string absoluteURL = "file:///music";
		// Urls whose download fails (WWW.error is set and the clip never loads).
		public static readonly HashSet<string> missingUrls = new HashSet<string>();
		public static Vector3 mousePosition;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, float> streamProgress = new Dictionary<string, float>();
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		static readonly Queue<string> clicks = new Queue<string>();
		static string pendingLoad;

		// ---- Registry (creation order) ------------------------------------------------------------------

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		// One script of each type made, so that Reset can clear the game's static caches.
		static readonly Dictionary<Type, MonoBehaviour> scriptTypesSeen = new Dictionary<Type, MonoBehaviour>();
		static bool registryDirty;

		static int buildDepth;
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

		static int frameCount;
		static double fixedTimeOwed;
		const double Epsilon = 1e-4;

		static Host() {
			SetDefaultLayers();
		}

		// ---- Host API -----------------------------------------------------------------------------------

		// A fresh world: every object gone (scene, DontDestroyOnLoad, prefabs), scenes forgotten, PlayerPrefs,
		// log, input, clicks, GUI records and settings back to their defaults.
		public static void Reset() {
			ClearGameCaches();
			foreach (GameObject go in gameObjects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			foreach (Component c in components) c.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			scripts.Clear();
			scriptTypesSeen.Clear();
			registryDirty = false;
			buildDepth = 0;
			pendingAwake.Clear();
			pendingStart.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			streamProgress.Clear();
			SetDefaultLayers();
			clicks.Clear();
			pendingLoad = null;
			PlayerPrefs.store.Clear();
			log.Clear();
			Input.Clear();
			mousePosition = Vector3.zero;
			GUI.lastControls.Clear();
			step = 0.02f;
			frameCount = 0;
			fixedTimeOwed = 0;
			Time.now = 0;
			Time.realNow = 0;
			Time.levelLoadAt = 0;
			Time.frameDelta = 0;
			Time.scale = 1f;
			Time.inFixedStep = false;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.fullScreen = false;
			isEditor = false;
			absoluteURL = "file:///music";
			missingUrls.Clear();
			Application.loadedLevelName = "";
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			Random.Seed(0);
		}

		public static void RegisterScene(string name, Action build) {
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		// Loads it now, as the first scene (no frame is run, no OnLevelWasLoaded).
		public static void LoadFirstScene(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			LoadNow(name, false);
		}

		// Runs `build` as a scene load would: objects made inside get Awake/OnEnable after it returns.
		public static void Build(Action build) {
			buildDepth++;
			try {
				if (build != null) build();
			} finally {
				buildDepth--;
				if (buildDepth == 0) FlushAwake();
			}
		}

		// A GameObject kept out of the scene (with whatever is parented under it): not found, sent no
		// messages, never awoken; Instantiate makes live copies of it.
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		public static void Frames(int n) {
			for (int i = 0; i < n; i++) Frame();
		}

		// The frames that make up s seconds of unscaled time.
		public static void Seconds(float s) {
			Frames((int)Math.Ceiling(s / step - 1e-3));
		}

		public static void SetAxis(string name, float value) {
			Input.axes[name] = value;
		}

		public static void SetButton(string name, bool down) {
			if (down) Input.buttons.Add(name);
			else Input.buttons.Remove(name);
		}

		public static void HoldKey(string name, bool down) {
			if (down) Input.held.Add(Input.KeyName(name));
			else Input.held.Remove(Input.KeyName(name));
		}

		// Down for the next frame only (GetKeyDown by name or KeyCode, anyKeyDown; GetKey too).
		public static void PressKey(string name) {
			Input.pressedNext.Add(Input.KeyName(name));
		}

		// A click for the next frame: a control's text, style name or texture name, "#n" for the n-th match.
		public static void Click(string label) {
			clicks.Enqueue(label);
		}

		public static List<Control> Controls {
			get { return GUI.lastControls; }
		}

		public static bool Shows(string text) {
			foreach (Control c in Controls) {
				if (c.text == text) return true;
			}
			return false;
		}

		public static void SetScreen(int w, int h) {
			Screen.width = w;
			Screen.height = h;
		}

		public static void SetStreamProgress(string scene, float p) {
			streamProgress[scene] = p;
		}

		public static void SetLayer(string name, int layer) {
			layers[name] = layer;
		}

		// A sorted copy of the PlayerPrefs: key to value (int or float).
		public static SortedDictionary<string, object> Prefs() {
			var copy = new SortedDictionary<string, object>(StringComparer.Ordinal);
			foreach (var kv in PlayerPrefs.store) copy[kv.Key] = kv.Value;
			return copy;
		}

		// OnTriggerEnter/Stay/Exit as the physics engine sends it: to b's object with a, then to a's with b.
		public static void Trigger(string message, Collider a, Collider b) {
			if ((object)b != null) Send(b.go, message, a, true, SendMessageOptions.DontRequireReceiver);
			if ((object)a != null) Send(a.go, message, b, true, SendMessageOptions.DontRequireReceiver);
		}

		// OnCollisionEnter/Stay/Exit: each object gets a Collision with the other collider, one contact at
		// point (normal as given for b, reversed for a) and relativeVelocity = other's velocity - its own.
		public static void Collide(string message, Collider a, Collider b, Vector3 point, Vector3 normal) {
			Vector3 va = Velocity(a);
			Vector3 vb = Velocity(b);
			var toB = new Collision(a, va - vb, new ContactPoint[] { new ContactPoint(point, normal) });
			var toA = new Collision(b, vb - va, new ContactPoint[] { new ContactPoint(point, normal * -1f) });
			Send(b.go, message, toB, true, SendMessageOptions.DontRequireReceiver);
			Send(a.go, message, toA, true, SendMessageOptions.DontRequireReceiver);
		}

		static Vector3 Velocity(Collider c) {
			Rigidbody rb = c.GetComponent<Rigidbody>();
			return (object)rb != null ? rb.velocity : Vector3.zero;
		}

		// ---- The frame --------------------------------------------------------------------------------

		public static void Frame() {
			frameCount++;
			float dt = step * Time.scale;
			Time.frameDelta = dt;
			Time.now += Exact(step) * Time.scale;
			Time.realNow += Exact(step);
			Input.BeginFrame();

			RunStarts();

			fixedTimeOwed += dt;
			while (fixedTimeOwed >= Time.fixedStep - 1e-6) {
				fixedTimeOwed -= Time.fixedStep;
				Time.inFixedStep = true;
				try {
					CallAll(t => t.fixedUpdate);
					Hook(() => Physics.Step(Time.fixedStep));
				} finally {
					Time.inFixedStep = false;
				}
			}

			CallAll(t => t.update);
			RunInvokes();
			RunCoroutines();
			Hook(() => Animation.Advance(dt));
			Hook(() => AudioSource.Advance(step));
			CallAll(t => t.lateUpdate);

			// As in Unity, a Layout pass comes before each event's pass (so OnGUI runs an even number of times).
			string click = clicks.Count > 0 ? clicks.Dequeue() : null;
			if (click != null) {
				GuiPass(EventType.Layout, null);
				GuiPass(EventType.MouseUp, click);
			}
			GuiPass(EventType.Layout, null);
			GuiPass(EventType.Repaint, null);

			RunDestroys();
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				LoadNow(name, true);
			}
			Input.EndFrame();
		}

		// A float step as the decimal it was written as (0.02f adds up to 1 in 50 frames).
		static double Exact(float f) {
			return (double)(decimal)f;
		}

		static void GuiPass(EventType type, string click) {
			GUI.BeginPass(type, click);
			try {
				CallAll(t => t.onGUI);
			} finally {
				GUI.EndPass();
			}
		}

		static void Hook(Action a) {
			try {
				a();
			} catch (Exception e) {
				LogException(e);
			}
		}

		// To every started, enabled script on an active scene object, in creation order; scripts made during
		// the pass wait for the next frame.
		static void CallAll(Func<MessageTable, Message> which) {
			int n = scripts.Count;
			for (int i = 0; i < n && i < scripts.Count; i++) {
				MonoBehaviour mb = scripts[i];
				if (mb.live && mb.started && !mb.destroyed) Call(mb, which(mb.messages), null);
			}
		}

		static void RunStarts() {
			if (pendingStart.Count == 0) return;
			var waiting = new List<MonoBehaviour>();
			for (int round = 0; round < 100 && pendingStart.Count > 0; round++) {
				List<MonoBehaviour> list = pendingStart;
				pendingStart = new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in list) {
					if (mb.destroyed || mb.started) continue;
					if (!mb.live) {
						waiting.Add(mb);
						continue;
					}
					mb.started = true;
					Call(mb, mb.messages.start, null);
				}
			}
			waiting.AddRange(pendingStart);
			pendingStart = waiting;
		}

		// ---- Registry and lifecycle ------------------------------------------------------------------

		internal static void RegisterGameObject(GameObject go) {
			gameObjects.Add(go);
		}

		internal static void Attach(GameObject go, Component c) {
			c.go = go;
			go.components.Add(c);
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				Type t = mb.GetType();
				mb.messages = TableOf(t);
				scripts.Add(mb);
				scriptTypesSeen[t] = mb;
			}
		}

		internal static Component AddComponent(GameObject go, Type type) {
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
				return null;
			}
			if (type == typeof(Transform)) {
				Debug.LogError("A GameObject has one Transform already (" + go.objectName + ").");
				return go.tr;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				Type need = rc.type;
				if (need != null && need != type && !need.IsAbstract && (object)go.FirstOfType(need) == null) {
					AddComponent(go, need);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) AwakeIfReady(mb);
			return c;
		}

		// Awake then OnEnable for a script on an active scene object, deferred while a build runs; a script
		// on an inactive object waits until the object is activated.
		static void AwakeIfReady(MonoBehaviour mb) {
			if (mb.awoken || mb.destroyed) return;
			GameObject go = mb.go;
			if (!go.activeSelf || go.destroyed || !go.InScene) return;
			if (buildDepth > 0) {
				pendingAwake.Add(mb);
				return;
			}
			mb.awoken = true;
			pendingStart.Add(mb);
			Call(mb, mb.messages.awake, null);
			UpdateLive(mb);
		}

		static void FlushAwake() {
			while (pendingAwake.Count > 0) {
				List<MonoBehaviour> list = pendingAwake;
				pendingAwake = new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in list) AwakeIfReady(mb);
			}
		}

		internal static void AwakeClones(List<GameObject> made) {
			foreach (GameObject go in made) {
				if (!go.activeSelf || !go.InScene) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null) AwakeIfReady(mb);
				}
			}
		}

		// Sends OnEnable or OnDisable when the script's live state (awake, enabled, object active in the
		// scene, not destroyed) changes.
		internal static void UpdateLive(MonoBehaviour mb) {
			GameObject go = mb.go;
			bool should = mb.awoken && !mb.destroyed && mb.isEnabled && (object)go != null && go.activeSelf
				&& !go.destroyed && go.InScene;
			if (should == mb.live) return;
			mb.live = should;
			Call(mb, should ? mb.messages.onEnable : mb.messages.onDisable, null);
		}

		internal static void SetActive(GameObject go, bool value) {
			if (go.activeSelf == value) return;
			go.activeSelf = value;
			if (go.destroyed || !go.InScene) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				if (value && !mb.awoken) AwakeIfReady(mb);
				else UpdateLive(mb);
			}
		}

		static bool IsLive(GameObject go) {
			return (object)go != null && !go.destroyed && go.activeSelf && go.InScene;
		}

		internal static Array FindAll(Type type) {
			var found = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object)) {
				foreach (GameObject go in gameObjects) {
					if (IsLive(go)) found.Add(go);
				}
			}
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(Object)) {
				foreach (Component c in components) {
					if (!c.destroyed && type.IsInstanceOfType(c) && IsLive(c.go)) found.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result;
		}

		internal static GameObject FindGameObject(string name) {
			if (name == null) return null;
			bool rootOnly = name.StartsWith("/", StringComparison.Ordinal);
			string path = rootOnly ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in gameObjects) {
				if (!IsLive(go) || go.objectName != first) continue;
				if (rootOnly && (object)go.tr.parentT != null) continue;
				if (rest == null) return go;
				Transform t = go.tr.Find(rest);
				if ((object)t != null && IsLive(t.go)) return t.go;
			}
			return null;
		}

		static void CompactRegistry() {
			if (!registryDirty) return;
			registryDirty = false;
			gameObjects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
			scripts.RemoveAll(mb => mb.destroyed);
			pendingStart.RemoveAll(mb => mb.destroyed);
		}

		// One OnLevelWasLoaded per script type seen (SingletonScript clears its cached instance there), so a
		// fresh world does not see the last one's objects.
		static void ClearGameCaches() {
			foreach (var kv in new List<KeyValuePair<Type, MonoBehaviour>>(scriptTypesSeen)) {
				Message m = FindMessage(kv.Key, "OnLevelWasLoaded", NoArg);
				if (m == null) continue;
				try {
					m.method.Invoke(kv.Value, BindingFlags.DoNotWrapExceptions, null, null, null);
				} catch (Exception) {
				}
			}
		}

		// ---- Destroy ------------------------------------------------------------------------------------

		class DelayedDestroy {
			public Object target;
			public double due;
		}

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<DelayedDestroy> delayedDestroys = new List<DelayedDestroy>();

		internal static void QueueDestroy(Object obj, float t) {
			if ((object)obj == null || obj.destroyed) return;
			if (t > 0) delayedDestroys.Add(new DelayedDestroy { target = obj, due = Time.now + t });
			else destroyQueue.Add(obj);
		}

		static void RunDestroys() {
			for (int i = 0; i < delayedDestroys.Count; i++) {
				if (Time.now >= delayedDestroys[i].due - Epsilon) {
					destroyQueue.Add(delayedDestroys[i].target);
					delayedDestroys.RemoveAt(i--);
				}
			}
			// Destroys asked for by OnDisable on the way are done in the same pass.
			for (int round = 0; round < 10 && destroyQueue.Count > 0; round++) {
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			CompactRegistry();
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if ((object)go != null) {
				DestroyGameObject(go);
				if ((object)go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
				return;
			}
			Component c = o as Component;
			if ((object)c != null) {
				DestroyComponent(c);
				return;
			}
			o.destroyed = true;
		}

		// OnDisable for its live scripts, then its children; coroutines and Invokes of its scripts end with it.
		static void DestroyGameObject(GameObject go) {
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) Disable(c);
			foreach (Transform child in go.tr.children.ToArray()) DestroyGameObject(child.go);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			registryDirty = true;
		}

		static void DestroyComponent(Component c) {
			if (c is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Disable(c);
			c.destroyed = true;
			if ((object)c.go != null) c.go.components.Remove(c);
			registryDirty = true;
		}

		// OnDisable for a live script on its way out.
		static void Disable(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || !mb.live) return;
			mb.live = false;
			Call(mb, mb.messages.onDisable, null);
		}

		// ---- Scenes -------------------------------------------------------------------------------------

		internal static bool HasScene(string name) {
			return name != null && scenes.ContainsKey(name);
		}

		internal static float StreamProgress(string name) {
			float p;
			if (name != null && streamProgress.TryGetValue(name, out p)) return p;
			return HasScene(name) ? 1f : 0f;
		}

		internal static void QueueLoad(string name) {
			if (!HasScene(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoad = name;
		}

		// Destroys the scene's objects but the DontDestroyOnLoad ones (and what is under them), builds the
		// registered scene, then sends OnLevelWasLoaded (with the scene's index) to every active object.
		static void LoadNow(string name, bool notify) {
			foreach (GameObject go in gameObjects.ToArray()) {
				if (go.destroyed || (object)go.tr.parentT != null || go.isPrefab || go.dontDestroy) continue;
				DestroyGameObject(go);
			}
			CompactRegistry();
			Application.loadedLevelName = name;
			Time.levelLoadAt = Time.now;
			Build(scenes[name]);
			if (!notify) return;
			int index = sceneOrder.IndexOf(name);
			foreach (GameObject go in gameObjects.ToArray()) {
				if (IsLive(go)) Send(go, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
			}
		}

		// ---- Messages by name -----------------------------------------------------------------------

		internal sealed class Message {
			public MethodInfo method;
			public int parameters;
		}

		// The Unity messages the frame loop sends, looked up once per script type.
		internal sealed class MessageTable {
			public Message awake, start, update, fixedUpdate, lateUpdate, onGUI, onEnable, onDisable;
		}

		static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();
		static readonly Dictionary<(Type, string, Type), Message> messageCache = new Dictionary<(Type, string, Type), Message>();
		// Argument keys: no argument given, or a null argument.
		static readonly Type NoArg = typeof(void);
		static readonly Type NullArg = typeof(DBNull);

		static MessageTable TableOf(Type t) {
			MessageTable table;
			if (tables.TryGetValue(t, out table)) return table;
			table = new MessageTable {
				awake = FindMessage(t, "Awake", NoArg),
				start = FindMessage(t, "Start", NoArg),
				update = FindMessage(t, "Update", NoArg),
				fixedUpdate = FindMessage(t, "FixedUpdate", NoArg),
				lateUpdate = FindMessage(t, "LateUpdate", NoArg),
				onGUI = FindMessage(t, "OnGUI", NoArg),
				onEnable = FindMessage(t, "OnEnable", NoArg),
				onDisable = FindMessage(t, "OnDisable", NoArg),
			};
			tables[t] = table;
			return table;
		}

		// The method `name` on the script type: any visibility; the most-derived type that declares a fitting
		// one wins (so a hiding method hides); among its overloads the one whose single parameter takes the
		// argument, else a parameterless one. Called virtually. Null when there is none.
		static Message FindMessage(Type type, string name, Type argType) {
			var key = (type, name, argType);
			Message found;
			if (messageCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType) {
				MethodInfo best = null;
				Type bestParam = null;
				MethodInfo parameterless = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) {
						if (parameterless == null) parameterless = m;
						continue;
					}
					if (argType == NoArg || ps.Length != 1) continue;
					Type pt = ps[0].ParameterType;
					if (pt.IsByRef || pt.IsPointer) continue;
					bool fits = argType == NullArg ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsAssignableFrom(argType);
					if (fits && (best == null || bestParam.IsAssignableFrom(pt))) {
						best = m;
						bestParam = pt;
					}
				}
				MethodInfo chosen = best ?? parameterless;
				if (chosen != null) {
					found = new Message { method = chosen, parameters = chosen.GetParameters().Length };
					break;
				}
			}
			messageCache[key] = found;
			return found;
		}

		static Type ArgKey(object value, bool hasArg) {
			if (!hasArg) return NoArg;
			return value == null ? NullArg : value.GetType();
		}

		// Calls it (when there is one); an exception is logged (as Unity logs it) and the frame goes on; an
		// IEnumerator result is started as a coroutine of the script.
		static object Call(MonoBehaviour target, Message m, object arg) {
			if (m == null) return null;
			try {
				object result = m.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
					m.parameters == 0 ? null : new object[] { arg }, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) return StartCoroutine(target, routine);
				return result;
			} catch (Exception e) {
				LogException(e);
				return null;
			}
		}

		static void LogException(Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = "";
			try {
				StackFrame frame = new StackTrace(e, false).GetFrame(0);
				MethodBase at = frame == null ? null : frame.GetMethod();
				if (at != null) where = " (at " + (at.DeclaringType == null ? "" : at.DeclaringType.Name + ".") + at.Name + ")";
			} catch (Exception) {
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + where);
		}

		// To every script on the object (enabled or not) while the object is active in the scene; a broadcast
		// goes on to the object's descendants (theirs too when the object is inactive).
		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options, bool broadcast = false) {
			if (!Deliver(go, name, value, hasArg, broadcast) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
			}
		}

		static bool Deliver(GameObject go, string name, object value, bool hasArg, bool broadcast) {
			bool received = false;
			if (IsLive(go)) {
				Type argKey = ArgKey(value, hasArg);
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.destroyed) continue;
					Message m = FindMessage(mb.GetType(), name, argKey);
					if (m == null) continue;
					received = true;
					Call(mb, m, value);
				}
			}
			if (broadcast) {
				foreach (Transform child in go.tr.children.ToArray()) {
					if (Deliver(child.go, name, value, hasArg, true)) received = true;
				}
			}
			return received;
		}

		// ---- Invoke -------------------------------------------------------------------------------------

		class InvokeEntry {
			public MonoBehaviour target;
			public string name;
			public Message message;
			public double due;
			public float rate;
			public bool repeating;
			public bool cancelled;
		}

		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static void AddInvoke(MonoBehaviour target, string name, float time, float rate, bool repeating) {
			Message m = name == null ? null : FindMessage(target.GetType(), name, NoArg);
			if (m == null) {
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { target = target, name = name, message = m, due = Time.now + time, rate = rate, repeating = repeating });
		}

		internal static void CancelInvokes(MonoBehaviour target, string name) {
			foreach (InvokeEntry e in invokes) {
				if ((object)e.target == (object)target && (name == null || e.name == name)) e.cancelled = true;
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string name) {
			foreach (InvokeEntry e in invokes) {
				if ((object)e.target == (object)target && !e.cancelled && e.name == name) return true;
			}
			return false;
		}

		// Due calls in order of time; held while the object is inactive; those added meanwhile wait a frame.
		static void RunInvokes() {
			if (invokes.Count == 0) return;
			InvokeEntry[] list = invokes.ToArray();
			Array.Sort(list, (x, y) => x.due.CompareTo(y.due));
			foreach (InvokeEntry e in list) {
				if (e.cancelled) continue;
				if (e.target.destroyed) {
					e.cancelled = true;
					continue;
				}
				if (!IsLive(e.target.go) || Time.now < e.due - Epsilon) continue;
				if (e.repeating) {
					e.due += e.rate > 0 ? e.rate : 0;
					if (e.due < Time.now - e.rate) e.due = Time.now + e.rate;
				} else {
					e.cancelled = true;
				}
				Call(e.target, e.message, null);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// ---- Coroutines ---------------------------------------------------------------------------------

		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) {
				Debug.LogError("StartCoroutine: the routine is null.");
				return null;
			}
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName) {
			Message m = methodName == null ? null : FindMessage(owner.GetType(), methodName, NoArg);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.method.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Call(owner, m, null) as Coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines) {
				if ((object)co.owner == (object)owner) co.done = true;
			}
		}

		// Runs it to its next yield and sets what it waits for: game time (WaitForSeconds), else a frame
		// (`yield return 0`).
		static void Step(Coroutine co) {
			object current;
			try {
				if (co.owner.destroyed || !co.routine.MoveNext()) {
					co.done = true;
					return;
				}
				current = co.routine.Current;
			} catch (Exception e) {
				LogException(e);
				co.done = true;
				return;
			}
			co.resumeFrame = frameCount + 1;
			WaitForSeconds wait = current as WaitForSeconds;
			co.resumeTime = wait != null ? Time.now + wait.seconds : 0;
		}

		// Due coroutines; they pause while their object is inactive and end with their script.
		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) co.done = true;
				else if (IsLive(co.owner.go) && frameCount >= co.resumeFrame && Time.now >= co.resumeTime - Epsilon) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---- Log ----------------------------------------------------------------------------------------

		internal static void Write(string line) {
			log.Add(line);
			if (!quiet) Console.WriteLine(line);
		}

		static void SetDefaultLayers() {
			layers.Clear();
			layers["Default"] = 0;
			layers["TransparentFX"] = 1;
			layers["Ignore Raycast"] = 2;
			layers["Water"] = 4;
			layers["Player"] = 8;
		}
	}
}
