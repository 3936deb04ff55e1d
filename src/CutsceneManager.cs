/*
 * Plays a cutscene by starting the Animation on a chosen transform, switching to that object's
 * camera and audio listener, and locking player input and the game clock. The cutscene ends when
 * the clip's length elapses or, unless blockClickToSkip is set, when any key is pressed. Start
 * plays entry 0 unless skip is set. EndCutscene undoes the swaps on the stored target, so
 * StartAnimation must run first.
 */
using UnityEngine;

public class CutsceneManager : SingletonScript<CutsceneManager> {
	public bool skip = false;
	public Transform[] targetsWithAnimations;
	Transform target;
	bool playing;
	public bool blockClickToSkip;

	public bool isPlaying() {
		return playing;	
	}

	public void Start() {
		if (!skip) {
			PlayCutscene(0);
		}
	}
	
	public void PlayCutscene(int i) {
		// Indices past the end of the array, and null slots, are silently ignored.
		if (i >= targetsWithAnimations.Length) {
			return;
		}
		if (targetsWithAnimations[i] != null) {
			StartAnimation(targetsWithAnimations[i]);
		}
	}
		
	public void StartAnimation(Transform trans){
		target = trans;
		// Returning here happens before any locking, so input and the clock stay untouched.
		if (target.gameObject.animation == null) {
			Debug.LogError("You were missing an animation on one of the cutscene items you put in there.");
			return;
		}
		
		target.gameObject.animation.Play();
        // The clip length schedules the end; an end still pending from a cutscene a key press
        // ended is dropped first, so it can't end this one early.
        CancelInvoke("EndCutscene");
        Invoke("EndCutscene", target.gameObject.animation.clip.length);
        Debug.Log("Starting cutscene");
        
        if (target.gameObject.camera != null) {
	        SingletonScript<CameraController>.i.camera.enabled = false;
	      	target.gameObject.camera.enabled = true;
	    }
	    
	    var al = target.gameObject.GetComponent<AudioListener>();
	    if (al != null) {
	    	al.enabled = true;
	    }
	    
	    al = SingletonScript<CameraController>.i.gameObject.GetComponent<AudioListener>();
	    if (al != null) {
	    	al.enabled = false;
	    }
	    
	    skip = false;
	    playing = true;
	    PlayerController.i.inputLocked = true;
	       SingletonScript<GameManager>.i.clockPaused = true;
	}
	
	public void Update () {
		// The playing check keeps a stray key press from reverting cameras when no cutscene is
		// running.
		if (Input.anyKeyDown && playing && !blockClickToSkip) {
			Debug.Log("End cutscene from any key");
			EndCutscene();
		}
	}
    
    public void EndCutscene () {
    	playing = false;
    	
    	if (target.gameObject.camera != null) {
			target.gameObject.camera.enabled = false;
    		// The main camera's object is reactivated as well as its camera being re-enabled.
    		SingletonScript<CameraController>.i.gameObject.active = true;
	       	SingletonScript<CameraController>.i.camera.enabled = true;
        }

	    var al = target.gameObject.GetComponent<AudioListener>();
	    if (al != null) {
	    	al.enabled = false;
	    }
	    
	    al = SingletonScript<CameraController>.i.gameObject.GetComponent<AudioListener>();
	    if (al != null) {
	    	al.enabled = true;
	    }

	    PlayerController.i.inputLocked = false;
	    GameManager.i.clockPaused = false;
    }
    
}
