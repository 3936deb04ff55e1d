/*
 * Each frame, grows an orthographic camera's size in proportion to screen height once the height
 * passes a threshold.
 */
using UnityEngine;

public class CutsceneResize : MonoBehaviour
{
	public float defaultOrthographicSize = 4.0f;
	public float constant = 1.0f;
	public float maxScreenHeight = 500.0f;
	
	void Update ()
	{
		if(Screen.height > maxScreenHeight)
		{
			// At 1000 px with the defaults, the size is 4 * 1 * (1000/500) = 8.
			gameObject.camera.orthographicSize = defaultOrthographicSize*constant*(Screen.height/maxScreenHeight);
		}
		else
		{
			gameObject.camera.orthographicSize = defaultOrthographicSize;
		}
	}
}
