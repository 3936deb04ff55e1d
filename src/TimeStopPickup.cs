/*
 * Orb pickup whose collection triggers GameManager's time stop instead of crediting orbs.
 */
using UnityEngine;

public class TimeStopPickup :OrbPickup
{
	public override void GotIt()
	{
		SingletonScript<GameManager>.i.GetTimeStop();
		Destroy(gameObject);
	}
}
