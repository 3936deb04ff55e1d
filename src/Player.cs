/*
 * Player singleton: requires exactly one Animation in its hierarchy, draws a debug line along its
 * facing, and offers static helpers to identify it and to play sounds at its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : SingletonScript<Player> {
	
	private void Start()
	{
		List<Animation> anims = new List<Animation>(gameObject.GetComponentsInChildren<Animation>());
		
		if(anims.Count != 1)
		{
			Util.FatalError("Incorrect setup of player, animations found: " + anims.Count);
		}
	}
	
	private void Update()
	{
		Debug.DrawLine (transform.position, transform.position+(transform.forward*3.0f));
	}
	
	public static bool IsPlayer(GameObject go)
	{
		return go == Player.i.gameObject;
	}

	/// <summary>
	/// Plays a clip at the player's position.
	/// </summary>
	public static void PlayClip(AudioClip c)
	{
		// A null or destroyed clip is skipped.
		if(c)
			AudioSource.PlayClipAtPoint(c, Player.i.gameObject.transform.position);
	}
}
