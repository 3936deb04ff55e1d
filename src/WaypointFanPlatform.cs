/*
 * Starts disabled and runs one leg per accepted tag. Only tag currentTag + 1 is taken, and only
 * while stopped, so tag 1 runs the first leg and tag 2 the next. Reaching the end of a leg stops
 * the platform with alpha at 1, which disables it until the next tag.
 */
using UnityEngine;

// A platform that moves when toggled from one waypoint to the next.
public class WaypointFanPlatform : WaypointPlatform
{    
    protected override void Start()
    {
        base.Start();
        enabled = false;
    }

    private int currentTag;

    public override void OnToggleOn(int tag)
    {        
        if (enabled || tag != currentTag + 1)
            return;
        
        currentTag = tag;
        SetLeg(tag - 1);        

        base.OnToggleOn(tag);
    }

    public override void OnToggleOff(int tag) {}

    protected override void DiffOver(float diff)
    {
            print("DiffOver");
            alpha = 1;
            Stop();
    }
}
