using UnityEngine;

public class OptionsDelegate : MainMenuDelegate {
    public override void RenderGUI(Rect clipRect) {	
        GUI.skin = skin;
    
        // for the background fade color
        Matrix4x4 oldMatrix = GUI.matrix;
        // The fade box is drawn with an identity matrix so it covers the real screen rather than
        // the scaled virtual area; the old matrix is put back straight after.
        GUI.matrix = Matrix4x4.identity;
        var background = new Rect(0,0,Screen.width, Screen.height);
        // this is supertacular kinda wacky -- it's a box
        // with no visible border or background, and an empty title
        // ("") so nothing's drawn.  The background comes from
        // behind it instead.
        GUI.Box(background, "", "blackFade");
        GUI.matrix = oldMatrix;
    
        // Everything after this line is laid out in the 800x600 virtual space, so the rects below
        // are in virtual units, not pixels.
        MainMenuDelegate.ScaleGUIToHeight();
        
        // this group is our uber 800x600 virtual rectangle that stretches to fit the screen.
        GUI.BeginGroup(MainMenuDelegate.CenterRect(group));
        
        GUIx.LabelShadow(topShelfRect, Localize.Get("Options"), "levelCompleteTitle");
        
        // this is our background image that everything else hangs upon.
        GUI.BeginGroup(mainBackgroundRect, mainBackground);
        
		GUIx.LabelShadow(fullScreenText, Localize.Get("Fullscreen"), labelStyle);
		GUIx.LabelShadow(soundText, Localize.Get("Sound"), labelStyle);
		
		// The toggle only changes the local copy; the screen mode is applied below when the two
		// differ, so it is set once per change rather than every frame.
		fullScreen = GUI.Toggle(fullScreenToggle, fullScreen, "", "toggleButton");
		
		Rect displayRect;
		displayRect = new Rect(onRect.x + fullScreenToggle.x, onRect.y + fullScreenToggle.y, onRect.width, onRect.height);
		GUIx.LabelShadow(displayRect, Localize.Get("ON"), "on");
		displayRect = new Rect(offRect.x + fullScreenToggle.x, offRect.y + fullScreenToggle.y, offRect.width, offRect.height);
		GUIx.LabelShadow(displayRect, Localize.Get("OFF"), "off");
		
		// Screen.fullScreen may not take effect until the next frame, so this check can log more
		// than once while the switch settles.
		if (fullScreen != Screen.fullScreen) {
			Debug.Log("Full screen changed to: " + fullScreen);
			Screen.fullScreen = fullScreen;
		}
		
		if (GUIx.ButtonShadow(resetRect, Localize.Get("Reset All Data"), "reset")) {
			SingletonScript<MainMenu>.i.LoadAreYouSure();
		}
		
		// The toggle shows "sound on", so the stored flag is inverted going in and coming out.
		ProgressManager.isSoundOff = !GUI.Toggle(soundToggle, !ProgressManager.isSoundOff, "", "toggleButton");
		
		displayRect = new Rect(onRect.x + soundToggle.x, onRect.y + soundToggle.y, onRect.width, onRect.height);
		GUIx.LabelShadow(displayRect, Localize.Get("ON"), "on");
		displayRect = new Rect(offRect.x + soundToggle.x, offRect.y + soundToggle.y, offRect.width, offRect.height);
		GUIx.LabelShadow(displayRect, Localize.Get("OFF"), "off");
		
		GUI.EndGroup();
		
		// In game there are two buttons, Done and Menu; from the main menu only Done is shown,
		// centred at playButton2.
		if (SingletonScript<MainMenu>.i.InGame()) {
	        if (GUIx.ButtonShadow(playButton, Localize.Get("Done"), "nextButton")) {
	            if (buttonClick != null) { 
	                // don't use instantiate -- badly timed pooling results in it being deactivated before it plays!
	                buttonClick.Play();
	            }
	            SingletonScript<MainMenu>.i.ReturnToPreviousDelegate();
	        }
	        if (GUIx.ButtonShadow(menuButton, Localize.Get("Menu"), "backButton")) {
	            if (buttonClick != null) { 
	                // don't use instantiate -- badly timed pooling results in it being deactivated before it plays!
	                buttonClick.Play();
	            }
	            // Set before ToMenu so the menu that loads opens on the map instead of the title.
	            SingletonScript<ProgressManager>.i.nextMainMenuLoadsMap = true;
	            SingletonScript<ProgressManager>.i.ToMenu();
	        }
		} else {
	        if (GUIx.ButtonShadow(playButton2, Localize.Get("Done"), "nextButton")) {
	            if (buttonClick != null) { 
	                // don't use instantiate -- badly timed pooling results in it being deactivated before it plays!
	                buttonClick.Play();
	            }
	            SingletonScript<MainMenu>.i.ReturnToPreviousDelegate();
	        }
		}
        
        GUI.EndGroup();
    }
	
    public GUISkin skin;

	/// <summary>
	/// Centres the 660x396 panel in 800x600: (780-640)/2 = 70 across and (580-376)/2 = 102 down.
	/// </summary>
	Rect group  = new Rect((800 - 20 - (660 - 20))/2, (600 - 20 - (396 - 20))/2, 660, 396);
  	
    public Texture mainBackground;
    Rect mainBackgroundRect = new Rect(0,0,660,396);
    Rect topShelfRect = new Rect(0,28,660,40); 
    /// <summary>
    /// The ON/OFF rects are offsets added to each toggle's position; width and height are zero, so
    /// the labels rely on their style to draw.
    /// </summary>
    Rect onRect = new Rect(60, 0, 0, 0);
    Rect offRect = new Rect(85, 0, 0, 0);
    Rect playButton	= new Rect(372,330,300,46);
    Rect playButton2	= new Rect(187,330,300,46);
    Rect menuButton	= new Rect(557,330,300,46);
    Rect fullScreenText		= new Rect(62,139,200,25);
    Rect soundText		= new Rect(347,139,200,25);
    Rect fullScreenToggle	= new Rect(62,163,60,35);
    Rect soundToggle	= new Rect(347,163,60,35);
    Rect resetRect = new Rect(190,213,280,26);
    
    string labelStyle = "levelSelectorText";
    
    bool fullScreen;
    
    public void Awake() {
    	fullScreen = Screen.fullScreen;
    }
}
