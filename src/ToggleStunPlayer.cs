/*
 * Stuns the player through the PlayerController singleton on every toggle, on or off.
 */
using UnityEngine;

// Knockback player
public class ToggleStunPlayer : ToggleableScript
{
    public override void OnToggleOn(int tag)
    {        
        SingletonScript<PlayerController>.i.Stun();
    }
    
    public override void OnToggleOff(int tag)
    {        
        SingletonScript<PlayerController>.i.Stun();
    }
}
