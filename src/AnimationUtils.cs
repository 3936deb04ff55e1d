/*
 * Thin wrappers that forward calls to shared manager instances. Subtitle text is broadcast to the
 * main camera's hierarchy, while the scene, menu, music and level-complete calls each go to one
 * manager.
 */
using UnityEngine;

public class AnimationUtils : MonoBehaviour {

	public void Subtitle(string subtitleString){
		Camera.main.BroadcastMessage("SetSubtitle", subtitleString);
	}

    public void ToScene(string sceneName) {
        Debug.Log("ToScene from " + gameObject.name);

        LoadManager.i.Load(sceneName);
    }
    
    public void ToMapScreen(string nothing) {
        Debug.Log("ToMapScreen from " + gameObject.name);

        // Set before ToMenu runs so the menu request already has the flag in place.
        ProgressManager.i.nextMainMenuLoadsMap = true;
		ProgressManager.i.ToMenu();
    }

    public void ToTitleScreen(string nothing) {
        Debug.Log("ToTitleScreen from " + gameObject.name);

		MusicManager.i.PauseMusic(false);
        ProgressManager.i.nextMainMenuLoadsMap = false;
		ProgressManager.i.ToMenu();
    }

	public void PauseMusic(string nothing){
		MusicManager.i.PauseMusic(true);
	}
	
	public void CompleteLevel(){
		Debug.Log("CompleteLevel from " + gameObject.name);

		LevelCompleteManager.i.LevelComplete();
	}

}
