/*
 * Draws the level-complete screen from LevelCompleteManager results. RenderGUI picks gold, silver
 * or gray trophy textures for orbs, music and time, and lays them out in a row next to a two-row
 * grid of goal captions. Below that it shows the collected count and the time. Done flags the next
 * menu load to open the map, updates completed-level data, then either loads a special last level
 * or returns to the menu. Retry reloads the current scene.
 */
using UnityEngine;

public class EndLevelDelegate : MainMenuDelegate
{
	public GUISkin skin;
	
	/// <summary>
	/// The width 896+120+15 = 1031 covers the background, which starts at x 120 and ends at 1016,
	/// plus 15 more.
	/// </summary>
	public Rect group = new Rect(-508, -300, 896+120+15, 600);
	
	public Texture mainBackground;
	private Rect mainBackgroundRect = new Rect(120, 15, 896, 580);
	
	private Rect topShelfRect = new Rect(0f, 30f, 512f, 512f);
		
	
	private Rect playButton = new Rect(55, 360 * 4.3f / 5f - 75, 350, 75);
	private Rect menuButton = new Rect(728 - 490 - 55, 360 * 4.3f / 5f - 75, 340, 75);
	private Rect submitScoreButton = new Rect(130, 348 * 4.8f / 6f - 64f / 2f, 320, 64);

	public Texture grayTrophyBadge;
	public Texture grayTrophyGear;
	public Texture grayTrophyTime;
	public Texture grayTrophyMusic;
	
	public Texture silverTrophyBadge;
	public Texture goldTrophyBadge;
	
	public Texture silverTrophyGear;
	public Texture goldTrophyGear;
	
	public Texture silverTrophyTime;
	public Texture goldTrophyTime;
	
	public Texture goldTrophyMusic;
	
	/// <summary>
	/// First of three trophy slots. The next two step right by width plus spacing, giving x = 650,
	/// 785 and 920.
	/// </summary>
	private Rect trophy1Rect = new Rect(650, 145, 120, 120);
	private float trophySpacing =  15f;
	
	/// <summary>
	/// Top-left cell of a 3x2 caption grid. Columns sit at x = 420, 610 and 800 (width 170 plus
	/// goalTextSpacing 20), and rows at y = 155 and 255.
	/// </summary>
	public Rect goalText = new Rect(420, 155, 170, 100);
	public float goalTextSpacing = 20f;
	
	/// <summary>
	/// Stat titles have zero width. The value label under each one sits at y = 431+80-3 = 508.
	/// </summary>
	private Rect badgeRect = new Rect(130, 431, 0, 80);
	private Rect timeRect = new Rect(290, 431, 0, 80);
	public Rect scoreRect = new Rect(600, 431, 0, 80);
	
	public MainMenuDelegate playDelegate;
	
	
	
