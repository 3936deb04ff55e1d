/*
 * Trigger volume that tells LevelCompleteManager the level is done when the player enters.
 */
using UnityEngine;

public class TriggerLevelComplete : Script
{
	public void OnTriggerEnter(Collider c)
	{
		if(Player.IsPlayer(c.gameObject))
		{
			SingletonScript<LevelCompleteManager>.i.LevelComplete();
		}
	}
}
