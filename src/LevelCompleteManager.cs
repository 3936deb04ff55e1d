using System;
using UnityEngine;

// This script checks the conditions for the level complete script to 
//   1) Call the Win Condition (including stopping music, sound effects, camera, etc.)
//   2) Save general information about the level to aid the main menu in upating hud (in this case, more like nothing else needs to know)
//	 3) Save the score to PlayerPrefs for use loading overhead in now-completed levels for overhead
//   4) Record details about the scores on the Level Finished Window
// Related classes and non-base objects, such as CameraController, AnyGui, etc, can and do also do stuff when level complete gets called.
public class LevelCompleteManager : SingletonScript<LevelCompleteManager> {
	bool complete;   // we should only win once, so this will prevent us from being wronged.
	public float elapsedGameTime = 0f;

	// HUD stuff	
	[HideInInspector]
	public bool timeBadge;
	[HideInInspector]
	public bool timeSilver;
	[HideInInspector]
	public bool orbBadge;
	[HideInInspector]
	public bool orbSilver;
	[HideInInspector]
	public bool collectableBadge;
	[HideInInspector]
	public String time;
	[HideInInspector]
	public String collected;
	[HideInInspector]
	public String score;
	public AudioOrSpeechCrumb winLevel;  // sounc that plays when you win.  I use this instead of building it in, or adding to many more interfaces, or whatever.
	public MainMenuDelegate endLevelDelegate;   // the delegate to show on level complete (main menu with thing expanded)

	public void Start() {
		MainMenu mainMenu = Script.GetComponentFrom<MainMenu>(this);
		mainMenu.GUIOff();
	}
		
	public void LevelComplete () {
		// Later calls return here, so the pause toggle and the save happen only once.
		if (complete)  // you can't lose!  Crazy things might happen if you call Win multiple times.
			return;
		
		// stuff from system object types like our PlayerController
		winLevel.Play();  // switch to a zen song -- this is first in case .Play() falls over.  Also, I made Play() optionally pass control to SpeechManager, so this is even technically possible if something was added as the event win song.
		PlayerController.i.SilenceSounds();  // lock player
		// TogglePause flips the state, so this call pauses only if the game was running.
		GameManager.i.TogglePause ();  // pauses the whole scene to win the level
		complete = true;
		
		// copy data to local values, so Hud can get to it
		elapsedGameTime = GameManager.i.elapsedGameTime;
		orbSilver = OrbManager.i.Found80Percent();
		orbBadge = OrbManager.i.FoundAllOrbs();
		// This uses the same one-second slack as PersistantData.timeTrophy, so the HUD and the
		// saved trophy agree.
		timeSilver = GameManager.i.elapsedGameTime <= GameManager.i.bonusTimeSilver+1f;
		timeBadge = GameManager.i.elapsedGameTime <= GameManager.i.bonusTime+1f;
		
		time = Utility.toMinuteSeconds(GameManager.i.elapsedGameTime);
		collected = OrbManager.i.OrbString();
		// The base is 200, plus 300 for the song and 100 per orb, plus 100 per whole second left
		// under the gold time. For example, with the song, 5 orbs, gold at 90 and 62.7s:
		// 200+300+500+2700 = 3700.
		int theScore = (200) + (collectableBadge ? 300 : 0) + (100 * OrbManager.i.Orbs()) + Mathf.Max(0, ((int)(GameManager.i.bonusTime - elapsedGameTime) * 100));
		score = theScore.ToString();

		MainMenu main = Script.GetComponentFrom<MainMenu>(this);
		main.currentDelegate = endLevelDelegate;
		
		// The silver and gold times are passed every time, so saved thresholds follow the current
		// level design.
		PersistantData.SetForLevel(Application.loadedLevelName, collectableBadge, GameManager.i.elapsedGameTime, GameManager.i.bonusTimeSilver, GameManager.i.bonusTime, OrbManager.i.Orbs(), OrbManager.i.totalOrbCount, theScore);
	}
	
	public void GotCollectable() {
		collectableBadge = true;
		// The song is saved right away, so it stays earned even if the level isn't finished.
		PersistantData.SetJustMusicForLevel(Application.loadedLevelName, collectableBadge);  // update PlayerPrefs
	}
		
}
