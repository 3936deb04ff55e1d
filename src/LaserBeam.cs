/*
 * Each frame, rebuilds the beam from scratch. Old segment objects are destroyed and the beam
 * length moves toward maxDist. A recursive raycast then follows the beam through portals, spawning
 * one line per leg. The final hit places the end spot, knocks back or stuns the player, and sends
 * enter/exit calls to a LaserSwitch. Toggling only flips enabled, and OnEnable/OnDisable show or
 * hide the spots, sound and segments.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserBeam : ToggleableScript {
	
	public LayerMask layerMask;
	/// <summary>
	/// Each raycast starts this far ahead of its origin, so a leg that begins on a portal surface
	/// starts just past it.
	/// </summary>
	public float gap = 0.01f;

	public GameObject linePrefab;
	public GameObject laserSpotPrefab;
	private GameObject laserSpot1;
	private GameObject laserSpot2;
	private Transform laserSpot2Transform;
	public AudioClip laserLoop;
	private AudioSource audioSource;
	
	public float maxDist = 100;
	public float laserSpeed = 50;
	public bool laserFreezesPlayer = false;
	
	public AudioCrumb laserPowerup;
	
	private float stunTime = 0;
	private float laserTime = 0;
	/// <summary>
	/// Current beam length. It is reset to the path length of any non-portal hit, then moved back
	/// toward maxDist each frame, so the beam regrows after an obstacle leaves.
	/// </summary>
	private float dist;

	private List<GameObject> lineList = new List<GameObject>();
	
	void Start ()
	{
		// Spot 1 stays at the emitter; spot 2 is moved to the hit point each frame.
		laserSpot1 = Instantiate (laserSpotPrefab, transform.position, Quaternion.identity) as GameObject;
		laserSpot2 = Instantiate (laserSpotPrefab, transform.position, Quaternion.identity) as GameObject;
		laserSpot1.transform.parent = transform;
		laserSpot2.transform.parent = transform;
		laserSpot2Transform = laserSpot2.transform;	// caching to obviate repetitive Find() calls
		
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = true;
		audioSource.clip = laserLoop;
		// OnEnable ran before Start, when the source didn't exist yet, so the loop starts here.
		audioSource.Play ();
	}
	
	public override void OnToggleOn (int tag)
	{
		enabled = true;
	}
	
	void OnEnable ()
	{
		if (laserSpot1)
		        laserSpot1.active = true;
		if (audioSource)
			audioSource.Play ();
		
		if(laserPowerup != null)	
			laserPowerup.Play();
	}
	
	void OnDisable ()
	{
		EraseLines ();
		// Passing null sends OnBeamExit to whichever switch the beam last rested on.
		ToggleLaserSwitch(null);
		
		if (laserSpot1 != null)
			laserSpot1.active = false;
		if (laserSpot2 != null)
			laserSpot2.active = false;
		if(audioSource != null)
			audioSource.Stop();
	}
	
	public override void OnToggleOff (int tag)
	{
		enabled = false;
	}

	private void AddLine (Vector3 start, Vector3 end)
	{
		GameObject newLine = Instantiate (linePrefab) as GameObject;
		lineList.Add (newLine);

		LineRenderer line = GetComponentFrom<LineRenderer> (newLine);
		line.SetPosition (0, start);
		line.SetPosition (1, end);
	}
	
	/// <summary>
	/// Casts along dir for up to dist. On a portal it records the leg, brightens both portal ends
	/// and recurses from the converted exit point with the rotated direction. The recursion carries
	/// the remaining distance, and distSum holds the length already used. Example: with dist 100, a
	/// portal at 30 and a wall 20 past the exit, dist becomes 50. A miss draws the full remaining
	/// length and returns a hit with no collider. Because it writes this.dist, the gizmo call
	/// changes the beam length too.
	/// </summary>
	private RaycastHit PortalRaycast (Vector3 start, Vector3 dir, float dist, float distSum, ChunkDelegate addChunk)
	{
		RaycastHit hit;
		// The bool result is ignored; the collider checks below handle a miss.
		Physics.Raycast (start + dir * gap, dir, out hit, dist, layerMask);
		Collider collider = hit.collider;

		if (collider) {
			if (collider.tag == "Portal") {	// IFF hit a portal
				Portal portal = GetComponentFrom<Portal> (collider.gameObject);
				portal.alpha = 0.8f;
				portal.exit.alpha = 0.8f;
				addChunk (start, hit.point);
				return PortalRaycast (portal.ConvertPoint (hit.point), portal.portalRotation * dir, dist - hit.distance, distSum + hit.distance, addChunk);
			} else {	// hit something else
				addChunk (start, hit.point);
				this.dist = distSum + hit.distance;
				return hit;
			}
		} else {	//hit nothing
			addChunk (start, start + dir * dist);
			return hit;
		}
	}
	
	private static string GetHitTag (RaycastHit hit)
	{
		return (hit.collider) ? hit.collider.gameObject.tag : null;
	}
	
	private void EraseLines ()
	{
		foreach (GameObject lineObj in lineList) {
			Destroy (lineObj);
		}
		lineList.Clear ();
	}
	
	private LaserSwitch lastSwitch;
	
	private void ToggleLaserSwitch (LaserSwitch thisSwitch)
	{
		// Callbacks fire only when the hit switch changes, so a beam resting on one switch calls
		// OnBeamEnter once.
		if (thisSwitch != lastSwitch) {
			if (lastSwitch) {
				lastSwitch.OnBeamExit ();
			}
			if (thisSwitch) {
				thisSwitch.OnBeamEnter ();
			}
			lastSwitch = thisSwitch;
		}
	}

	void Update ()
	{
		EraseLines ();

		// Step size is laserSpeed × deltaTime toward maxDist.
		dist = Util.ConstantLerp (dist, maxDist, laserSpeed * Time.deltaTime);
		RaycastHit hit = PortalRaycast (transform.position, transform.forward, dist, 0, AddLine);
		if (hit.collider) {
			// laserTime counts continuous time on the player and resets when the beam ends
			// anywhere else. In freeze mode, each frame on the player refreshes a one-second stun,
			// and knockback begins only after more than a second. Otherwise knockback applies
			// every frame.
			if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Player")){
				laserTime += Time.deltaTime;
				if(laserFreezesPlayer){
					stunTime = 1;
					if (laserTime > 1)
						SingletonScript<PlayerController>.i.Knockback(hit.point, .4f);
				}
				else{
					SingletonScript<PlayerController>.i.Knockback(hit.point, .9f);
				}
			}
			else{
				laserTime = 0;
			}
			laserSpot2Transform.position = hit.point;
			laserSpot2.active = true;
		} else {
			laserSpot2.active = false;
			laserTime = 0;
		}
		
		// stunTime keeps falling below zero, so stun and freeze continue for about one second
		// after the beam leaves the player.
		if (stunTime > 0){
			SingletonScript<PlayerController>.i.Stun();
			SingletonScript<PlayerController>.i.FreezeBriefly();
		}
		stunTime -= Time.deltaTime;
	        
		ToggleLaserSwitch (GetHitComponent<LaserSwitch>(hit));
	}

	private void AddGizmoLine (Vector3 start, Vector3 end)
	{
		Gizmos.DrawLine (start, end);
	}

	/// <summary>
	/// Draws the full maxDist path, including portal legs, in the editor.
	/// </summary>
	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		PortalRaycast (transform.position, transform.forward, maxDist, 0, AddGizmoLine);
	}

	/// <summary>
	/// Lets the same traversal spawn line objects or draw gizmo lines.
	/// </summary>
	private delegate void ChunkDelegate (Vector3 start, Vector3 end);
}
