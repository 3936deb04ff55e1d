/*
 * Music collectable. If this level's saved data shows the music was already collected, it uses the
 * ghost particle material, and the pickup is reported with ghostMode set.
 */
using UnityEngine;

public class MajorCollectable : Pickup
{
	
	public bool ghostMode = false;
	public Material ghostMat;
	public ParticleRenderer partRenderer;
	
	public void Start()
	{
		PersistantData data = PersistantData.GetForLevel(Application.loadedLevelName);
		if (data != null && data.gotMusic)
		{
			ghostMode = true;
			partRenderer.sharedMaterial = ghostMat;
		}
	}
	
	public void OnTriggerEnter(Collider c)
	{
		// Only the player's own object counts. Unity defers Destroy to the end of the frame, so
		// PickupSong still runs after the base call.
		if (c.gameObject != SingletonScript<Player>.i.gameObject) return;
		base.OnTriggerEnter(c);
		
		SingletonScript<CollectableManager>.i.PickupSong(ghostMode);
	}
}
