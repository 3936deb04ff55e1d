/*
 * Spawns the prefab at point's position with no rotation; the float argument is ignored.
 */
using UnityEngine;

public class InstantiateAtTransform : MonoBehaviour {
	
	public Transform point;	
	public GameObject prefab;	
	public void InstantiatePrefab (float randomNumber) {
		Instantiate(prefab, point.position, Quaternion.identity);
	}
	
}
