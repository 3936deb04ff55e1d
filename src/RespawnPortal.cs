/*
 * Respawns the player here by moving them, stopping them, resetting the camera heading opposite
 * the portal's upright facing and locking input. For two seconds an optional watcher camera
 * replaces the main camera, until StopWatcher restores the main camera and unlocks input. Start
 * hides the watcher camera.
 */
using UnityEngine;

public class RespawnPortal : Script
{
	public Camera watcherCamera;
	
	public void Start()
	{
		if(watcherCamera == null)
		{
			Debug.LogWarning("The respawn camera has not been assigned in "+gameObject.name);
			return;
		}
		
		watcherCamera.gameObject.active = false;
		watcherCamera.gameObject.camera.enabled = false;
	}
	
	public void Spawn()
	{
		PlayerController.i.TrailVeryOff();
		
		//player respawn
		PlayerController.i.transform.position = transform.position;
		PlayerController.i.rigidbody.velocity = Vector3.zero;
		CameraController.i.resetRotation(MakeUpright(transform.rotation)*Quaternion.Euler(0,180,0));
		PlayerController.i.inputLocked = true;
		
		//watcher camera
		if(watcherCamera)
		{
			GameObject go = watcherCamera.gameObject;
			go.active = true;
			go.camera.enabled = true;
			go.transform.LookAt(transform.position);
			
			CameraController.i.gameObject.active = false;
		}
		
		Invoke("StopWatcher",2f);
	}
	
	/// <summary>
	/// Tilts rot by the shortest rotation that takes its up vector to world up, built as a
	/// half-angle quaternion around the cross product. For example, an up vector tilted 90° gives
	/// dot 0 and real = sqrt(0.5), which is a 90° correction.
	/// </summary>
	Quaternion MakeUpright(Quaternion rot)
	{
		Vector3 v = rot*Vector3.up;
		float dot = Mathf.Clamp(Vector3.Dot(v,Vector3.up),-1,1);
		if (dot==-1) return rot*rot;
		if (dot== 1) return rot;
		float real = Mathf.Sqrt(dot*0.5f+0.5f);
		Vector3 xyz = Vector3.Cross(v,Vector3.up);
		Vector3 quat_imag = xyz*Mathf.Sqrt((1-real*real)/xyz.sqrMagnitude);
		Quaternion orig_to_upright = new Quaternion(quat_imag.x,quat_imag.y,quat_imag.z,real);
		return orig_to_upright*rot;
	}
	
	public void StopWatcher()
	{
		if(watcherCamera)
		{
			watcherCamera.gameObject.active = false;
			watcherCamera.gameObject.camera.enabled = false;
			CameraController.i.gameObject.active = true;
		}
		PlayerController.i.inputLocked = false;
	}
}
