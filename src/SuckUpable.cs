/*
 * Simpler orb pull driven by Update. After a one-second delay, it is credited and destroyed within
 * distanceSeized. Between that and suckDistance it is moved toward the player each frame.
 */
using UnityEngine;

public class SuckUpable : Script
{
	public float suckDistance = 5;
	public float suckSpeed = 0.2f;
	
	public float distanceSeized = 1;
	public int orbValue = 1;
	
	private Transform target;
	
	private float spawnTime;
	
	public void Start()
	{
		target = SingletonScript<Player>.i.transform;
		spawnTime = Time.time;
	}
	
	
	public void Update()
	{
		if (Time.time - spawnTime < 1) return;
		
		var distance = (target.position - transform.position).magnitude;
		if(distance < distanceSeized)
		{
			SingletonScript<OrbManager>.i.Pickup(gameObject, orbValue);
			Destroy(gameObject);
			return;
		}
		
		if(distance > suckDistance)
			return;
		
		// The blend rises as the orb nears. For example, at distance 2.5 with suckDistance 5 it is
		// (1-0.5)*0.2 = 0.1.
		transform.position = Vector3x.Hermite(transform.position, target.position, (1 - distance / suckDistance) * suckSpeed);
	}
}
