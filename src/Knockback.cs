/*
 * Pushes the player away from this object whenever the player touches it as a trigger or collider,
 * with an optional sound.
 */
using UnityEngine;

public class Knockback : Script {

	
	public AudioClip sound;
	
	private void OnTriggerEnter(Collider c)
	{
		Knock(c);
	}
	
	private void OnCollisionEnter(Collision collision) 
	{
		Knock (collision.collider);
	}
	
	private void Knock(Collider c)
	{
		if (c.tag == "Player") 
		{
			if(sound) {
				// The sound plays at this object's own collider position, not the player's.
				AudioSource.PlayClipAtPoint(sound, collider.gameObject.transform.position);
			}
			c.gameObject.SendMessage("Knockback", transform.position);
		}
	}
}
