// Stand-in for the Unity engine: LayerMask, a bit mask of layers; layer names come from the host.
namespace UnityEngine {
	public struct LayerMask {
		int mask;

		public static implicit operator int(LayerMask mask) {
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal) {
			LayerMask m;
			m.mask = intVal;
			return m;
		}

		// -1 for a name the host has not given (Host.SetLayer; "Player" is 8).
		public static int NameToLayer(string layerName) {
			int layer;
			if (layerName != null && Host.layers.TryGetValue(layerName, out layer)) return layer;
			return -1;
		}
	}
}
