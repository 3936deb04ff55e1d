// Stand-in for the Unity engine: Shader, with the global shader properties kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		internal static Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
			globalMatrices[propertyName] = mat;
		}
	}
}
