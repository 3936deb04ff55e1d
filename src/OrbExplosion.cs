/*
 * Explode spawns count goodie prefabs around this object, each flung along a random direction. It
 * then spawns an optional explosion effect and plays one random sound, or the single sound when
 * the array is empty.
 */
using UnityEngine;

/// <summary>
/// Spawns a bunch of objects and shoots them up in the air.
/// </summary>
public class OrbExplosion : Script
{
	public GameObject goodiePrefab;
	public GameObject explosionPrefab;
	public AudioCrumb sound;
	public AudioCrumb[] sounds;
	
	public int count = 5;
	public float outwardForce = 2;
	public float upwardForce = 2;
	public float spawnBounds = 1.3f;
	
	public void Explode()
	{
		for (int i = 0; i < count; i ++)
		{
			// The horizontal parts are random within ±outwardForce and the vertical part is fixed.
			// The same vector sets the spawn offset (normalized, times spawnBounds, plus a third
			// of a unit up) and the starting velocity.
			Vector3 dir = new Vector3(
				Random.Range(-outwardForce, outwardForce), 
				upwardForce, 
				Random.Range(-outwardForce, outwardForce)
			);
			
			GameObject o = (GameObject)Instantiate(
				goodiePrefab, 
				transform.position + dir.normalized * spawnBounds + Vector3.up / 3f, 
				transform.rotation
			);
			
			o.rigidbody.isKinematic = false;
			o.rigidbody.velocity = dir;
		}
		
		if (explosionPrefab) Instantiate(explosionPrefab, transform.position, transform.rotation);
		if(sounds.Length > 0)
		{
			sounds[Random.Range(0, sounds.Length)].Play();
		} else if (sound != null)
		{
			sound.Play();
		}
	}
}
