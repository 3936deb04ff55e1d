/*
 * Emits one burst at start and tints the emitted particles by cycling through the colors array in
 * order.
 */
using UnityEngine;

public class ColorizeParticleBurst : MonoBehaviour
{
	public Color[] colors;
	
	void Start()
	{
		ParticleEmitter pe = particleEmitter;
		pe.Emit();
		Particle[] particles = pe.particles; //Emit() requires emitter.emit = false;
		
		int count = pe.particleCount;
		int idx = 0;
		int length = colors.Length;
		for(int i = 0; i < count; i++)
		{
			particles[i].color = colors[idx];
			// Three colors give particles colors 0, 1, 2, 0, 1 and so on.
			idx = (idx+1) % length;
		}
		
		pe.particles = particles;
	}
}
