/*
 * Kills the player on contact, or explodes and destroys objects tagged DestroyWhenFalls.
 * Collisions go through the same trigger handler.
 */
using UnityEngine;

public class DeathTrigger : Script
{
	void OnTriggerEnter(Collider c)
	{
		if(Player.IsPlayer(c.gameObject))
		{
			GameManager.i.PlayerDies();
		}
		else if(c.gameObject.tag == "DestroyWhenFalls")
		{
			OrbExplosion o = c.gameObject.GetComponentFrom<OrbExplosion>();
			o.Explode();
			DestroyObject(c.gameObject);
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
		OnTriggerEnter(c.collider);
	}
}
