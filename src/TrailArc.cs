using UnityEngine;

/// <summary>
/// On the tail-whip trail. DoneEmitting() (invoked when the whip ends) stops the trail: a
/// particle trail stops emitting and its particles live out; a TrailRenderer is switched off.
/// </summary>
public class TrailArc : Script {

	public void DoneEmitting() {
		ParticleEmitter emitter = particleEmitter;
		if (emitter)
			emitter.emit = false;
		TrailRenderer trail = GetComponent<TrailRenderer>();
		if (trail)
			trail.enabled = false;
	}
}
