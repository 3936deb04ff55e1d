using UnityEngine;

public class Franimation : Script {
		
	//A simple script to keep track of which sound clip to play next
	
	//This script is usually applied to Animation Frames.
	//Animation Frames may also have a NextFrame or DestroyFrame function
	//which they can use to progress themselves.
	//DestroyFrame should be run during the LAST frame of a cutscene.
	//It will destroy all the animation frames in the cutscene and allow an upcoming
	//function to run. Usually it is used with Subtitle.
	
	public AudioCrumb[] sounds;
	private int soundIndex = 0;
	public bool ClickToSkip = true;
	
	//Sound functions, please refer to the sound script for more details.
	public void PlaySound( float randomNumber){
		PlaySoundByID(soundIndex);
		soundIndex ++;
	}
	
	public void PlaySoundByID(float id){
		// Plays at this transform when an AudioListener sits on this object, otherwise plain Play.
		// The float id is truncated, so 2.9 plays index 2.
		if (GetComponent<AudioListener>() != null){
			sounds[(int)id].PlayAt(transform);
		}
		else{
			sounds[(int)id].Play();
		}
	}
	public void PlaySoundByIDAtActiveCamera(float id){
		sounds[(int)id].PlayAtActiveCamera();
	}
	public void PlaySoundByIDAsSpeech(float id){
		SingletonScript<SpeechManager>.i.Play(sounds[(int)id].clip);
	}
	
	//Instantiates another frame into the sequence
	//Should be run at the END of a frame.
	public void NextFrame(GameObject nextFrame){
		// Frames always spawn at (15, 0, 0), not at this frame's position.
		Instantiate(nextFrame, new Vector3(15, 0, 0), Quaternion.identity);
	}
	
	//Destroys the animation frame regardless.
	//NEVER, NEVER called in a scene with a player, unless it is the LAST frame
	//Or unless it is too late in an existing animation sequence to Jump the
	//game back to what it should be doing.
	public void DestroyFrame(GameObject frame){
		// The argument is ignored. Only this object is destroyed.
		Destroy(gameObject);
	}
	
	public void Subtitle(string subtitleString){
		Camera.main.BroadcastMessage("SetSubtitle", subtitleString);	//There really only should be one sub controller in the scene.
	}
	
	public void LargeSubtitle(string subtitleString){
		Camera.main.BroadcastMessage("SetLargeSubtitle", subtitleString);	//There really only should be one sub controller in the scene.
	}
	
	public void ToScene(string sceneName){
        Debug.Log("ToScene " + sceneName + " from " + gameObject.name);
		SingletonScript<LoadManager>.i.Load(sceneName);
	}
	
	/// <summary>
	/// The string argument is ignored. Music is unpaused and the map flag is set before ToMenu
	/// runs.
	/// </summary>
	public void ToMapScreen(string nothing){
		SingletonScript<MusicManager>.i.PauseMusic(false);
		SingletonScript<ProgressManager>.i.nextMainMenuLoadsMap = true;
		SingletonScript<ProgressManager>.i.ToMenu();
	}
	public void ToTitleScreen(string nothing){
		SingletonScript<MusicManager>.i.PauseMusic(false);
		SingletonScript<ProgressManager>.i.nextMainMenuLoadsMap = false;
		SingletonScript<ProgressManager>.i.ToMenu();
	}
	
	public void PauseMusic(string nothing){
		SingletonScript<MusicManager>.i.PauseMusic(true);
	}
	
	public void Update () {
		// Any key jumps straight to the map screen, not to the next frame.
		if (ClickToSkip && Input.anyKeyDown){
			ToMapScreen ("");
		}
	}
	
	public void BlockClickToSkip(){
		Debug.Log("Blocking Click to Skip Feature");
		SingletonScript<CutsceneManager>.i.blockClickToSkip = true;
	}
	
	//ProgressManager.NextLevel is very funny because NextLevel sometimse skips in levels, causing the code to end up on
	//special progress levels, which check the ORIGINAL last level and look up what special action that will trigger ("End Cutscene")
	//By setting specialLastLevel to "End Cutscene", I can trick the game into playing the end cut scene without doing any mumbo jumbo
	//which would compromise code integrity
	public void ToEndCutsceneAfterWinningLevel(){
		SingletonScript<GameManager>.i.specialLastLevel = "End Cutscene";
		SingletonScript<LevelCompleteManager>.i.LevelComplete();
	}
	
	/// <summary>
	/// Same route as ToEndCutsceneAfterWinningLevel, with the wave 1 special level.
	/// </summary>
	public void ToWave1Cutscene(){
		SingletonScript<GameManager>.i.specialLastLevel = "Wave 1 Cutscene";
		SingletonScript<LevelCompleteManager>.i.LevelComplete();
	}
	
	/// <summary>
	/// Same route as ToEndCutsceneAfterWinningLevel, with the wave 2 special level.
	/// </summary>
	public void ToWave2Cutscene(){
		SingletonScript<GameManager>.i.specialLastLevel = "Wave 2 Cutscene";
		SingletonScript<LevelCompleteManager>.i.LevelComplete();
	}
	
	public void ToggleActivness(GameObject target){
		// This only ever deactivates the target. It never turns it back on.
		target.active =  false;
	}
}
