using UnityEngine;

public class CameraController : SingletonScript<CameraController>
{
	private float pushAwayDist;
	private float maxRotationCoef = 0.1f;
	public float turnAcceleration = 0.1f;
	private float x;
	public static int resetDegrees = 30;
	public LayerMask layerMask;
	public float fixedCameraRotation = 25;
	public float distance = 10.0f;
	public float lookUpAmount = 0.5f;
	public float portalRotationSpeed = 90;
	private bool isThroughPortal=false;
	protected bool strangeIterativeCorrection;
	private Quaternion baseRotation=Quaternion.identity;
	private Quaternion uprightRotation=Quaternion.identity;
	private Quaternion _lightVolumeRotation = Quaternion.identity;
	public Quaternion lightVolumeRotation { get {return _lightVolumeRotation;} }
	
//---- LOOK AT STATE MACHINE ----
	// since we want the camera to be in front of the target, we have to calculate the position based
	// on the look rotation matrix opposite to the player.
	private Transform _lookAt;
	private float lookAtAmount = 0;
	public float lookAtRotationDuration = 1.0f;
	public float lookAtSlerpTimePercentage = 0.33333334f; //1 is always, 0.5 is never, biased towards 0 is towards lastLookAtRotation
	public float lookAtLookDownDegrees = 45;
	private bool lastLookAtRotationNeedsReset;
	private Quaternion lastLookAtRotation = Quaternion.identity;
	
	public Transform lookAt
	{
		get { return _lookAt; }
		set {
			// Snapshot the current orbit rotation so the look-at arc starts from where the camera
			// is now.
			lastLookAtRotation = baseRotation*Quaternion.Euler( fixedCameraRotation, x, 0 );
			lastLookAtRotationNeedsReset = true;
			lookAtAmount = 0;
			_lookAt = value;
			// Player input stays locked for as long as a look-at target is set.
			PlayerController.i.inputLocked = value != null;
		}
	}

	public bool lookingAtSomething { get { return lookAtAmount > 0; } }

//---- /LOOK AT STATE MACHINE ----

//---- INPUT STUFF ----
	public float keyHorizSpeed = 1; //keyboard

//---- /INPUT STUFF ----
	
//---- JUMP STUFF ----
	public float jumpLookSmoothing = 0.075f;
	public float jumpLookUpAmount = 0.85f;
	public float jumpLookRotationAmount = 45;
	public float jumpZoomOutAmount = 1.5f;
	public float jumpGlideCoef = 0.5f;
	
	private float jumpLookCoef = 0;
	
//---- /JUMP STUFF ----
	
	
	void Start ()
	{
		pushAwayDist = camera.nearClipPlane;
		
		x = transform.eulerAngles.y;
	}
	
	//returns where the camera is
	//end should be a position that is being targetted by the camera
	//then raycast takes into account the variable distance
	Vector3 RaycastCamera(Vector3 start, Vector3 end, ref Quaternion portalRotation)
	{
		Vector3 dir = end - start;
		float length = dir.magnitude;
		
		RaycastHit hit;
		Physics.Raycast(start, dir, out hit, Mathf.Infinity, layerMask);
		
		//when raycast returns null, we simply need to return the end point.
		if(hit.collider)
		{
			//when we hit a portal, we repeat recursively, since we also cross a portal.
			if(hit.collider.tag == "Portal")
			{	
				// If less than half a unit of the ray is left past the portal, the far side is not
				// traced and the unpulled end is returned.
				if(length-hit.distance < .5f) return end; //don't pull it in too much, it seems to mess up some stuff
				
				Portal myPortal = hit.collider.gameObject.GetComponentFrom<Portal>();
				isThroughPortal = true;
				// Each portal crossed composes its rotation, so several portals in a row
				// accumulate.
				portalRotation = myPortal.ConvertRotation(portalRotation);
				Debug.DrawLine(start,hit.point, Color.blue);
				// Both points are carried into the far portal's space, and the start is nudged 0.1
				// past the hit so the next ray does not hit the same portal again.
				return RaycastCamera(myPortal.ConvertPoint(hit.point+dir.normalized*.1f),myPortal.ConvertPoint(end), ref portalRotation); //pushes it a tad
			}
			//when we hit something else (i.e. a wall), we need to pull it in.
			else
			{
				// Moves the camera back along the ray by the near clip distance, scaled by the hit
				// angle, so the near plane stays out of the wall. The result is kept within [0,
				// length].
				float correctedDist = Mathf.Clamp(hit.distance + pushAwayDist*length/Vector3.Dot(hit.normal,dir), 0, length);
				
				Vector3 pullIn = start+dir*(correctedDist/length);
				
				Debug.DrawLine(start,pullIn, Color.red);
				return pullIn;
			}
		}
		Debug.DrawLine(start,end, Color.green);
		return end;
	}
	
	//This kills 3 birds with one stone (playerController.InputMove, lightVolumeRotation, camera direction)
	public Quaternion inputRotation {
		get {return uprightRotation*Quaternion.Euler(0,x,0);} //skip checking rotation - it's not updated thereafter
	}
	
