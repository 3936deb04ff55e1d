using UnityEngine;

/// <summary>
/// Plays the sound whenever toggled on, and also when toggled off if alsoPlayWhenTurningOff is set.
/// </summary>
public class PlaySound : ToggleableScript 
{
    public AudioCrumb sound;
    public bool alsoPlayWhenTurningOff;

    
    public override void OnToggleOn(int tag)
    {
        sound.Play();
    }
    
    public override void OnToggleOff(int tag)
    {
        if (alsoPlayWhenTurningOff)
        {
            sound.Play();
        }
    }
}
