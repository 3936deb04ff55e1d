/*
 * Plays the attached sound on every collision, louder for harder hits.
 */
using UnityEngine;

public class PlayOneShotOnCollision : MonoBehaviour {
	
	AudioSource audioSource;

	private float adjustment = 30.0f;
	
	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
	}
	
	private void OnCollisionEnter(Collision c) 
	{
        // A relative speed of 15 gives volume 0.5, and any speed of 30 or more gives full volume.
        audioSource.volume = Mathf.Clamp01(c.relativeVelocity.magnitude / adjustment);
        audioSource.pitch = Random.Range(0.5f, 1.5f);
		audioSource.Play();
	}
}
