/*
 * Swaps the particle renderer's material for the orb manager's star material at start.
 */
using UnityEngine;

public class ChangeStarByPlayer : Script
{
	public void Start()
	{
		GetComponent<ParticleRenderer>().material = OrbManager.i.starMaterial;
	}
}
