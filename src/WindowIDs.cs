/*
 * Hands out increasing IDs from a shared static counter, which resets to 0 whenever an instance is
 * disabled.
 */
using UnityEngine;

public class  WindowIDs: MonoBehaviour {
	
	static int id = 0;
	
	void OnDisable () {
		id = 0;
	}
	
	public static int FetchID() {
		return id++;
	}
}
