using UnityEngine;

// Reverses ON and OFF for a scipt.
public class ToggleReverser : ToggleableScript
{
    public ToggleableScript t;

    public override void OnToggleOn(int tag)
    {
        // Each call is forwarded to t with its direction swapped and the same tag.
        t.OnToggleOff(tag);
    }
        
    public override void OnToggleOff(int tag)
    {
        t.OnToggleOn(tag);
    }
}
