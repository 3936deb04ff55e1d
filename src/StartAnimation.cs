using UnityEngine;

/// <summary>
/// Plays the Animation's default clip on every toggle, on or off.
/// </summary>
public class StartAnimation : ToggleableScript
{
    public Animation a;

    public override void OnToggleOn(int tag)
    {
        a.Play();
    }

    public override void OnToggleOff(int tag)
    {
        a.Play();
    }
}
