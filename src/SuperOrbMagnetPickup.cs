/*
 * Orb pickup whose collection grants the orb magnet instead of crediting orbs.
 */
using UnityEngine;

public class SuperOrbMagnetPickup :OrbPickup
{
	public override void GotIt()
	{
		SingletonScript<GameManager>.i.GetOrbMagnet();
		Destroy(gameObject);
	}
}
