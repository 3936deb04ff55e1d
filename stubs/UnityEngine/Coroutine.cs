// Stand-in for the Unity engine: Coroutine, a running coroutine (the host's scheduler steps it).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		// It runs again at the first coroutine pass of a frame >= resumeFrame whose time >= resumeTime.
		internal int resumeFrame;
		internal double resumeTime;
		// A coroutine it waits for; it is resumed when that one ends.
		internal Coroutine waitingOn;
		internal List<Coroutine> waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
	}
}
