/*
 * Shows a confirmation pop-up over a dark fade that either wipes all saved PlayerPrefs or backs
 * out. RenderGUI applies the skin and height scaling, then draws the title and prompt inside a
 * group placed by CenterRect. The Cancel button closes the pop-up through
 * MainMenu.ReturnToPreviousDelegate. The Delete button clears every PlayerPrefs key and reloads
 * the Main Menu scene.
 */
using UnityEngine;

public class AreYouShureDelegate : MainMenuDelegate
{
	public GUISkin skin;
	
	private Rect group = new Rect(-448, -300, 896+15, 600);
	
	public Texture mainBackground;
	private Rect mainBackgroundRect = new Rect(15, 15, 440, 300);
	
	private Rect topShelfRect = new Rect(0f, 30, 512, 512);
	
	
	/// <summary>
	/// Despite its name, this rect holds the Cancel button. Its y works out to 360*4.3/5-75 =
	/// 234.6, the same as the other button.
	/// </summary>
	private Rect deleteButton = new Rect(55f, 360 * 4.3f / 5f - 75, 340, 75);
	/// <summary>
	/// Holds the Delete button, at x = 728-490-55 = 183.
	/// </summary>
	private Rect cancelButton = new Rect(728f -490f - 55, 360 * 4.3f / 5f - 75, 340, 75);
	
	
	private Rect fullScreenText = new Rect(30f, 187, 370, 100);
	private Rect soundText = new Rect(30f, 237, 370, 100);
	
	private Rect fullScreenToggle = new Rect(730 - 601, 185, 45, 45);
	private Rect soundToggle = new Rect(730 - 601, 235, 45, 45);
	
	private string labelStyle = "resetStyle";
	
	
	public override void RenderGUI(Rect clipRect)
	{
		GUI.skin =skin;
		
		ScaleGUIToHeight();
		
		// Drawn before BeginGroup, so the fade covers the scaled screen rather than just the
		// dialog.
		Rect fadeOut = new Rect(0, 0, 1920, 1200);
		
		//add a transparent black background box	
		GUI.Box(fadeOut, "", "blackFade");
		
		GUI.BeginGroup(CenterRect(group));
		
			//blue title shelf with title language
			GUIx.LabelShadow(topShelfRect, Localize.Get("Reset"), "levelCompleteTitle");
		
			GUI.BeginGroup(mainBackgroundRect, mainBackground);
				// Coordinates inside BeginGroup are relative to mainBackgroundRect, so the prompt
				// fills the whole background.
				Rect promptRect = new Rect(0, 0, mainBackgroundRect.width, mainBackgroundRect.height);
				GUIx.LabelShadow(promptRect, Localize.Get("ARE YOU SURE? THIS WILL DELETE ALL OF YOUR PROGRESS."), labelStyle);
			GUI.EndGroup();
		
			
			if (GUIx.ButtonShadow(deleteButton, Localize.Get("Cancel"), "nextButton"))
			{
				if (buttonClick != null) buttonClick.Play();
				SingletonScript<MainMenu>.i.ReturnToPreviousDelegate();
			}
			
			if (GUIx.ButtonShadow(cancelButton, Localize.Get("Delete"), "backButton"))
			{
				if (buttonClick != null) buttonClick.Play();
				// Removes every PlayerPrefs key, then reloads the Main Menu scene instead of just
				// closing the pop-up.
				PlayerPrefs.DeleteAll();
				SingletonScript<LoadManager>.i.Load("Main Menu");
			}
				
		GUI.EndGroup();
		
	}
}
