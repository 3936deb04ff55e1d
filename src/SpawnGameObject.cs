using UnityEngine;

/// <summary>
/// Instantiates a copy of createMe at this object's position and rotation on every toggle, whether
/// on or off.
/// </summary>
public class SpawnGameObject : ToggleableScript
{
    public GameObject createMe;
    
    public override void OnToggleOn(int tag) 
    { 
        Instantiate(createMe, transform.position, transform.rotation);
    }
    
    public override void OnToggleOff(int tag)
    {
         Instantiate(createMe, transform.position, transform.rotation);
    }
}