	public override void RenderGUI(Rect clipRect)
	{
		GUI.skin = skin;
		
		ScaleGUIToHeight();
		
		LevelCompleteManager man = SingletonScript<LevelCompleteManager>.i;
		
		var collected = man.collected;
		var time = man.time;
		
		
		
		// Perry plays for badges and the other character for gears. orbBadge is tested first, so
		// gold wins even when orbSilver is also set; gray is used only when neither is set.
		Texture badge = null;
		if (SingletonScript<PlayerController>.i.isPerry())
		{
			if (man.orbBadge)
			{
				badge = goldTrophyBadge;
			} else if (man.orbSilver)
			{
				badge = silverTrophyBadge;
			} else {
				badge = grayTrophyBadge;
			}
		} else {
			if (man.orbBadge)
			{
				badge = goldTrophyGear;
			} else if (man.orbSilver)
			{
				badge = silverTrophyGear;
			} else {
				badge = grayTrophyGear;
			}
		}
		
		// Music has no silver tier: it is gold when collectableBadge is set and gray otherwise.
		Texture music = man.collectableBadge ? goldTrophyMusic : grayTrophyMusic;
		
		Texture timeBadge = null;
		
		// Time follows the same order as orbs: timeBadge gives gold, else timeSilver gives silver,
		// else gray.
		if (man.timeBadge)
		{
			timeBadge = goldTrophyTime;
		} else if (man.timeSilver)
		{
			timeBadge = silverTrophyTime;
		} else {
			timeBadge = grayTrophyTime;
		}
		
		// The gold and silver target times come from GameManager and are formatted by
		// Utility.toMinuteSubSeconds for the right-hand caption column.
		string goldTime = Utility.toMinuteSubSeconds(SingletonScript<GameManager>.i.bonusTime);
		string silverTime = Utility.toMinuteSubSeconds(SingletonScript<GameManager>.i.bonusTimeSilver);
		
		GUI.BeginGroup(CenterRect(group));
		
		
		
			//blue title shelf with title language
		GUIx.LabelShadow(topShelfRect, SingletonScript<PlayerController>.i.isPerry() ? Localize.Get("Good Work Agent P!") :  Localize.Get("Great Job, Ferb!"), "levelCompleteTitle");
			
		
			GUI.BeginGroup(mainBackgroundRect, mainBackground);
				if (badge != null) GUI.DrawTexture(trophy1Rect, badge);
				
				Rect o;
				if (music != null) 
				{
					o = new Rect(trophy1Rect.x + trophy1Rect.width + trophySpacing, trophy1Rect.y, trophy1Rect.width, trophy1Rect.height);
					GUI.DrawTexture(o, music);
				}
				
				Rect t;
				if (timeBadge != null) {
					t = new Rect(trophy1Rect.x + (trophy1Rect.width + trophySpacing) * 2, trophy1Rect.y, trophy1Rect.width, trophy1Rect.height);
					GUI.DrawTexture(t, timeBadge);
				}
				
				GUIx.LabelShadow(goalText, Localize.Get( "80%"), "silverGoal");
				// The gold row sits one caption height below the silver row in each column. For
				// example, 155 + 100 gives y 255.
				Rect gold = new Rect(goalText.x, goalText.y + goalText.height, goalText.width, goalText.height);
				GUIx.LabelShadow(gold, Localize.Get("100%"), "goldGoal");
				
				Rect music_text = new Rect(goalText.x + goalText.width + goalTextSpacing, goalText.y, goalText.width, goalText.height);
				GUIx.LabelShadow(music_text, Localize.Get("Hidden"), "musicGoal");
				
				Rect music_text_two = new Rect(goalText.x + goalText.width + goalTextSpacing, goalText.y + goalText.height, goalText.width, goalText.height);
				GUIx.LabelShadow(music_text_two, Localize.Get("Music"), "musicGoal");
				
				Rect time_text = new Rect(goalText.x + 2 * (goalText.width + goalTextSpacing), goalText.y, goalText.width, goalText.height);
				GUIx.LabelShadow(time_text, silverTime, "silverGoal");
				
				Rect time_text_two = new Rect(goalText.x + 2 * (goalText.width + goalTextSpacing), goalText.y + goalText.height, goalText.width, goalText.height);
				GUIx.LabelShadow(time_text_two, goldTime, "goldGoal");
				
				
				GUIx.LabelShadow(badgeRect, SingletonScript<PlayerController>.i.isPerry() ? Localize.Get("Badges Collected") : Localize.Get("Gears Collected"), "statTitle");
				Rect badgeNum = new Rect(badgeRect.x, badgeRect.y + badgeRect.height - 3f, badgeRect.width, badgeRect.height);
				GUIx.LabelShadow(badgeNum, collected, "stat");
				
				GUIx.LabelShadow(timeRect, Localize.Get("Time"), "statTitle");
				Rect timeNum = new Rect(timeRect.x, timeRect.y + timeRect.height - 3f, timeRect.width, timeRect.height);
				GUIx.LabelShadow(timeNum, time, "stat");
			GUI.EndGroup();
			
				
			if (GUIx.ButtonShadow(playButton, Localize.Get("Done"), "nextButton"))
			{
				// Set before any branch, so the next Main Menu load opens on the map whichever way
				// this press exits. MainMenu reads this flag and clears it on its first OnGUI.
				SingletonScript<ProgressManager>.i.nextMainMenuLoadsMap = true;

				// Stays false unless a special last level is named and, for wave levels, the
				// matching finishedWave check passes. False sends the player back to the menu.
				var letGo = false;

				// This must get called before 'finishedWave1 and 'finishedWave2' is called
				MapDelegate.calculateCompletedLevels(null);

				//done is clicked
				if(SingletonScript<GameManager>.i.specialLastLevel != null && SingletonScript<GameManager>.i.specialLastLevel != "")
				{
					// A wave-ending special level plays only when MapDelegate reports that wave
					// finished. For example, with specialLastLevelOfWave1 set and finishedWave1()
					// false, the press falls through to ToMenu.
					if(SingletonScript<GameManager>.i.specialLastLevelOfWave1)
					{
						letGo = MapDelegate.finishedWave1();
					} else if (SingletonScript<GameManager>.i.specialLastLevelOfWave2) {
						letGo = MapDelegate.finishedWave2();
					} else {
						//special last level, but not wave level, so we can allow end cutscene to be played
						letGo = true;
					}
				
				}
				
				if(letGo)
				{
					SingletonScript<GameManager>.i.PauseOff();
					
					// specialLastLevel is used directly as the scene name to load. PauseOff runs
					// first in both branches, so neither exit leaves the game paused.
					SingletonScript<LoadManager>.i.Load(SingletonScript<GameManager>.i.specialLastLevel);
				} else {
					SingletonScript<GameManager>.i.PauseOff();
					SingletonScript<ProgressManager>.i.ToMenu();
				}
			}
			
			if (GUIx.ButtonShadow(menuButton, Localize.Get("Retry"), "backButton"))
			{
				// Retry reloads the current scene from the start, unpaused like Done.
				SingletonScript<GameManager>.i.PauseOff();
				SingletonScript<LoadManager>.i.Load(Application.loadedLevelName);
			}
				
		GUI.EndGroup();
	}
}
