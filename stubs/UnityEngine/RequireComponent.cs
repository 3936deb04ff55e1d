// Stand-in for the Unity engine: RequireComponent, a component that AddComponent adds first when missing.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal Type type;

		public RequireComponent(Type requiredComponent) {
			type = requiredComponent;
		}
	}
}
