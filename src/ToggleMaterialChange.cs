using UnityEngine;

/// <summary>
/// Toggling on swaps in material m and keeps the first material seen, so that toggling off can
/// restore it.
/// </summary>
public class ToggleMaterialChange : ToggleableScript
{
	public Material m;
	Material off;
 
	public override void OnToggleOn(int tag)
	{
            if (off == null)
                off = renderer.material;
            renderer.material = m;
	}
 
	public override void OnToggleOff(int tag)
	{
                renderer.material = off;
	}
}
