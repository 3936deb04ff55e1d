/*
 * When the player collides with this object, plays an optional sound and sends a Knockback message
 * from the first contact point.
 */
using UnityEngine;

public class KnockbackFromContactPoint : Script {

	public AudioClip sound;
	
	private void OnCollisionEnter(Collision collision) 
	{
		Knock (collision.collider, collision.contacts[0].point);
	}
	
	private void Knock(Collider c, Vector3 point)
	{
		if (c.tag == "Player") 
		{
			if(sound) {
				AudioSource.PlayClipAtPoint(sound, point);
			}
			c.gameObject.SendMessage("Knockback", point);
		}
	}
}
