/*
 * Each entry by an object tagged IceBlock flips state and toggles the targets on or off to match.
 */
using UnityEngine;

public class IceBlockAreaTrigger : Script
{
    public ToggleableScript[] toggleables;
    public int toggleTag;
    public bool toggleInvert;

    public bool state = false;

    public void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "IceBlock")
        {
            state = !state;
            if (state)
            {
                ToggleableScript.ToggleOn(toggleables, toggleTag, toggleInvert);
            }
            else
            {
                ToggleableScript.ToggleOff(toggleables, toggleTag, toggleInvert);
            }
        }

		// Separately, any entering object that has a ToggleColorChange, whatever its tag, is
		// toggled on with tag 0.
		var t = GetComponentFrom<ToggleColorChange>(c.gameObject);
		if(t != null) {
			t.OnToggleOn(0);
		}
    }

    public void OnCollisionEnter(Collision col)
    {
        OnTriggerEnter(col.collider);
    }
}
