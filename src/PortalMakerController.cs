using UnityEngine;

/// <summary>
/// While on, every loopTime seconds it rewinds the ejector and portal mover animations to their
/// start and emits a burst of 70 particles. Each toggle, on or off, flips the on flag, which starts
/// true.
/// </summary>
public class PortalMakerController: ToggleableScript {
	
	public ParticleEmitter emitter;
	public Animation ejector;
	public Animation portalMover;
	float elapsed;
	public float loopTime = 3.0f;
	bool on = true;

	public override void OnToggleOn(int tag)
	{
		on = !on;
	}

	public override void OnToggleOff(int tag)
	{
		on = !on;
	}

	
	void Start () {
		// With continuous emission off, particles come only from the Emit bursts.
		emitter.emit = false;
		ejector.wrapMode = WrapMode.ClampForever;
		portalMover.wrapMode = WrapMode.ClampForever;
	}
	
	void Update () {
		if (!on) return;
		
		elapsed += Time.deltaTime;
		if (elapsed > loopTime)
		{
						elapsed = 0;
						foreach (AnimationState a in ejector)
						{
										a.normalizedTime = 0;
						}
						foreach (AnimationState a in portalMover)
						{
										a.normalizedTime = 0;
						}
						emitter.Emit(70);


		}
	}
}
