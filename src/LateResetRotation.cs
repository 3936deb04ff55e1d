/*
 * Keeps the object at its starting rotation by restoring it after each frame's updates.
 */
using UnityEngine;

public class LateResetRotation : Script {

	protected Quaternion rotation;
	
	protected void Start () 
	{
		rotation = transform.rotation;
	}
	
	protected void LateUpdate()
	{
		transform.rotation = rotation;
	}
	
}
