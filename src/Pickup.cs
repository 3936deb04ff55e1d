using UnityEngine;

///<summary>
/// A simple collectable script.
///</summary>
public class Pickup : Script
{
	/// <summary>
	/// Destroys on any trigger contact; subclasses add their own player check first.
	/// </summary>
	public void OnTriggerEnter (Collider c)
	{
		Destroy(gameObject);
	}
}
