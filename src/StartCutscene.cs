using UnityEngine;

/// <summary>
/// Toggling on plays the cutscene whose number is the incoming tag; toggling off does nothing.
/// </summary>
public class StartCutscene : ToggleableScript
{
    public override void OnToggleOn(int tag)
    {        
        SingletonScript<CutsceneManager>.i.PlayCutscene(tag);
    }
    
    public override void OnToggleOff(int tag) {}
}
