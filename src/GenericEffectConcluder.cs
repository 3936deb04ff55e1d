/*
 * On Conclude, stops emission on every particle emitter in this hierarchy, inactive ones included.
 */
using UnityEngine;

public class GenericEffectConcluder : MonoBehaviour
{
	void Conclude()
	{
		Component[] c = GetComponentsInChildren(typeof(ParticleEmitter),true);
		foreach(ParticleEmitter p in c)
		{
			p.emit = false;
		}
	}
}
