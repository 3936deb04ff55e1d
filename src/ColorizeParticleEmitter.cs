/*
 * Emits particles at a fixed interval paced by accumulated frame time and gives each new particle
 * a random color from the array. Conclude stops it by disabling the behaviour.
 */
using UnityEngine;

public class ColorizeParticleEmitter : MonoBehaviour
{
	public Color[] colors;
	public float emitInterval = .01f; //at least 1ms
	
	private float timer = 0;
	private ParticleEmitter myParticleEmitter;
	
	void Start()
	{
		myParticleEmitter = particleEmitter;
	}
	
	void Update()
	{
		
		timer -= Time.deltaTime;
		// The timer counts down. With emitInterval 0.01 and a 0.035 s frame, the timer reaches
		// -0.035, so n = 3, and the timer resets to 0, dropping the 0.005 remainder.
		int n = (int)(timer/-emitInterval);
		
		if(n > 0) //how many emittiez to make?
		{
			timer = 0;
			myParticleEmitter.Emit(n);
			Particle[] particles = myParticleEmitter.particles;
			int m = particles.Length;
			for(int i = m-n; i < m; i++)
			{
				particles[i].color = colors[Random.Range(0,colors.Length)];
			}
			myParticleEmitter.particles = particles;
		}
	}
	
	void Conclude()
	{
		enabled = false;
	}
}
