/*
 * Orb that bobs in place until the player comes within suckDistance plus GameManager.suckBonus.
 * Then it is captured and pulled toward the player every physics step. Within distanceSeized,
 * GotIt credits OrbManager and destroys it. For its first second it only records its position as
 * the bob origin. Subclasses override GotIt for other rewards.
 */
using UnityEngine;

public class OrbPickup : Script
{
	public float suckDistance =5;
	public float suckSpeed = 0.5f;
	
	public float distanceSeized = 1.2f;
	public int orbValue = 1;
	
	public Vector3 bobVector = Vector3.up;
	public float bobFrequency = 0.5f;
	
	private Transform target;
	private float spawnTime;
	
	
	private bool captured = false;
	
	private Vector3 initialPosition;
	
	public void Start()
	{
		target = SingletonScript<Player>.i.transform; 
		spawnTime = Time.time;
		initialPosition = transform.position + bobVector * 0.5f;
		
	}
	
	public void FixedUpdate()
	{
		//if we just bobbed, then hold the bobbing out until later
		if (Time.time - spawnTime < 1) 
		{
			initialPosition = transform.position;
			return;
		}
		
		Vector3 destination = target.position;
		
		float distance = (destination - transform.position).magnitude;
		if(distance < distanceSeized)
		{
			// Off at once, so a later physics step this frame can't take the orb again before it goes.
			enabled = false;
			GotIt();
			return;
		} 
		
		if (captured)
		{
			// Pull speed rises past 20 units of distance by the factor max(1, (d-10)/10). For
			// example, d = 30 gives twice suckSpeed.
			Vector3 pos = Util.ConstantLerp(transform.position, destination, suckSpeed * Mathf.Max(1f,  (distance - 10) / 10f));
			initialPosition = pos;
			transform.position = pos;
			return;
		}
		
		float suckDistance = this.suckDistance + SingletonScript<GameManager>.i.suckBonus;
		
		if(distance <= suckDistance)
		{
			captured = true;
			// Kinematic and trigger, so physics no longer moves or blocks the orb while it is
			// pulled.
			if (rigidbody) rigidbody.isKinematic = true;
			if (collider) collider.isTrigger = true;
		}
		
		
		// The bob period is 2*pi*bobFrequency seconds of real time, so a larger bobFrequency bobs
		// slower.
		transform.position = initialPosition + Mathf.Sin(Time.realtimeSinceStartup / bobFrequency) * bobVector;
	}
	
	public virtual void GotIt()
	{
		SingletonScript<OrbManager>.i.Pickup(gameObject, orbValue);
		Destroy(gameObject);
	}
}
