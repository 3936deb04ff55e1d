/*
 * After an initial delay, adds a legacy ParticleEmitter to its object and fires one manual burst
 * near its position, drawing count, size, lifetime and expansion from ranges. In one-shot mode the
 * object is destroyed after that first burst. Otherwise a fresh emitter is added for each burst
 * after a random delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmitRingOfExpandingParticles : MonoBehaviour {
	public float initialDelay;
	public Vector3 worldVelocity;
	public Rangef amount = new Rangef(100f, 125f);
	public Rangef magnitudeOfExpansion = new Rangef(1.00f, 1.1f);
	public bool uniformMagnitude = true;
	
	public Rangef size = new Rangef(0.4f, 0.7f);
	public Rangef energy = new Rangef(0.15f, 0.65f);
	public Color color = Color.white;
	public float ringSize = 0.01f;
	public bool oneShot = true;
	
	public Rangef delayBetweenBursts = new Rangef(0.4f, 0.5f);
	
	
	IEnumerator Start () {
		yield return new WaitForSeconds(initialDelay);
		
		while(true) {
			ParticleEmitter emitter = gameObject.AddComponent<ParticleEmitter>();
			emitter.emit = false;
			
			emitter.worldVelocity = worldVelocity;
			
			Rangef uniformMagnitudeRange;
			// One drawn value is reused for all three axes, so collapsing the range to a single
			// point makes every axis equal.
			if(uniformMagnitude) {
				float expansion = magnitudeOfExpansion.random;
				uniformMagnitudeRange = uniformMagnitudeRange = new Rangef(expansion, expansion);
			}
			else {
				uniformMagnitudeRange = magnitudeOfExpansion;
			}
			
			// The burst count is amount.random cast to int, which truncates.
			emitter.Emit((int)amount.random, transform.position, Random.onUnitSphere * ringSize, Vector3.zero,
				new Vector3(uniformMagnitudeRange.random, uniformMagnitudeRange.random, uniformMagnitudeRange.random),
				color, size.random, energy.random, new Color[0]);
			
			// Destroying the object also stops this coroutine, so the loop runs only once.
			if(oneShot) Destroy(gameObject);
			// A repeating ring drops each burst's emitter once its longest-lived particles are gone.
			else Destroy(emitter, energy.max);
			
			yield return new WaitForSeconds(delayBetweenBursts.random);
		}
	}
}
