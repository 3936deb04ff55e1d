/*
 * Draws a 100-pixel button at (100, 100) that loads a fixed scene through LoadManager.
 */
using UnityEngine;

public class NextScene : MonoBehaviour {
	
	public void OnGUI()
	{
		Rect rect = new Rect(100,100,100,100);
        if(GUI.Button (rect, "Load next scene"))
		{
			SingletonScript<LoadManager>.i.Load ("Ferb_W2_L1");
		}
    }
}