	//=== LOOK AT CODE ===
	//converts the proper [0,1] lookAtAmount to a curve forming an arc
	float lookAtAmountAlpha { get
	{
		// Tent curve over lookAtAmount: 0 at 0 and 1, peak 1 at 0.5. With the default 1/3,
		// c/percentage reaches 1 once lookAtAmount is between 1/6 and 5/6, so the camera holds on
		// the target through that middle stretch.
		float c = 1-Mathf.Abs(2*lookAtAmount-1); //1 at lookAtAmount=.5;
		return Mathfx.Hermite(0f,1f, Mathf.Clamp01(c/lookAtSlerpTimePercentage));
	} }
	
	
	public void UpdateCamera()
	{
		
		//PlayerController cache
		Vector3 pPos = PlayerController.i.transform.position;
		
		
		//variable goals
		float beta_x = fixedCameraRotation; //10 - 40
		
		//--- SET BASEROTATION ---
		//set rotation for tracking player - unless we're lookin somewhere
		if(lookAtAmount > 0) //super simple Z is plane does not pitch yaw roll with player!
		{
			// Pitch the look rotation down so the camera orbits in front of and above the target.
			Quaternion goalLookAtRotation = Quaternion.LookRotation(lookAt.position - pPos, Vector3.up)
							* Quaternion.Euler(lookAtLookDownDegrees,0,0); //we now assume lookAtLookDownDegrees can only be set to 0 or 45
			Quaternion eRot = Quaternion.Slerp(lastLookAtRotation, goalLookAtRotation, lookAtAmountAlpha);
			// The angles are taken relative to baseRotation, because the target position below
			// reapplies baseRotation.
			Vector3 eAngles = (Quaternion.Inverse(baseRotation)*eRot).eulerAngles;
			x = eAngles.y;
			beta_x = eAngles.x;
			
			Debug.DrawLine(transform.position,lookAt.position-pPos, Color.green);
		}
		
		//--- JUMP STUFF ---
		PlayerController.FallingState state = PlayerController.i.fallingState;
		// Frame-rate independent smoothing: for 1 s of frames the factors add up to 1-0.075, so
		// about 92.5% of the gap closes each second at any FPS.
		float smoothingFactor = 1 - Mathf.Pow(jumpLookSmoothing,Time.deltaTime); //smooths for any FPS.
		if(state == PlayerController.FallingState.Freefall
					&& Time.time-PlayerController.i.startFallTime > 0.10f) //yields a delay of .1s in falling before zooming out
			jumpLookCoef = Mathf.Lerp(jumpLookCoef,1, smoothingFactor);
		else if(state == PlayerController.FallingState.Gliding)
			jumpLookCoef = Mathf.Lerp(jumpLookCoef,jumpGlideCoef, smoothingFactor);
		else
			jumpLookCoef = Mathf.Lerp(jumpLookCoef,0, smoothingFactor);
		
		
		//calculate upwards pan for greater 3D vision
		float alpha_x = (camera.fieldOfView*.5f)*Mathf.Lerp(lookUpAmount,jumpLookUpAmount,jumpLookCoef);
		
		//--- SET TARGET POSITION ---
		
		//NOTE: alpha_x is NOT in account during the lookat operation. oh well, not important?
		Quaternion neuRotation = baseRotation*Quaternion.Euler(beta_x,x,0);
		// The distance grows up to jumpZoomOutAmount times (1.5 by default) while jumpLookCoef is
		// 1.
		Vector3 neuPosition = neuRotation*(Vector3.forward*-distance*Mathf.Lerp(1,jumpZoomOutAmount,jumpLookCoef))+pPos;
		
		
		//we check for rotation and position. you should at least check out the
		//raycastcamera function, because we break out early using the isThroughPortal variable
		
		bool throughPortalLastFrame = isThroughPortal;
		Quaternion portalRotation = Quaternion.identity;
		// RaycastCamera only sets this flag to true, so it must be cleared before each trace.
		isThroughPortal = false;
		neuPosition = RaycastCamera(pPos, neuPosition, ref portalRotation);
		
		if(throughPortalLastFrame && !isThroughPortal)
		{
			PortalManager.i.ResetPortalAlpha();
		}
		
		//set rotation and position lock for portal straightenning
		if(throughPortalLastFrame != isThroughPortal)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation,
			                                     portalRotation
			                                     *neuRotation * Quaternion.AngleAxis(alpha_x,Vector3.right)
			                                     ,1);
			transform.position = Vector3.Lerp(transform.position,neuPosition,1);
			//this is because the camera imediately tries to return to its proper position
			//and takes a long time to actually do so. fast motion takes care of this.
		}
		else
		{
			transform.rotation = Quaternion.Lerp(transform.rotation,
			                                     portalRotation
			                                     *neuRotation * Quaternion.AngleAxis(alpha_x,Vector3.right)
			                                     ,.5f);
			transform.position = Vector3.Lerp(transform.position,neuPosition,.5f);
			//slow motion for smooth motion
		}
		
		
		
		
		// MakeUpright removes the tilt from the camera, so light volumes stay vertical.
		_lightVolumeRotation = MakeUpright(transform.rotation);
		PlayerController.i.ApplyRotation(inputRotation);
	}
	
	/// <summary>
	/// Applies the shortest rotation that takes rot's up vector onto world up. Example: a 90 degree
	/// roll returns a half-angle quaternion whose w is sqrt(0.5).
	/// </summary>
	Quaternion MakeUpright(Quaternion rot)
	{
		Vector3 v = rot*Vector3.up;
		float dot = Mathf.Clamp(Vector3.Dot(v,Vector3.up),-1,1);
		// For exactly upside down the cross product is zero and the general formula would divide
		// by zero, so this case is handled separately.
		if (dot==-1) return rot*rot;
		if (dot== 1) return rot;
		float real = Mathf.Sqrt(dot*0.5f+0.5f);
		Vector3 xyz = Vector3.Cross(v,Vector3.up);
		Vector3 quat_imag = xyz*Mathf.Sqrt((1-real*real)/xyz.sqrMagnitude);
		Quaternion orig_to_upright = new Quaternion(quat_imag.x,quat_imag.y,quat_imag.z,real);
		return orig_to_upright*rot;
	}
	
	//like Mathf.MoveTowards
	//except we expect a to be close to b
	private static float ConstantLerp(float a, float b, float clamp)
	{
		// Moves a toward b by at most clamp per call.
		return a + Mathf.Clamp(b-a, -clamp, clamp);
	}
	
	
	public void LookAt(Transform target, float time)
	{
		// The duration must be set before the target, because the setter resets the progress that
		// uses it.
		lookAtRotationDuration = time;
		lookAt = target;
	}
	
	void LateUpdate()
	{
		//handles portals tilting in when you hit them
		if(Time.deltaTime != 0)
			baseRotation = Util.ConstantSlerp(baseRotation, uprightRotation, portalRotationSpeed*Time.deltaTime);
		
		
		if(lookAt)
		{
			// The amount rises from 0 to 1 over lookAtRotationDuration seconds. A duration of zero
			// divides by zero.
			lookAtAmount = Mathf.Clamp01(lookAtAmount + Time.deltaTime/lookAtRotationDuration);
			//stop the look at if it's reached the right spot
			if(lookAtAmount >= 1)
			{
				lookAt = null;
			}
			//reset the lookAtRotation so it doesn't really mess up
			else if(lookAtAmount >= .5f && lastLookAtRotationNeedsReset)
			{
				lastLookAtRotationNeedsReset = false;
				lastLookAtRotation = baseRotation*Quaternion.Euler( fixedCameraRotation, x, 0 );
			}
		}
		
		
		
		
		//input
		float horizDelta = 0;
		if(PlayerController.i.simpleControls && !PlayerController.i.inputLocked) horizDelta = Input.GetAxisRaw("Horizontal")*keyHorizSpeed*Time.deltaTime;
		// While a turn is held, the rotation speed ramps from 0.1 up to 1. Once it is released, it
		// drops straight back to 0.1.
		if(horizDelta > .1f || horizDelta < -.1f) //if the input is big enough
			maxRotationCoef = ConstantLerp(maxRotationCoef, 1, turnAcceleration*Time.deltaTime);
		else
			maxRotationCoef = .1f;
		
		x += horizDelta * maxRotationCoef;
		
		
	}
	
	void SanityCheck(Quaternion q)
	{
		float tmp = Mathf.Sqrt(q.x*q.x+q.y*q.y+q.z*q.z+q.w*q.w);
		if(Mathf.Abs(tmp-1) > 0.01f)
		{
			Debug.LogError("Bad quaternion! "+q+" with magnitude off by "+(tmp-1));
		}
	}
	
	float QMag(Quaternion q)
	{
		return Mathf.Sqrt(q.x*q.x+q.y*q.y+q.z*q.z+q.w*q.w);
	}
	
	Quaternion QNorm(Quaternion q)
	{
		float tmp = QMag (q);
		Quaternion ret = new Quaternion(q.x/tmp, q.y/tmp, q.z/tmp, q.w/tmp);
		return ret;
	}
	
	//rotates the baseRotation and uprightRotation according to input
	public void ApplyRotation(Quaternion rot)
	{
		baseRotation = rot*baseRotation;
		// Renormalised after each call so repeated multiplications do not drift away from unit
		// length.
		uprightRotation = QNorm(MakeUpright(rot*uprightRotation));
		SanityCheck(uprightRotation);
		
		UpdateCamera();
	}
	
	public static float ClampAngle(float angle, float min, float max)
	{
		// The C# remainder keeps the sign, so -30 stays -30 and does not wrap to 330.
		return Mathf.Clamp(angle%360,min,max);
	}
	
	//resets the camera to look forward again
	public void resetRotation()
	{
		x=0;
		baseRotation = Quaternion.identity;
		uprightRotation = Quaternion.identity;
	}
	
	//currently used when we respawn
	public void resetRotation(Quaternion q)
	{
		baseRotation = Quaternion.identity;
		// Both rotations return to identity, and only the yaw of q is kept.
		uprightRotation = Quaternion.identity;
		x = q.eulerAngles.y;
	}
}
