/*
 * Singleton that runs the menu as swappable delegates. Each OnGUI draws currentDelegate, then an
 * optional popUpDelegate on top, then the options and music buttons. The Load methods open pop-ups
 * and, when a GameManager exists, pause its clock and lock player input; ReturnToPreviousDelegate
 * clears the pop-up and undoes both. On its first OnGUI it may switch straight to the map
 * delegate.
 */
using UnityEngine;

public class MainMenu : SingletonScript<MainMenu>
{
	public bool debugRatioRender = false;
	
	public float debugRatioOverScaling = 1;
	
	public MainMenuDelegate startingDelegate;
	public MainMenuDelegate mapDelegate;
	public MainMenuDelegate optionsDelegate;
	public MainMenuDelegate mp3Delegate;
	public MainMenuDelegate splashScreenDelegate;
	
	public MainMenuDelegate areYouSureDelegate;
	
	[HideInInspector] public MainMenuDelegate currentDelegate;
	private MainMenuDelegate previousDelegate;
	
	/// <summary>
	/// Non-null means a pop-up is open. It is drawn over currentDelegate and keeps input events
	/// from reaching it.
	/// </summary>
	[HideInInspector] public MainMenuDelegate popUpDelegate;
	
	public GUISkin skin;
	
	/// <summary>
	/// 200 / 3 is integer division, so both heights are 66.
	/// </summary>
	private Rect optionsRect = new Rect(20, 885, 100, 200 / 3);
	private Rect musicRect = new Rect(20, 835, 100, 200 / 3);
	
	public bool inGame = false;
	
	private bool inited = false;
	
	public void SetDelegate(MainMenuDelegate theDelegate)
	{
		currentDelegate = theDelegate;
	}
	
	protected void Start()
	{
		currentDelegate = startingDelegate;
	}
	
	/// <summary>
	/// Letterboxes rect to the given ratio and renders currentDelegate inside it. For example, a
	/// 1920x540 half screen at 4/3 has w/h = 3.56 &gt; 1.33, so w = 540*4/3 = 720 and x =
	/// (1920-720)/2 = 600. The rect is multiplied by debugRatioOverScaling while GUI.matrix is
	/// scaled by its inverse.
	/// </summary>
	private void ClipAndRender (Rect rect, float ratio)
	{
		var overScale = debugRatioOverScaling;
		var mod = 1 / overScale;
		
		//undo any dangling transformations
		GUI.matrix = Matrix4x4.Scale(new Vector3(mod, mod, mod));
		
		float x = 0,y = 0, w = rect.width, h = rect.height;
		
		if (w / h > ratio)
		{
			//width is extra
			w = h * ratio;
			x = (rect.width - w) / 2;
		} else {
			//height is extra
			h = w / ratio;
			y = (rect.height - h) / 2;
		}
		
		Rect newRect = new Rect((rect.x + x) * overScale, (rect.y + y) * overScale, w * overScale, h * overScale);
		
		GUI.BeginGroup(newRect);
		
		var rendered = currentDelegate;
		var simpleRendered = new Rect(0, 0, newRect.width, newRect.height);
		rendered.RenderGUI(simpleRendered);
		
		// Reset so any matrix the delegate set does not carry into the second ClipAndRender call
		// or the pop-up.
		GUI.matrix = Matrix4x4.identity;
		
		GUI.EndGroup();
		
	}
	
	public bool IsPopUpOpen()
	{
		return popUpDelegate != null;
	}
	
	protected void OnGUI()
	{
		// Runs once. When nextMainMenuLoadsMap is set, the menu opens on the map with its default
		// highlight, and the flag is cleared so it fires only once.
		if (!inited)
		{
			inited = true;
			if (ProgressManager.i.nextMainMenuLoadsMap)
			{
				currentDelegate = mapDelegate;
				ProgressManager.i.nextMainMenuLoadsMap = false;
				((MapDelegate)mapDelegate).DefaultHighlight();
			}
		}
		
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		
		
		if(currentDelegate != null)
		{
			var rect1 = new Rect(0, 0, rect.width, rect.height / 2);
			var rect2 = new Rect(0, rect.height / 2, rect.width, rect.height / 2);
			
			if (Event.current.type == EventType.Repaint || popUpDelegate == null) //so that we dont want to click through an alert
			{
				// The debug mode renders the top half letterboxed to 4:3 and the bottom half to
				// 16:9, for side-by-side layout checks.
				if (debugRatioRender)
				{
					ClipAndRender(rect1, 4f/3f);
					
					ClipAndRender(rect2, 16/9f);
				} else {
					currentDelegate.RenderGUI(rect);
				}
			}
		}
		
		
		
		
		// Drawn after the current delegate so it sits on top, and it gets every event type.
		if (popUpDelegate) popUpDelegate.RenderGUI(rect);
		
		GUI.skin = skin;
		
		MainMenuDelegate.ScaleGUIToHeight();
		
		// The buttons are hidden only while the splash screen is current. They are drawn last, so
		// they stay above any pop-up.
		if (currentDelegate == null || currentDelegate != splashScreenDelegate)
		{
			if (GUI.Button(MainMenuDelegate.LockRight(optionsRect), "", "options"))
			{
				LoadOptions();
			}
			
			if (GUI.Button(MainMenuDelegate.LockRight(musicRect), "", "music"))
			{
				LoadMp3Player();
			}
		}
	}
	
	public void LoadOptions()
	{
		// Pause and input lock apply only when a GameManager exists, so on the plain menu this
		// just opens the pop-up.
		if (GameManager.Exists())
		{
			GameManager.i.clockPaused = true;
			PlayerController.i.inputLocked = true;
		}
		Debug.Log("Loading options screen");
		LoadReplacementDelegate(optionsDelegate);
	}
	
	public void LoadAreYouSure()
	{
		if (GameManager.Exists())
		{
			GameManager.i.clockPaused = true;
			PlayerController.i.inputLocked = true;
		}
		Debug.Log("Loading options screen");
		LoadReplacementDelegate(areYouSureDelegate);
	}
	
	public void LoadMp3Player()
	{
		if (GameManager.Exists())
		{
			GameManager.i.clockPaused = true;
			PlayerController.i.inputLocked = true;
		}
		Debug.Log("Loading mp3 player screen");
		LoadReplacementDelegate(mp3Delegate);
	}
	
	/// <summary>
	/// Acts as a toggle: asking for the pop-up already open closes it. Any other delegate replaces
	/// the open pop-up without unpausing anything.
	/// </summary>
	public void LoadReplacementDelegate(MainMenuDelegate newDelegate)
	{
		
		//if it is currently the delegate, then switch back
		if (popUpDelegate == newDelegate)
		{
			ReturnToPreviousDelegate();
			return;
		}
		
		popUpDelegate = newDelegate;
	}
	
	public bool InGame()
	{
		return inGame;
	}
	
	/// <summary>
	/// Leaves the clock paused and input locked while a cutscene is playing.
	/// </summary>
	public void GUIOff()
	{
		currentDelegate = null;
		
		if (GameManager.Exists() && !SingletonScript<CutsceneManager>.i.isPlaying())
		{
			GameManager.i.clockPaused = false;
			PlayerController.i.inputLocked = false;
		}
	}
	
	/// <summary>
	/// Only clears the pop-up and leaves currentDelegate unchanged. Unlike GUIOff, it unpauses and
	/// unlocks input even during a cutscene.
	/// </summary>
	public void ReturnToPreviousDelegate()
	{
		popUpDelegate = null;
		
		if (GameManager.Exists())
		{
			GameManager.i.clockPaused = false;
			PlayerController.i.inputLocked = false;
		}
	}
}
