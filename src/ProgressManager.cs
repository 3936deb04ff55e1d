/*
 * Finds which Level contains the loaded scene, keeps a persisted mute preference, and passes menu
 * and replay requests to LoadManager.
 */
using UnityEngine;

public class ProgressManager : SingletonScript<ProgressManager> 
{
	public Level[] levels;

	Level currentLevel;

	public bool nextMainMenuLoadsMap;

	static bool soundOff;
	public static bool isSoundOff { 
		get{
			return soundOff;
		}
		// Pausing and zeroing the AudioListener silences everything, and the stored preference
		// lets OnEnable restore it.
		set {
			soundOff = value;

			AudioListener.pause = soundOff;
			AudioListener.volume = soundOff ? 0 : 1;
			PlayerPrefs.SetInt("PreferenceMute", value ? 1 : 0);
		}
	}


	public void OnEnable() {

		string sceneName = Application.loadedLevelName;

		isSoundOff = PlayerPrefs.GetInt("PreferenceMute") == 1;
		
		currentLevel = null;
		// Checks every scene name of every level; if a name repeats, the last match wins.
		foreach(Level level in levels) {
			foreach (string s in level.sceneNames) {
				if (sceneName == s) {
					Debug.Log("Identified " + s + " as " + sceneName + " inside level " + level.name);
					currentLevel = level;
					level.setCurrent(s);
				}
			}
		}

		if (currentLevel == null) {
			// this is the main menu
			return;
		}

		Debug.Log ("Current level identified as " + currentLevel.name + " with puzzle scene: " + currentLevel.CurrentScene());
	}

	public void ToMenu () {
		LoadManager.i.Load("Main Menu");
	}

	public void Replay () {
		Debug.Log("replaying level: " + currentLevel.name);
		// Loads by the Level's name, not by the current scene's name.
		LoadManager.i.Load(currentLevel.name);
	}

	public void Update () {

	}

}
