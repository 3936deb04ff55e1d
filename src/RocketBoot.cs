/*
 * On a rocket-jump message, spawns the effect prefab here. It passes the jump's world velocity to
 * the prefab's emitter and to any EmitRingOfExpandingParticles on its direct children.
 */
using UnityEngine;

public class RocketBoot : MonoBehaviour {
	
	public Transform prefab;
	
	void OnRocketJump(Vector3 worldVelocity)
	{
		Transform newThing = Instantiate(prefab,transform.position,Quaternion.identity) as Transform;
		newThing.particleEmitter.worldVelocity = worldVelocity;
		foreach(Transform o in newThing)
		{
			EmitRingOfExpandingParticles emitter = o.GetComponent(typeof(EmitRingOfExpandingParticles)) as EmitRingOfExpandingParticles;
			if(emitter) emitter.worldVelocity = worldVelocity;
		}
	}
}
