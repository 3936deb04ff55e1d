/*
 * Draws the animated title screen. Two copies of backgroundBackground spin behind the content, and
 * the main background zooms and spins in from the panel center. GUI.matrix is restored after each
 * layer so the transforms do not stack. The matrix is reset before ScaleGUIToHeight, and then a
 * Play button loads the Cut Scenes scene.
 */
using UnityEngine;

public class MainDelegate : MainMenuDelegate
{
	
	public GUISkin skin;
	
	public Texture background;
	public Texture backgroundBackground;
	private Rect backgroundRect = new Rect(400, 140, 512, 512 * 1.4f);
	
	public Rect playRect = new Rect(220, 800, 300, 170);
	private Rect highscoreRect = new Rect(170, 465, 200, 75);
	
	public MainMenuDelegate playDelegate;
	
	public override void RenderGUI (Rect clipRect)
	{
		GUI.skin = skin;
		
		Matrix4x4 originalMatrix = GUI.matrix;
	
		// A square copy of the clip rect (height set to width) keeps the rotating backdrop
		// centered on a square area.
		Rect backgroundRect1 = clipRect;
		backgroundRect1.height = clipRect.width;

		Matrix4x4 current = GUI.matrix;
		Vector3 center = Rectx.GetCenter(backgroundRect1);
		Vector3 rotation = new Vector3(0, 0, Time.timeSinceLevelLoad * 50);
		
		// Rotates and then scales 2x, both about the square's center, at 50 degrees per second
		// since level load.
		GUI.matrix = current * Matrix4x4x.RotateAtOrigin(center, rotation);
		GUI.matrix = GUI.matrix * Matrix4x4x.ScaleAtOrigin(Rectx.GetCenter(backgroundRect1), Vector3.one * 2);
		
		GUI.DrawTexture(backgroundRect1, backgroundBackground);
		
		GUI.matrix = originalMatrix;
		
		center = Rectx.GetCenter(backgroundRect1);
		// The second, half-transparent copy turns slower (23 degrees per second plus a 30-degree
		// offset) and breathes between scale 2.0 and 2.4.
		rotation = new Vector3(0, 0, Time.timeSinceLevelLoad * 23 + 30);
		
		GUI.matrix = originalMatrix;
		
		GUI.matrix = GUI.matrix * Matrix4x4x.RotateAtOrigin(center, rotation);
		GUI.matrix = GUI.matrix * Matrix4x4x.ScaleAtOrigin(Rectx.GetCenter(backgroundRect1), Vector3.one * (2.2f + Mathf.Sin(Time.timeSinceLevelLoad * 3) * 0.2f));
		
		Color c = new Color(1, 1, 1, 0.5f);
		GUI.color = c;
		GUI.DrawTexture(backgroundRect1, backgroundBackground);
		
		GUI.color = Color.white;
		
		GUI.matrix = originalMatrix;
		
		
		// The panel keeps a 1.4 width-to-height ratio at 80% of the clip height. For example, a
		// clip 1000 tall gives 800x1120, and on an 800-wide screen the check below shrinks it to
		// 800x571.
		clipRect.height *= 0.8f;
		clipRect.width = clipRect.height * 1.4f;
		
		//take the square clip rect, and center it horizontally
		if (clipRect.width > Screen.width)
		{
			var sizeRatio = Screen.width / clipRect.width;
			clipRect.width *= sizeRatio;
			clipRect.height *= sizeRatio;
		}
		

		clipRect.x = Screen.width / 2 - clipRect.width * 0.5f;
		
		current = GUI.matrix;
		
		
		// Intro zoom goes from 0.01 toward 1 and the spin from 720 toward 0 degrees, both about
		// the panel center. Both are driven by Mathfx.Berp with time since level load.
		GUI.matrix = current * Matrix4x4x.ScaleAtOrigin(Rectx.GetCenter(clipRect), Vector3.one * Mathfx.Berp(0.01f, 1f, Time.timeSinceLevelLoad * 2));
		
		current = GUI.matrix;
		center = Rectx.GetCenter(clipRect);
		rotation = new Vector3(0, 0, Mathfx.Berp(720, 0, Time.timeSinceLevelLoad * 1.5f));
		
		GUI.matrix = current * Matrix4x4x.RotateAtOrigin(center, rotation);
		GUI.DrawTexture(clipRect, background);
			
		// Restored so the Play button is not rotated or zoomed along with the panel.
		GUI.matrix = originalMatrix;
			

		ScaleGUIToHeight();

		
		if (GUIx.ButtonShadow(Screenx.CenterHorizontalRect(playRect), Localize.Get("Play"), "newPlay"))
		{
			SingletonScript<LoadManager>.i.Load("Cut Scenes");
		}
	}
}
