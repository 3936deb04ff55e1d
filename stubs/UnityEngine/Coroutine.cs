// Stand-in for the Unity engine: Coroutine, a running coroutine (the host's scheduler steps it).
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		// It runs again at the first coroutine pass of a frame >= resumeFrame whose time >= resumeTime.
		internal int resumeFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
	}
}
