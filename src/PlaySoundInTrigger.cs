/*
 * Plays the attached clip when the player enters the trigger, unless it is already playing. With
 * onlyOnce set, it plays only the first time.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class PlaySoundInTrigger : Script
{
	public bool onlyOnce = false;
	
	private bool played = false;
	
	public void OnTriggerEnter(Collider c)
	{
		if(audio.clip && !audio.isPlaying && PlayerController.i.gameObject == c.gameObject)
		{
			if(onlyOnce && played)
				return;
			audio.Play();
			played = true;
		}
	}
	
}
