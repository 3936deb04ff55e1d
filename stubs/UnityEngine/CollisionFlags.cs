// Stand-in for the Unity engine: CollisionFlags, where a character controller was touched.
using System;

namespace UnityEngine {
	[Flags]
	public enum CollisionFlags {
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
