// Stand-in for the Unity engine: MonoBehaviour, the base of the scripts (Invoke, coroutines, print).
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		// Lifecycle: Awake has run; Start has run; OnEnable was sent and OnDisable not yet since.
		internal bool awoken;
		internal bool started;
		internal bool live;
		internal Host.MessageTable messages;

		// Calls the method by name on this component after `time` seconds of game time.
		public void Invoke(string methodName, float time) {
			Host.AddInvoke(this, methodName, time, 0f, false);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.AddInvoke(this, methodName, time, repeatRate, true);
		}

		public void CancelInvoke() {
			Host.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName) {
			Host.CancelInvokes(this, methodName);
		}

		public bool IsInvoking(string methodName) {
			return Host.IsInvoking(this, methodName);
		}

		// Runs to its first yield at once; then on the host's frames.
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) {
			return Host.StartCoroutine(this, methodName);
		}

		public void StopAllCoroutines() {
			Host.StopCoroutines(this);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}
}
