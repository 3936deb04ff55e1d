// Stand-in for the Unity engine: Camera, which keeps its settings and draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		Matrix4x4 m_Projection;
		bool m_CustomProjection;

		// The first enabled camera on an active object tagged "MainCamera", or null.
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					var cam = (Camera)o;
					if (cam.enabled && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		// Nothing renders here, so the camera "rendering now" is the main camera.
		public static Camera current
		{
			get { return main; }
		}

		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float orthographicSize { get; set; } = 5f;

		public RenderTexture targetTexture { get; set; }

		// A perspective projection from fieldOfView and the screen's aspect (far plane 1000) until one is set.
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_CustomProjection)
					return m_Projection;
				float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
				float near = nearClipPlane;
				float far = 1000f;
				float f = 1f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				var m = new Matrix4x4();
				m[0] = f / aspect;
				m[5] = f;
				m[10] = (far + near) / (near - far);
				m[11] = -1f;
				m[14] = 2f * far * near / (near - far);
				return m;
			}
			set
			{
				m_Projection = value;
				m_CustomProjection = true;
			}
		}

		// World to camera space, which looks down -z as in OpenGL.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.localToWorldMatrix.inverse; }
		}

		public void Render()
		{
		}
	}
}
