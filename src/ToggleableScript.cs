/*
 * Anything that reacts to tagged on and off signals. ToggleOn is ToggleOff with invert flipped:
 * with invert false, ToggleOn sends OnToggleOn and ToggleOff sends OnToggleOff to each element in
 * array order, and invert true swaps them.
 */
using UnityEngine;

// A script that one can call either ON() or OFF() on.  
public abstract class ToggleableScript : Script
{
    public abstract void OnToggleOn(int tag);
    public abstract void OnToggleOff(int tag);

    public static void ToggleOn(ToggleableScript[] toggleables, int tag, bool invert)
    {
        ToggleOff (toggleables, tag, !invert);
    }
    
    public static void ToggleOff(ToggleableScript[] toggleables, int tag, bool invert)
    {
        foreach (ToggleableScript ts in toggleables)
        {
            if (invert)
            {
                ts.OnToggleOn(tag);
            }
            else
            {
                ts.OnToggleOff(tag);
            }
        }
    }
    
}
