/*
 * Moves between A and B, turns back at B (after delay seconds when delay is nonzero) and stops
 * once it gets back to A. Toggling off does nothing.
 */
using UnityEngine;

public class ABAPlatform : ABPlatform
{
	public float delay;

    public override void OnToggleOff(int tag)
    {
    }

    protected override void ReachedA()
    {
        switchDirection = false;
        alpha = 0;
        Stop();
    }

    void ReachedB2()
    {
        switchDirection = true;
    }

    protected override void ReachedB()
    {
		if(delay == 0) ReachedB2();
		else Invoke ("ReachedB2", delay);
    }
}
