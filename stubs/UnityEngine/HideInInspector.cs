// Stand-in for the Unity engine: HideInInspector, an editor-only field attribute.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
