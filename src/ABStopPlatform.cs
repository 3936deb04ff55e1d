/*
 * Stops the platform as soon as it reaches either end, pinning alpha exactly to that end; toggling
 * off has no effect.
 */
using UnityEngine;

public class ABStopPlatform : ABPlatform
{
    public override void OnToggleOff(int tag) {}

    protected override void ReachedA()
    {
        switchDirection = false;
        alpha = 0;
        Stop();
    }
    
    protected override void ReachedB()
    {
        switchDirection = true;
        alpha = 1;
        Stop();
    }
    
}
