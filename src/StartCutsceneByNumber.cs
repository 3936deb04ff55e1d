using UnityEngine;

/// <summary>
/// Toggling on plays the cutscene set in cutsceneId, whatever the incoming tag is; toggling off
/// does nothing.
/// </summary>
public class StartCutsceneByNumber : ToggleableScript
{
    public int cutsceneId;
        public override void OnToggleOn(int tag)
        {        
                SingletonScript<CutsceneManager>.i.PlayCutscene(cutsceneId);
        }
	
        public override void OnToggleOff(int tag) {}
}
