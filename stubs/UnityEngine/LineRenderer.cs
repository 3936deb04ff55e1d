// Stand-in for the Unity engine: LineRenderer, which keeps the positions it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		internal Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}
}
