/*
 * On each GUI pass, draws the subtitle box with the chosen skin and style, scaled to screen height
 * and centred horizontally.
 */
using UnityEngine;

public class PermanentSubtitle : MonoBehaviour {
	public GUISkin skin;
	
	public Rect subtitleRect;
	
	public string subtitleString;
	public string subtitleStyle;
	
	
	void OnGUI () 
	{
		GUI.skin = skin;
		
		MainMenuDelegate.ScaleGUIToHeight();
		
		GUI.Box(MainMenuDelegate.CenterHorizontally(subtitleRect), subtitleString, subtitleStyle);
	}
}
