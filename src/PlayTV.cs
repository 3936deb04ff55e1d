/*
 * Plays the TV clip through the speech manager the first time the player enters, and registers the
 * TV with the game manager while the player is inside. During playback the screen cycles through
 * timed materials, and it may pause the clock and turn the camera to the TV. When playback ends,
 * the static screen returns, the clock resumes, subtitles close and the follow-up scripts toggle
 * on.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlayTV : Script
{
	public bool hasPlayed;
	public MeshRenderer tvScreen;
	private bool playing;
	private float timeElapsed;
	public Material staticMat;
	public bool forceStopPlayer;
	public AudioClip clip;
	public ToggleableScript[] triggerAfterTV;
	public string subtitles = "<Subtitles go here>";
	public MaterialChange[] screens;
	
	public void OnTriggerEnter(Collider c)
	{
		if(clip && PlayerController.i.gameObject == c.gameObject)
		{
			GameManager.i.SetTV(this);
			if(!hasPlayed)
			{
				Play();
				hasPlayed = true;
			}
		}
	}
	
	public bool NotPlayingHasPlayed()
	{
		return hasPlayed && !playing;
	}
	
	public void OnTriggerExit(Collider c)
	{
		if(PlayerController.i.gameObject == c.gameObject)
			GameManager.i.SetTV(null);
	}
	
	public void Play()
	{
		if(playing)
			return;
		
		SpeechManager.i.PriorityPlay(clip);
		
		if(forceStopPlayer)
		{
			if(!Application.isEditor || !MusicManager.i.muteInEditor)
			{
				GameManager.i.clockPaused = true;
				CameraController.i.LookAt(transform, clip.length);
			}
		}
		
		Messager.Message(Localize.Get(subtitles));
		
		timeElapsed = 0;
		playing = true;
	}
	
	public void Update()
	{
		//case of playing
		if(playing)
		{
			tvScreen.material = GetMaterial(timeElapsed);
			timeElapsed += Time.deltaTime;
			// Playback is judged from the shared speech source, so another clip taking that source
			// over also ends this TV.
			if(!SpeechManager.i.GetSource().isPlaying || SpeechManager.i.GetSource().clip != clip)
			{
				playing = false;
				tvScreen.material = staticMat;
				GameManager.i.clockPaused = false;
				Messager.instance.Deactivate();
				
				if(triggerAfterTV != null)
					ToggleableScript.ToggleOn(triggerAfterTV, 0, false);
			}
		}
	}
	
	public void KillTV()
	{
		// This only moves timeElapsed past the material schedule, so the screen shows staticMat
		// unless the screens' durations add up past 9000. The playing flag is left as it is.
		timeElapsed = 9000;
	}
	
	public Material GetMaterial(float time)
	{
		float counter = 0;
		foreach(MaterialChange m in screens)
		{
			// Screens run back to back. Durations 0.5 and 1 show the first material from 0 to 0.5
			// s, the second until 1.5 s, and static after that.
			if(time>=counter && time <= counter + m.duration)
				return m.m;
			counter += m.duration;
		}
		
		return staticMat;
	}
	
	[System.Serializable]
	public class MaterialChange
	{
		public Material m;
		public float duration = 0.5f;
	}
}
