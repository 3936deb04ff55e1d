/*
 * Combines tags into one on/off result: the first tagsNeededToTrigger slots must be on and the
 * remaining slots must be off. SetState forwards only changes of that result to the toggleables.
 */
using UnityEngine;

// Turns on if logic is: ON && ON && ON && !OFF && !OFF && !OFF
public class MultiEnableDisable : ToggleableScript
{
    public ToggleableScript[] toggleables;
    public int toggleTag;
    public bool toggleInvert;
    public bool state;

    public int tagsNeededToTrigger;
    public int tagsNeededToNotTrigger;
    private bool[] tagList;
    
    void Start()
    {
            // Example: 2 and 1 give three slots, and the result is true only while tags 0 and 1
            // are on and tag 2 is off.
            tagList = new bool[tagsNeededToTrigger + tagsNeededToNotTrigger];
            
    }
    
    private bool ToggleTag(int tag, bool state)
    {
        tagList[tag] = state;
        bool value = true; 
        int i = 0;
        foreach (bool b in tagList)
        {
            // The counter i separates the two groups, since foreach gives no index.
            if (i < tagsNeededToTrigger)
                value = value && b;
            else
                value = value && !b;
            
            i++;
        }
        print("end value: " + value);
        return value;
    }
    
    public override void OnToggleOn(int tag)
    {
        bool result = ToggleTag(tag, true);
        SetState(result);
    }
    
    public override void OnToggleOff(int tag)
    {
        bool result = ToggleTag(tag, false);
        SetState(result);
    }

    /// <summary>
    /// Compares against the previous state field, so only a true-to-false change sends ToggleOff
    /// and only a false-to-true change sends ToggleOn.
    /// </summary>
    public void SetState(bool state)
    {
        // ending state, toggle these off

        if (!state && this.state)
        {
                ToggleOff(toggleables, toggleTag, toggleInvert);
        }

        if (state && !this.state)
        {
                ToggleOn(toggleables, toggleTag, toggleInvert);
        }
        this.state = state;
    }

    
}
