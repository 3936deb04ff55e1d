/*
 * Drives a physics-based player character each physics step by turning keyboard input and camera
 * orientation into Rigidbody velocity, and picks blended animation clips to match. FixedUpdate
 * runs the fixed order: resolve the falling state, apply jump, gravity and movement, animate the
 * glider wings, choose animations, handle attacks, then clear the ground data and update the
 * camera. OnCollisionStay refills that ground data from contacts, so the player only counts as
 * grounded while collisions keep reporting floor-like contacts. The fallingState setter is the one
 * place where state changes reset rocket-jump counts, record fall start times and start the glider
 * opening. LateUpdate places the shadow under the player and manages the brief freeze effect.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : SingletonScript<PlayerController> {
		
	public PlayerType playerType;
	public bool attackJumpClearsVelocity;
	
	[HideInInspector] public CameraController cameraController;
	
	// Jumping things
	public bool simpleControls = true;
	public float moveSpeed = 4;
	public float moveAnimationRate = 4;
	public float backwardsSpeed = 2;
	public float backwardsAnimationRate = 2;
	public float sidestepSpeed = 2;
	public float sidestepAnimationRate = 2;
	public float speedSmoothing = 0.2f;
	public float attackSpeed = 2;
	public float attackJumpForwardAmount = 8;
	public float attackJumpUpAmount = 6;
	public float attackPriorSpeedClamp = 4;
	public float gravityAccel = 20;
	public float jumpAccel = 10;
	/// <summary>
	/// Extra upward velocity added each step while jump is held after a jump; it starts at
	/// jumpForceAmount and shrinks by jumpForceAmountDecrease per step.
	/// </summary>
	float jumpForceRemaining;
	public float jumpForceAmount = 3;
	public float jumpForceAmountDecrease = 0.3f;
	public float glidingDrag = 0.3f;
	public float horizontalGlidingDrag = 0.3f;
	public float airControlFactor;
	public float minGlideForward = 0.3f;
	public float maxGlideForward = 1.3f;
	public float glidingSlideScale = 0.5f;
	public float maxFallingSpeed = 50;
	public float rotationSpeed = 360;
	public float slipperynessOnIce = 0.02f;
	public float slipperynessOnIceAccel = 0.1f;
	public float glidingRotation = 60f;
	
	public float gliderBankAmount = 2f;
	public float gliderPitchBackAmount = 1f;
	public float gliderPitchForwardAmount = 1.8f;
	public float gliderPitchSpeed = 1.5f;
	public float gliderRollSpeed = 1.5f;
	public float knockbackAmount = 10f;
	
	public float rocketJumpThreshold = 1.0f;
	
	Rigidbody rb;
	/// <summary>
	/// Smoothed horizontal walking velocity that ApplyMovement eases toward the input target;
	/// Teleported rotates it along with the portal.
	/// </summary>
	Vector3 currentVel = Vector3.zero;
	
	FallingState _fallingState;
	/// <summary>
	/// Side effects run only when the state actually changes, so assigning the current state again
	/// does nothing.
	/// </summary>
	public FallingState fallingState {
		get {
			return _fallingState;
		}
		set {
			if (value == _fallingState) return;
			
			// Landing resets the rocket-jump allowance and clears startFallTime, which
			// OnCollisionStay reads as "not falling" and uses to suppress the land sound.
			if (value == FallingState.Grounded) {
				// just landed now
				rocketJumps = 0;
				startFallTime = 0;
			}
			else if (value == FallingState.Freefall) {
				startFallTime = Time.time;
			}
			else if (value == FallingState.Gliding) {
				SendMessage("GlidingStarted", SendMessageOptions.DontRequireReceiver);
				if (gliderOpen) {
					PlayAnim(gliderOpen, 0);
					gliderOpeningSound.Play();
					gliderOpenTimer = 0.1f;
					openingTheGlider = true;
				}
			}
			_fallingState = value;
			
			// Runs after the new value is stored; leaving Gliding stops the wing timer from
			// growing, so FixedUpdate shrinks the wings back to zero.
			if (value != FallingState.Gliding && leftWing) {
				openingTheGlider = false;
			}
		}
	}

	/// <summary>
	/// Highest up-dot among this step's ground contacts; -1 lets any qualifying contact win first,
	/// and FixedUpdate resets it after each step.
	/// </summary>
	float bestDot = -1;
	Animation anim;
	
	public AnimationState idle;
	public AnimationState running;
	public AnimationState backwards;
	public AnimationState strafe;
	public AnimationState jumpDown;
	public AnimationState jumpUp;
	public AnimationState lookLeft;
	public AnimationState lookRight;
	public AnimationState tailWhip;
	public AnimationState pushing;
	public AnimationState stunned;
	public AnimationState gliderOpen; // a non-looping animation
	public AnimationState gliderAir; // a looping animation
	public AnimationState idle2;
	public AnimationState idle3;
	public AnimationState attack2;
	public AnimationState turning2;
	
	float lastRollAmount;
	float lastPitchAmount;
	
	public GameObject leftBoot;
	public GameObject rightBoot;
	public GameObject leftWing;
	Vector3 startSizeLeft;
	public GameObject rightWing;
	Vector3 startSizeRight;
	
	public bool useRocketJump;
	int rocketJumps;
	
	public float timeToOpenGlider = 0.25f;
	public float extraStayOpenTime = 0.2f;
	/// <summary>
	/// Seconds of wing opening; grows while openingTheGlider and nonzero, up to timeToOpenGlider +
	/// extraStayOpenTime (0.25 + 0.2 = 0.45 by default), otherwise falls back to 0.
	/// </summary>
	float gliderOpenTimer;
	bool openingTheGlider = false;
	/// <summary>
	/// Accumulates fixed-step time and is reset by vertical input, airborne states or attacks; past
	/// 5 seconds ApplyAnimations plays an idle variant.
	/// </summary>
	float idleTime;
	
	public AudioClip hitSound;
	public GameObject hitEffect;
	public Transform weaponPoint;
	public GameObject trailer;
	public ContrailMagic contrailL, contrailR;
	
	public GameObject freezeEffect;
	
	public AudioCrumb landSound;
	public AudioCrumb jumpSound;
	public AudioCrumb gliderOpeningSound;
	public AudioCrumb rocketJumpSound;
	
	public float footstepVolume = 1;
	public AudioSource gliderLoop;
	public AudioSource footstepLoop;
	public AudioCrumb idleSound;
	
	/// <summary>
	/// Time the current freefall began, or 0 after landing.
	/// </summary>
	public float startFallTime = 0;
	public float invincibleSpeedFactor = 1.5f;
	Quaternion shadowTransformSavedRotation;
	public Transform shadowTransform;
	public LayerMask shadowIntersectLayers;
	public Vector3 wind;
	public bool inputLocked;
	public bool isPerry() { return playerType == PlayerType.Perry; }
	
	/// <summary>
	/// 4 by default, or 4 × 1.5 = 6 while the game manager reports invincibility.
	/// </summary>
	public float forwardSpeed { get {
			return moveSpeed * (SingletonScript<GameManager>.i.invincible ? invincibleSpeedFactor : 1);
		} }
		
	
	/// <summary>
	/// Caches components, resolves every animation clip by name and sets their wrap modes, layers
	/// and speeds; the other methods assume these fields are filled.
	/// </summary>
	void Start () {
		
		rb = GetComponent<Rigidbody>();
		// Infinite inertia stops physics from rotating the body, so its orientation changes only
		// through code such as ApplyRotation.
		rb.inertiaTensor = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
		rb.useConeFriction = true;
		
		cameraController = SingletonScript<CameraController>.i;
		
		if (!weaponPoint)
			weaponPoint = transform;
		
		// With the timer at 0 the grow branch in FixedUpdate is skipped, so the wings stay at zero
		// scale until entering Gliding seeds the timer with 0.1.
		if (leftWing) {
			startSizeLeft = leftWing.transform.localScale;
			startSizeRight = rightWing.transform.localScale;		
			
			gliderOpenTimer = 0;
			openingTheGlider = true;
		}
		
		// Exactly one Animation component must exist among the children; any other count is
		// reported through Util.FatalError.
		Animation[] anims = GetComponentsInChildren<Animation>();
		if(anims.Length != 1) {
			Util.FatalError("Incorrect setup of player, animations found: "+anims.Length);
		}
		anim = anims[0];
		
		idle = anim["idle"];
		running = anim["running"];
		backwards = anim["walkingBackwards"];
		strafe = anim["strafe"];
		jumpDown = anim["jumping down"];
		jumpUp = anim["jumping up"];
		lookLeft = anim["head look left"];
		lookRight = anim["head look right"];
		tailWhip = anim["tail whip"];
		// Some clips exist under either of two names, so the second name is tried when the first
		// lookup returns null.
		if (tailWhip == null)
			tailWhip = anim["attack"];
		
		pushing = anim["pushing"];
		stunned = anim["stunned"];
		gliderOpen = anim["glider opening"];
		gliderAir = anim["gliding in air"];
		idle2 = anim["idle2"];
		if (idle2 == null)
			idle2 = anim["idle 2"];
		
		idle3 = anim["idle3"];
		if (idle3 == null)
			idle3 = anim["idle 3"];
		
		attack2 = anim["attack2"];
		if (attack2 == null)
			attack2 = anim["attack 2"];
		
		turning2 = anim["turning2"];
		if (turning2 == null)
			turning2 = anim["turning 2"];
		
		
		// By default loop all animations
		idle.wrapMode = WrapMode.Loop;
		running.wrapMode = WrapMode.Loop;
		backwards.wrapMode = WrapMode.Loop;
		strafe.wrapMode = WrapMode.Loop;
		turning2.wrapMode = WrapMode.Loop;
		
		jumpDown.wrapMode = WrapMode.ClampForever;
		jumpUp.wrapMode = WrapMode.ClampForever;
		lookLeft.wrapMode = WrapMode.ClampForever;
		lookRight.wrapMode = WrapMode.ClampForever;
		
		tailWhip.wrapMode = WrapMode.Once;
		attack2.wrapMode = WrapMode.Once;
		idle2.wrapMode = WrapMode.Once;
		idle3.wrapMode = WrapMode.Once;
		
		pushing.wrapMode = WrapMode.Loop;
		if (stunned != null)
			stunned.wrapMode = WrapMode.Loop;
		
		if (gliderOpen) {
			gliderOpen.wrapMode = WrapMode.Once;
			gliderAir.wrapMode = WrapMode.Loop;
		}
		// Head-look clips sit on layer 1 and sideways clips on layer 2, so they blend on top of
		// the base locomotion on layer 0.
		lookLeft.layer = 1;
		lookRight.layer = 1;
		strafe.layer = 2;
		turning2.layer = 2;
		
		// Playback speed matches ground speed to the clip's travel rate, e.g. 4 / 4 = 1;
		// forwardSpeed is read once here, so later invincibility changes do not retime the run
		// clip.
		running.speed = forwardSpeed / moveAnimationRate;
		backwards.speed = backwardsSpeed / backwardsAnimationRate;
		strafe.speed = sidestepSpeed / sidestepAnimationRate;
		turning2.speed = sidestepSpeed / sidestepAnimationRate;
		
		tailWhip.speed = attackSpeed;
		attack2.speed = attackSpeed;
		
		anim.SyncLayer(1);
		lookLeft.blendMode = AnimationBlendMode.Additive;
		lookRight.blendMode = AnimationBlendMode.Additive;
		
		if(stunned == null) {
			Debug.LogWarning("The stun animation is missing for this player!");
		}

		// The shadow's starting rotation is kept so LateUpdate can restore it every frame.
		shadowTransformSavedRotation = shadowTransform.rotation;
		
		if (gliderLoop != null)
			gliderLoop.volume = 0;
		footstepLoop.volume = 0;

	}
	
	/// <summary>
	/// Forwards the hit only while an attack is in progress.
	/// </summary>
	public void TailSwipe(GameObject haplessTarget) {
		if (fallingState == FallingState.Attacking) {
			haplessTarget.SendMessage("TailSwept", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SilenceSounds() {
		
		if (gliderLoop != null)
			gliderLoop.volume = 0;
		if (footstepLoop != null)
			footstepLoop.volume = 0;
		
	}
	
	/// <summary>
	/// Chooses clip weights from the falling state; called once per FixedUpdate after movement.
	/// </summary>
	public void ApplyAnimations() {
		if (fallingState == FallingState.Stunned) {
			footstepLoop.volume = 0;
			idleTime = 0;
			PlayAnim(strafe, 0, 0.1f);
			PlayAnim(turning2, 0, 0.1f);
			if (useJumpPadStunAnimation) {
				PlayAnim(gliderAir);
			} else if (freezeTime <= 0) {
				PlayAnim(stunned);
			} else {
				PlayAnim(idle);
			}
		} else if (fallingState == FallingState.Gliding) {
			footstepLoop.volume = 0;
			idleTime = 0;
			if (gliderOpen && !anim.IsPlaying(gliderOpen.name))
				PlayAnim(gliderAir, 0.1f);
			PlayAnim(running, 0, 0.3f);
			PlayAnim(backwards, 0, 0.3f);
			PlayAnim(jumpUp, 0, 0.1f);
			PlayAnim(jumpDown, 0, 0.1f);
			PlayAnim(strafe, 0, 0.1f);
			PlayAnim(turning2, 0, 0.1f);
		} else if (fallingState == FallingState.Freefall || fallingState == FallingState.Attacking) {
			footstepLoop.volume = 0;
			if (!anim.IsPlaying(jumpUp.name))
				PlayAnim(gliderAir, 0.3f);
			idleTime = 0;
			PlayAnim(strafe, 0, 0.1f);
			PlayAnim(turning2, 0, 0.1f);
		} else {
			
			if (gliderAir)
				PlayAnim(gliderAir, 0, 0.1f);
			
			if (stunned != null && freezeTime <= 0) {
				PlayAnim(stunned, 0, 0.1f);
			}
			
			// While a jump or attack clip still has weight, locomotion is left alone so it does
			// not fade that clip out.
			if (jumpUp.weight > 0 || tailWhip.weight > 0 || attack2.weight > 0) {
				idleTime = 0;
				return;
			}
			
			Vector3 localSpaceInput = this.inputVectorBothAxis;
			if (this.inputVector != Vector3.zero)
				idleTime = 0;
			
			// Diagonal input (both axes beyond the 0.1 dead zone) halves the weights so the
			// forward and sideways clips share the blend.
			float mult = 1;
			if ((localSpaceInput.z > 0.1f || localSpaceInput.z < -0.1f) && (localSpaceInput.x > 0.1f || localSpaceInput.x < -0.1f))
				mult = 0.5f;
			
			if (localSpaceInput.z > 0.1f) {
				footstepLoop.volume = footstepVolume;
				PlayAnim(running, mult, 0.3f);
				PlayAnim(backwards, 0, 0.3f);
				PlayAnim(idle, 0, 0.3f);
				PlayAnim(jumpUp, 0, 0.1f);
				PlayAnim(jumpDown, 0, 0.1f);
			} else if (localSpaceInput.z < -0.1f) {
				footstepLoop.volume = footstepVolume;
				PlayAnim(backwards, mult, 0.3f);
				PlayAnim(running, 0, 0.3f);
				PlayAnim(idle, 0, 0.3f);
				PlayAnim(jumpUp, 0, 0.1f);
				PlayAnim(jumpDown, 0, 0.1f);
			} else {
				footstepLoop.volume = 0;
				
				if (localSpaceInput.x < 0.1f && localSpaceInput.x > -0.1f) {
					
					if (idle2.weight > 0 || idle3.weight > 0) {
						return;
					}
					
					// After more than 5 seconds idle one of two idle variants is picked at 50/50,
					// and the timer restarts.
					if (idleTime > 5) {
						if (Random.value < 0.5f) {
							if (idleSound != null)
								idleSound.Play();
							PlayAnim(idle2, 0.3f);
						}
						else {
							if (idleSound != null)
								idleSound.Play();
							PlayAnim(idle3, 0.3f);
						}
						idleTime = 0;
					} else {
						PlayAnim(idle, 0.3f);
					}
				}
				
				PlayAnim(running, 0, 0.3f);
				PlayAnim(backwards, 0, 0.3f);
				PlayAnim(jumpUp, 0, 0.1f);
				PlayAnim(jumpDown, 0, 0.1f);
			}
			
			if (localSpaceInput.x > 0.1f && localSpaceInput.z < 0.1f && localSpaceInput.z > -0.1f) {
				PlayAnim(turning2, mult, 0.3f);
				PlayAnim(strafe, 0, 0.3f);
			} else if (localSpaceInput.x < -0.1f && localSpaceInput.z < 0.1f && localSpaceInput.z > -0.1f) {
				PlayAnim(strafe, mult, 0.3f);
				PlayAnim(turning2, 0, 0.3f);
			} else {
				PlayAnim(strafe, 0, 0.3f);
				PlayAnim(turning2, 0, 0.3f);
			}
		}
	}

	public void PlayAnim(AnimationState s) {
		if (s != null)
			anim.CrossFade(s.name);
	}
	public void PlayAnim(AnimationState s, float t) {
		if (s != null) {
			anim.CrossFade(s.name, t);
		}
	}
	/// <summary>
	/// A weight and fade time of both 0 stops the clip at once; any other pair blends it toward the
	/// weight over t seconds.
	/// </summary>
	public void PlayAnim(AnimationState s, float weight, float t) {
		if (s != null) {
			if (weight == 0 && t == 0) {
				anim.Stop(s.name);
			} else {
				anim.Blend(s.name, weight, t);
			}
		}
	}
	
	
	
	/* Util functions */
	public float downward { get {
		// Vertical velocity, positive while rising.
		return Vector3.Dot(rb.velocity, Vector3.up);
	}}
	
	/// <summary>
	/// Forward/back axis only; the x component is always 0, and locked input gives zero.
	/// </summary>
	public Vector3 inputVector { get {
			if (inputLocked) {
				return Vector3.zero;
			}

			Vector3 localSpaceInput = new Vector3(0,0,Input.GetAxisRaw("Vertical"));
			return localSpaceInput;
		} }
		

	public Vector3 inputVectorBothAxis { get {
			if (inputLocked) {
				return Vector3.zero;
			}

			Vector3 localSpaceInput = new Vector3(Input.GetAxisRaw("Horizontal"),0,Input.GetAxisRaw("Vertical"));
			return localSpaceInput;
		} }

	public bool JumpInput { get {
		return inputLocked ? false : Input.GetButton("Jump");
	}}

	/// <summary>
	/// Any one of seven letter keys counts as the attack button.
	/// </summary>
	public bool AttackInput { get {
		return inputLocked ? false : Input.GetKey ("x") || Input.GetKey("z") || Input.GetKey ("c") || Input.GetKey ("v") || Input.GetKey ("b") || Input.GetKey ("n") || Input.GetKey ("m");
	}}
	

	/// <summary>
	/// Best floor contact and its normal from the last physics step; both are cleared at the end of
	/// FixedUpdate.
	/// </summary>
	Collider ground;
	Vector3 groundNormal;
	
	bool useJumpPadStunAnimation;
	
	/// <summary>
	/// Step order matters: the state is settled before forces use it, and ground data is cleared
	/// last so collision callbacks can refill it before the next step.
	/// </summary>
	void FixedUpdate () {

		idleTime += Time.fixedDeltaTime;
		
		// No ground contact was reported since the last step, so a grounded player starts falling.
		if (ground == null && fallingState == FallingState.Grounded) {
			fallingState = FallingState.Freefall;
		}
		
		if (fallingState == FallingState.Freefall || fallingState == FallingState.Gliding) {
			// Gliding needs jump held while the vertical speed relative to the wind is below 1.1;
			// rocket-jump mode never glides, and airborne states fall back to Freefall otherwise.
			if (!useRocketJump && Vector3.Dot(rb.velocity - wind, Vector3.up) < 1.1f && JumpInput) {
				fallingState = FallingState.Gliding;
			} else {
				fallingState = FallingState.Freefall;
			}
		}

		// Apply input forces
        Quaternion inputRotation = cameraController.inputRotation;
		if (fallingState != FallingState.Stunned && fallingState != FallingState.Attacking) {
			ApplyJump();
		}
		
		ApplyGravity();
		
		if (fallingState != FallingState.Stunned && fallingState != FallingState.Attacking) {
			if (fallingState == FallingState.Gliding) {
				ApplyGlidingMovement(inputRotation);
			}
			else {
				ApplyMovement(inputRotation);
			}
		}
		
		if (leftWing) {
			
			
			// Wing opening fraction; with defaults it runs from 0 to 0.45 / 0.25 = 1.8, and
			// contrails show above 0.1.
			float berp = gliderOpenTimer/timeToOpenGlider;
			leftWing.transform.localScale = Vector3x.Berp(Vector3.zero,startSizeLeft,berp);
			rightWing.transform.localScale = Vector3x.Berp(Vector3.zero,startSizeRight,berp);			
			
			if (contrailL) {
				if (berp > 0.1f) {
					contrailL.On();
					contrailR.On();
				} else {
					contrailL.Off();
					contrailR.Off();
				}
			}
			
			if (gliderLoop != null)
				gliderLoop.volume = berp;
		}
		
		// A timer of exactly 0 never grows, so opening needs a nonzero seed from the fallingState
		// setter.
		if (openingTheGlider && gliderOpenTimer != 0) {
			gliderOpenTimer = Mathf.Min(timeToOpenGlider + extraStayOpenTime, gliderOpenTimer + Time.fixedDeltaTime);
		} else {
			gliderOpenTimer = Mathf.Max(0,gliderOpenTimer - Time.fixedDeltaTime);
		}

		ApplyAnimations();
		
		ApplyPlayerActions();
		
		// Forgetting the ground here means the next step sees no ground unless OnCollisionStay
		// reports it again.
		ground = null;
		groundNormal = Vector3.zero;
		bestDot = -1;
		
		SingletonScript<CameraController>.i.UpdateCamera();
	}
	
	public void LateUpdate() {
		// Handle shadow rotation
		
		RaycastHit hit;
		// Casts 10 units down on the shadow layers and lifts the shadow 0.02 along the hit normal;
		// with no hit the shadow is hidden.
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 10f, shadowIntersectLayers)) {
			shadowTransform.position = hit.point + hit.normal * 0.02f;
			shadowTransform.rotation = shadowTransformSavedRotation;
			shadowTransform.renderer.enabled = true;
		} else {
			shadowTransform.renderer.enabled = false;
		}
		
		// freezeTime counts down in frame time; the effect is spawned once while it is positive
		// and told to destroy itself once it runs out.
		freezeTime -= Time.deltaTime;
		if (freezeTime > 0) {
			if (!freezeEffectInstance) {
				freezeEffectInstance = Instantiate(freezeEffect, transform.position, transform.rotation) as GameObject;
			}
		} else {
			if (freezeEffectInstance) {
				freezeEffectInstance.SendMessage("Destroy");
				freezeEffectInstance = null;
			}
		}
			
	}
		
	public void TrailOff() {
		if (contrailL) {
			contrailL.Off();
			contrailR.Off();
		}
	}
	
	/// <summary>
	/// Unlike TrailOff, also mutes the glider loop and snaps the wings shut by zeroing the timer.
	/// </summary>
	public void TrailVeryOff() {
		if (contrailL) {
			contrailL.Off();
			contrailR.Off();
		}
		
		if (gliderLoop != null)
			gliderLoop.volume = 0;
		
		gliderOpenTimer = 0;
	}
	
	/// <summary>
	/// Walking and air control: builds a camera-relative target from input, smooths currentVel
	/// toward it, then writes grounded or airborne velocity.
	/// </summary>
	public void ApplyMovement(Quaternion inputRotation) {
		// Update to work with local input
		Vector3 localSpaceInput = this.inputVector;
		if (localSpaceInput.z < 0) {
			localSpaceInput.z *= backwardsSpeed;
		} else {
			localSpaceInput.z *= forwardSpeed;
		}
		localSpaceInput.x *= sidestepSpeed;
        Vector3 inputVec = inputRotation * localSpaceInput;
		Debug.DrawLine(transform.position, transform.position + inputVec * 3, Color.blue);


		
		
		Vector3 groundplanevel = Util.ProjectOntoPlane(inputVec, Vector3.up);
		// On ground tagged Slippery the smoothing shrinks, with defaults to 0.2 × 0.02 = 0.004
		// with no input and 0.2 × 0.1 = 0.02 with input, so the player drifts.
		float xzSpeedSmoothing = speedSmoothing;
		if (ground != null && ground.gameObject.tag == "Slippery") {
			if (groundplanevel == Vector3.zero) {
				xzSpeedSmoothing *= slipperynessOnIce;
			}
			else {
				xzSpeedSmoothing *= slipperynessOnIceAccel;
			}
		}
		
		// The target is the input vector scaled by its own length, capped at forwardSpeed.
		float worldSpeedMagnitude = Mathf.Min(groundplanevel.magnitude, forwardSpeed);
		currentVel = Vector3.Lerp(currentVel, groundplanevel * worldSpeedMagnitude, xzSpeedSmoothing);
		
		Vector3 groundVelocity = Vector3.zero;
		// On a moving rigidbody the player takes the platform's horizontal point velocity, and the
		// camera turns by the platform's rotation for this step.
		if (ground != null && ground.attachedRigidbody != null) {
			Rigidbody ferb = ground.attachedRigidbody;
			groundVelocity = ferb.GetPointVelocity(transform.position);
			groundVelocity.y = 0;
			
			cameraController.ApplyRotation(Quaternion.Euler(ferb.angularVelocity * Mathf.Rad2Deg * Time.fixedDeltaTime));
		}
		
		// Grounded velocity scales walking by the normal's up component, keeps the vertical part
		// projected onto the normal, adds platform motion, and on slippery ground adds ten times
		// the down-slope pull.
		if (fallingState == FallingState.Grounded) {
			// Ground friction
			
			Vector3 downSlope = Vector3.down * gravityAccel;
			//Constraining the player's motion in the downward slope direction
			Vector3 fallingComponent = downSlope - Vector3.Dot(groundNormal, downSlope) * groundNormal;
			
			if (ground != null && ground.gameObject.tag != "Slippery"){
				fallingComponent = Vector3.zero;
			}
			
			rb.velocity = currentVel * Vector3.Dot(groundNormal, Vector3.up) + downward * Vector3.Dot(groundNormal, Vector3.up) * groundNormal + groundVelocity + (fallingComponent * 10);
		}
		else {
			// Air control
			
			// Clamp speed but keep jumping speed
			Vector3 moveVelocity = rb.velocity + currentVel * airControlFactor;
			
			Vector3 flatVel = Util.ProjectOntoPlane(moveVelocity, Vector3.up);
			float sqrFall = forwardSpeed * forwardSpeed;
			// Air velocity is only clamped when its flat length exceeds forwardSpeed squared, and
			// never below the current flat speed; vertical speed is kept.
			if (flatVel.magnitude > sqrFall) {
				moveVelocity = (
					Util.Clamp(flatVel, Mathf.Max(sqrFall, Util.ProjectOntoPlane(rb.velocity, Vector3.up).magnitude))
					+ 
					new Vector3(0, rb.velocity.y, 0)
				);
			}

			rb.velocity = moveVelocity;
		}
	}
	
	public void ApplyGravity() {
		// Subtracts gravityAccel once per physics step, not scaled by fixedDeltaTime, so a
		// different fixed step rate changes the fall acceleration.
		rb.velocity -= gravityAccel * Vector3.up;
		
		if (fallingState == FallingState.Freefall) {
			if (rb.velocity.y < 0 && tailWhip.weight < 0.1f) {
				PlayAnim(jumpDown, 0.1f);
			}
		}
		
		Vector3 v = rb.velocity;
		// Fall speed is capped at maxFallingSpeed (50 by default); rising is unlimited.
		v.y = Mathf.Clamp(v.y, -maxFallingSpeed, float.PositiveInfinity);
		rb.velocity = v;
	}
	
	public void ApplyGlidingMovement(Quaternion inputRotation) {
		Vector3 localSpaceInput = this.inputVector;
		
		// Maps vertical input from -1..1 to minGlideForward..maxGlideForward, e.g. -1 → 0.3, 0 →
		// 0.8, 1 → 1.3.
		localSpaceInput.z = Mathf.Lerp(minGlideForward, maxGlideForward, (localSpaceInput.z + 1f)/2f);
		localSpaceInput.x *= Mathf.Abs(localSpaceInput.z) * glidingSlideScale;
		
		Vector3 flatLinearVelocity = Util.ProjectOntoPlane(rb.velocity, Vector3.up);
		Vector3 horizontalVelocity = inputRotation * localSpaceInput + Util.ProjectOntoPlane(wind, Vector3.up);
		Vector3 modifiedHorizontalVelocity = Vector3.Lerp(flatLinearVelocity, horizontalVelocity, horizontalGlidingDrag);
		
		float linearDownward = downward;
		// Vertical speed eases 30% toward the wind's vertical each step after gravity; with no
		// wind v becomes 0.7 × (v − 20), which settles near −46.7.
		float modifiedDownward = Mathf.Lerp(linearDownward, Vector3.Dot(wind, Vector3.up), glidingDrag);
		
		rb.velocity = modifiedHorizontalVelocity + modifiedDownward * Vector3.up;
	}
	
	/// <summary>
	/// Turns the body toward the camera rotation; while gliding it adds a forward tilt of
	/// glidingRotation plus pitch and roll from raw input.
	/// </summary>
	public void ApplyRotation(Quaternion inputRotation) {
		// Rotation
		Quaternion t = Quaternion.identity;
		if (fallingState == FallingState.Gliding) {
			
			float currentRollAmount = gliderBankAmount * Input.GetAxisRaw("Horizontal");
			lastRollAmount = Util.ConstantLerp(lastRollAmount, currentRollAmount, gliderRollSpeed);
	
			float v = Input.GetAxisRaw("Vertical");
			float currentPitchAmount = (v < 0 ? gliderPitchBackAmount : gliderPitchForwardAmount) * v;
			lastPitchAmount = Mathfx.Hermite(lastPitchAmount, currentPitchAmount, Util.ConstantLerp(0, 1, gliderPitchSpeed));
	
			t = Quaternion.AngleAxis(glidingRotation, Vector3.right) * Quaternion.Euler(lastPitchAmount, -lastRollAmount, 0);
		}
		transform.rotation = Util.ConstantSlerp(transform.rotation, inputRotation * t, rotationSpeed * Time.fixedDeltaTime);
	}

	/// <summary>
	/// Shared by ground and rocket jumps: restarts the jump-up clip, fades out locomotion, and
	/// replaces vertical velocity with jumpAccel.
	/// </summary>
	void ApplyJumpAction() {	
		anim.Stop(jumpUp.name);
		jumpUp.time = 0;
		jumpUp.weight = 0.3f;
		
		PlayAnim(jumpUp, 1, 0.1f);
		PlayAnim(backwards, 0, 0.3f);
		PlayAnim(idle, 0, 0);
		PlayAnim(running, 0, 0.3f);
		PlayAnim(jumpDown, 0, 0.1f);
		PlayAnim(strafe, 0, 0.3f);
		PlayAnim(turning2, 0, 0.3f);
		
		Vector3 groundVelocity = Vector3.zero;
		if (ground) {

			Rigidbody ferb = ground.attachedRigidbody;
			if (ferb != null) {
				groundVelocity = ferb.GetPointVelocity(transform.position);
				groundVelocity.y = 0;
			}
		}
		
		// Horizontal velocity is measured relative to the platform, clamped, then the platform's
		// velocity is added back.
		Vector3 excessiveVelocity = rb.velocity - groundVelocity;
		excessiveVelocity.y = 0;
		rb.velocity = (
			Util.Clamp(excessiveVelocity, forwardSpeed * forwardSpeed)
			+
			new Vector3(0, jumpAccel, 0)
			+
			groundVelocity
		);
		
		fallingState = FallingState.Freefall;
		
		BroadcastMessage("DidJump", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Called every step outside Stunned and Attacking; the held-jump boost runs first, then only a
	/// fresh press starts a jump.
	/// </summary>
	public void ApplyJump() {
		bool jumpInput = JumpInput;
		
		// With defaults the boost adds 3, 2.7, 2.4, … for about ten steps while held; releasing
		// zeroes it for good.
		if (jumpForceRemaining > 0 && jumpInput) {
			rb.velocity += new Vector3(0, jumpForceRemaining, 0);
			jumpForceRemaining -= jumpForceAmountDecrease;
		} else {
			jumpForceRemaining = 0;
		}
		
		// cachedJumpState keeps last step's button so only a press edge continues; it is not
		// refreshed while Stunned or Attacking.
		if (!jumpInput || cachedJumpState) {
			cachedJumpState = jumpInput;
			return;
		}
		cachedJumpState = jumpInput;

			
		if (fallingState != FallingState.Grounded) {
			// One rocket jump per airtime, only in Freefall and only once the upward speed has
			// dropped below rocketJumpThreshold; landing resets the count.
			if (fallingState == FallingState.Freefall && useRocketJump && rocketJumps < 1) {
				if (rb.velocity.y < rocketJumpThreshold) {
					rocketJumps += 1;
					ApplyJumpAction();
					jumpForceRemaining = jumpForceAmount;
					
					if (leftBoot) {
						leftBoot.SendMessage("OnRocketJump", rb.velocity);
						rightBoot.SendMessage("OnRocketJump", rb.velocity);
					}
					
					if (rocketJumpSound != null)
						rocketJumpSound.Play();
					
				}
			}
			return;
		}

		if (jumpSound != null)
			jumpSound.Play();

		ApplyJumpAction();
		jumpForceRemaining = jumpForceAmount;
	}
	
	/// <summary>
	/// Holding attack triggers in Grounded, Freefall or Gliding; the switch to Attacking below
	/// blocks repeats until landing.
	/// </summary>
	public void ApplyPlayerActions() {
		if (AttackInput) {
			if (fallingState != FallingState.Grounded && fallingState != FallingState.Freefall && fallingState != FallingState.Gliding) {
				return;
            }
            anim.Stop(tailWhip.name);
            tailWhip.time = 0;
            tailWhip.weight = 0;

            anim.Stop(attack2.name);
            attack2.time = 0;
            attack2.weight = 0;
            // Add upward/forward velocity
            if (fallingState == FallingState.Grounded) {
                // Vector3.Min caps each component at attackPriorSpeedClamp from above only;
                // negative components pass through unchanged.
                Vector3 oldVelocity = attackJumpClearsVelocity ? Vector3.Min(rb.velocity, new Vector3(attackPriorSpeedClamp,attackPriorSpeedClamp,attackPriorSpeedClamp)) : rb.velocity;

                rb.velocity = oldVelocity + transform.up * attackJumpUpAmount + transform.forward * attackJumpForwardAmount;
            }

            if (fallingState == FallingState.Grounded) {
                attack2.weight = 0.3f;
                PlayAnim(attack2, 1, 0.1f);
            } else {
                tailWhip.weight = 0.3f;
                PlayAnim(tailWhip, 1, 0.1f);
            }

            PlayAnim(backwards, 0, 0.3f);
            PlayAnim(jumpUp, 0, 0.1f);
            PlayAnim(idle, 0, 0);
            PlayAnim(running, 0, 0.3f);
            PlayAnim(jumpDown, 0, 0.1f);
            PlayAnim(strafe, 0, 0.38f);
            PlayAnim(turning2, 0, 0.38f);
            
            // Effect and trail lifetimes equal the tail-whip clip's play time, length divided by
            // speed, e.g. a 1 s clip at speed 2 lasts 0.5 s.
            if (hitEffect && fallingState != FallingState.Grounded) {
                GameObject effect = Instantiate(hitEffect, weaponPoint.position, Quaternion.identity) as GameObject;
                effect.transform.parent = transform;
                effect.transform.rotation = Quaternion.Euler(90,0,0);
                Destroy(effect, tailWhip.length / tailWhip.speed);
            }
            
            // Set after the Grounded checks above, which need the state from before the attack.
            fallingState = FallingState.Attacking;

            if(hitSound) {
                AudioSource.PlayClipAtPoint(hitSound, transform.position);
            }

            if (trailer) {
                GameObject trail = Instantiate(trailer, weaponPoint.position, Quaternion.identity) as GameObject;
                trail.transform.parent = transform;
                trail.GetComponentFrom<TrailArc>().Invoke("DoneEmitting", tailWhip.length / tailWhip.speed);
				Destroy(trail, tailWhip.length / tailWhip.speed + 2f);
            }
        }
	}
	
	public void trailEnd() {
	}

	/* Invincible stuff */
	public void OnCollisionStay(Collision c) {
		// While invincible, touching objects tagged DestroyWhenFalls explodes them if they have an
		// OrbExplosion and destroys them.
		if (c.collider.gameObject.tag == "DestroyWhenFalls" && SingletonScript<GameManager>.i.invincible) {
			var orbEx = c.collider.gameObject.GetComponentFrom<OrbExplosion>();
			if (orbEx != null) {
				orbEx.Explode();
			}
			Destroy(c.collider.gameObject);
			return;
		}
		
		// For 0.2 s after a stun, contacts are ignored so landing cannot clear the Stunned state
		// at once.
		if (Time.time - lastStunTime < 0.2f && Time.time - lastStunTime > 0) {
			return;
		}
		
		// Counts as ground only for contacts whose normal is within about 45° of up (dot above
		// 0.71) and not tagged Pickup.
		foreach(ContactPoint p in c.contacts) {
			// Only attach if a steep downward collision
			if (Vector3.Dot(p.normal, Vector3.up) > 0.71f && c.collider.gameObject.tag != "Pickup") {
				if (c.collider.attachedRigidbody) {
					// Contacts the player is moving away from faster than 1 unit/s, relative to a
					// moving body, are skipped.
					if (Vector3.Dot(rb.velocity - c.collider.attachedRigidbody.velocity, p.normal) > 1) continue;
				} else {
					if (Vector3.Dot(rb.velocity, p.normal) > 1) continue;
				}
				
				// The land sound needs a real freefall lasting over 0.3 s, which excludes brief
				// drops and states that never set startFallTime.
				float fallTime = Time.time - startFallTime;
				if (fallingState != FallingState.Grounded && landSound != null && startFallTime != 0 && fallTime > 0.3f) {
					landSound.Play();
				}
				fallingState = FallingState.Grounded;
				
				TrailOff();
				
				// Of several contacts, the most upward-facing normal becomes the ground used by
				// ApplyMovement.
				if (Vector3.Dot(p.normal, Vector3.up) > bestDot) {
					ground = c.collider;
					groundNormal = p.normal;
					bestDot = Vector3.Dot(p.normal, Vector3.up);
				}
			}
		}
	}

	/// <summary>
	/// Stuns with the gliding pose for 2 seconds, after which the normal stun clip rules apply.
	/// </summary>
	public void JumpLaunch() {
		useJumpPadStunAnimation = true;
		Invoke("EndJumpLaunch", 2);
		Stun();
	}
	public void EndJumpLaunch() {
		useJumpPadStunAnimation = false;
	}
	
	public void Stun() {
		fallingState = FallingState.Stunned;
		lastStunTime = Time.time;
	}
	
	float freezeTime = 0f;
	GameObject freezeEffectInstance;
	bool cachedJumpState;
	
	public void FreezeBriefly() {
		if (freezeEffect) {
			freezeTime = 0.2f;
		}	
	}
	
	public void Knockback(Vector3 pushAwayCenter) {
		Knockback(pushAwayCenter, 1f);
	}
	
	public void Knockback(Vector3 pushAwayCenter, float multiplier) {
		Vector3 mvmt = rb.position - pushAwayCenter;
		mvmt.y = 0;
		// Push is horizontal away from the center plus 2 × multiplier up, all scaled by
		// knockbackAmount × multiplier; multiplier 1 gives 10 sideways and 20 up, and a player
		// exactly above the center goes straight up.
		Vector3 newVel = mvmt.normalized + new Vector3(0, 2f * multiplier, 0);
		
		rb.velocity = newVel * knockbackAmount * multiplier;
		Stun();
	}
	
	/// <summary>
	/// A teleport forces Freefall unless stunned, and carries currentVel and the camera through the
	/// portal's rotation and scale.
	/// </summary>
	public void Teleported(PortalChange change) {
		SingletonScript<PortalManager>.i.PlayerTeleported();
		
		if (fallingState != FallingState.Stunned) {
			fallingState = FallingState.Freefall;
		}		
		
		currentVel = change.rot * currentVel;
		cameraController.ApplyRotation(change.rot);
		cameraController.distance *= change.scale;
		resetTrails();
	}
	
	public void resetTrails() {
		if (contrailL) {
			contrailL.ResetTrail();
			contrailR.ResetTrail();
		}
	}

	/// <summary>
	/// Attacking shares the stun icon; Freefall uses the default case.
	/// </summary>
	void OnDrawGizmos() {
		switch (fallingState) {
			case FallingState.Gliding:
				Gizmos.DrawIcon(transform.position, "flagIcon.psd");
				break;

			case FallingState.Grounded:
				Gizmos.DrawIcon(transform.position, "Down.psd");
				break;

			case FallingState.Stunned:
			case FallingState.Attacking:
				Gizmos.DrawIcon(transform.position, "Stun.psd");
				break;

			default:
				Gizmos.DrawIcon(transform.position, "FreeFall.psd");
				break;
		}
	}

	float lastStunTime;

	/// <summary>
	/// Stunned and Attacking both block jump and movement input in FixedUpdate and last until
	/// OnCollisionStay sets Grounded.
	/// </summary>
	public enum FallingState {
		Gliding, Grounded, Freefall, Stunned, Attacking
	}
	
	public enum PlayerType {
		Perry, Ferb
	}
}
