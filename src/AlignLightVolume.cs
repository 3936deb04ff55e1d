/*
 * Turns a light-volume mesh to the camera controller's shared light-volume rotation before each
 * render, and fades its tint as the camera gets close in the horizontal plane.
 */
using UnityEngine;

public class AlignLightVolume : Script
{
	private Transform trans;
	private CameraController controller;
	private Transform camera_trans;
	private Material mat;
	private Color baseColor;
	public float fadeDist = 5.0f;
	
	void Start()
	{
		Mesh m = GetComponent<MeshFilter>().mesh;
		m.bounds = new Bounds(Vector3.zero,Vector3.one/2);
		
		controller = CameraController.i;
		trans = transform;
		camera_trans = controller.transform;
		
		mat = renderer.material;
		baseColor = mat.GetColor("_TintColor");
	}
	
	void OnWillRenderObject()
	{
		trans.rotation = controller.lightVolumeRotation;
		
		Vector3 diff = camera_trans.position - trans.position;
		diff.y = 0; // we only care about xz diff
		
		// The fade scales the base color captured in Start rather than the current tint, so it
		// never compounds between frames. With fadeDist 5, a camera 2.5 units away in xz gives
		// 6.25/25 = 0.25 of the tint, and at 5 units or more it gets the full tint.
		mat.SetColor("_TintColor",baseColor*Mathf.Clamp01(diff.sqrMagnitude/(fadeDist*fadeDist)));
	}
}
