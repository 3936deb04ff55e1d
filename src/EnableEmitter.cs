using UnityEngine;

public class EnableEmitter : ToggleableScript
{


    public ParticleEmitter emitter;

    public override void OnToggleOn(int tag) //remember that toggling box makes them not emit
    {

        emitter.emit = false;
    }

    public override void OnToggleOff(int tag)
    {

        // Emission is the resting state; only an active toggle silences it.
        emitter.emit = true;
    }
}
