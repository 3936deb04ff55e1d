// Stand-in for the Unity engine: CollisionFlags, where a character controller was touched.
using System;

namespace UnityEngine {
	[Flags]
	public enum CollisionFlags {
		Below = 4
	}
}
