/*
 * Trigger that reports its respawn portal and priority to GameManager whenever the player's own
 * object enters it.
 */
using UnityEngine;

public class Waypoint : Script
{
	public RespawnPortal setDestinationPortal;
	public int priority = 1;
	
	private void OnTriggerEnter(Collider c)
	{
		if (c.gameObject == SingletonScript<Player>.i.gameObject)
		{
			SingletonScript<GameManager>.i.EnteredWaypoint(setDestinationPortal, priority);
		}
	}
}
