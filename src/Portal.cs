/*
 * Linked portals that show a view through their exit and carry objects across it. Each portal
 * tracks the objects inside its trigger, paired with a mesh copy that Update keeps at the matching
 * spot past the exit. Once an object crosses the plane, it is moved, its pair is handed to the
 * exit, and the change is sent as a Teleported message. Before drawing, the portal camera moves to
 * the mirrored viewpoint with an oblique near plane at the exit. SetExit and RetargetPortals keep
 * links two-way and keep tag, renderer and colours in step with them.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Payload of the Teleported message: the rotation applied through the portal, the size ratio, and
/// a velocity term that TransportableObject adds after rotating its own velocity.
/// </summary>
public struct PortalChange {
	
	public Quaternion rot;
	public float scale;
	public Vector3 velocity;

	public PortalChange(Quaternion rot, float scale, Vector3 velocity){
		this.rot = rot;
		this.scale = scale;
		this.velocity = velocity;
	}

}

public class Portal : ToggleableScript {

	/// <summary>
	/// Renders the view from the exit side into tex, which this portal's quad material samples.
	/// </summary>
	public new Camera camera;
	public MeshRenderer portalRenderer;

	/// <summary>
	/// Linked portal; null means disconnected, which isConnected, rendering and ResetState all
	/// check.
	/// </summary>
	public Portal exit;
	/// <summary>
	/// Only the ratio matters: with 1 here and 2 on the exit, relativeScale is 2 and things come
	/// out twice as large.
	/// </summary>
	public float scale;

	/// <summary>
	/// Tracked objects farther than this from the portal are dropped without teleporting.
	/// </summary>
	public float sanityDistance;

	/// <summary>
	/// Switched on when the first object starts spanning either side of the pair, and off when none
	/// remain.
	/// </summary>
	public ToggleableScript[] toggleables;
	public int toggleTag;
	public bool toggleInvert;

	public Color portalColorMain, portalColorHighlight;

	protected PortalManager manager;
	protected RenderTexture tex;
	protected Material mat;

	/// <summary>
	/// Half the quad's side: vertices run from -vertScale to +vertScale.
	/// </summary>
	public float vertScale;

	/// <summary>
	/// obj1 is the real object. obj2 is a new empty object holding a copy of its meshParent, shown
	/// past the exit while obj1 straddles the portal. a1 and a2 are the animations that Update
	/// keeps in sync.
	/// </summary>
	protected class SpanningPair {
		public GameObject obj1, obj2;
		public Transform t1, t2;
		public Animation a1, a2;
		public SpanningPair(GameObject obj, TransportableObject tobj){
			obj1 = obj;
			obj2 = new GameObject();
			t1 = obj1.transform;
			t2 = obj2.transform;
			GameObject newMeshParent = Script.Instantiate<GameObject> (tobj.meshParent);
			newMeshParent.transform.parent = t2;
			a1 = Script.GetComponentFrom<Animation>(tobj.meshParent);
			a2 = Script.GetComponentFrom<Animation>(newMeshParent);
		}
	}

	/// <summary>
	/// Per-portal fade: reset to 0 on relink and disable, raised each Update by the manager's fade
	/// rate.
	/// </summary>
	private float _alpha = 0f;
	private Dictionary<GameObject, SpanningPair> spanningObjects = new Dictionary<GameObject, SpanningPair>();
	public bool isConnected { get { return exit && enabled; } }
	public float alpha {
		get { return _alpha; }
		set { _alpha = value; }
	}
	public bool hasSpanningObjects {
		// Checks both dictionaries, so the two portals of a pair give the same answer.
		get { return exit && (spanningObjects.Count != 0 || exit.spanningObjects.Count != 0); }
	}
	/// <summary>
	/// Last frame's value; Update compares it with the current one to fire toggles only on change.
	/// </summary>
	protected bool hadSpanningObjects = false;

	/// <summary>
	/// Used by exitRotation. An offset of d along this portal's forward maps to -d along the exit's
	/// forward.
	/// </summary>
	protected Quaternion oneEighty = Quaternion.AngleAxis (180, Vector3.up);

	// mat
	static Matrix4x4 uvScaleFinal = Matrix4x4.TRS(
		   new Vector3(0.5f,0.5f,0.5f),
		   Quaternion.identity,
		   new Vector3(0.5f,0.5f,0.5f)
		);


	// portal
	protected void MakeGeometry(){
		// make the portal from a single quad
		Mesh mesh;
		// Builds a square quad facing local z. uv carries the scaled corner positions, and uv2
		// carries plain 0–1 coordinates.
		mesh = new Mesh();
		this.GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = new Vector3[] {
			new Vector3(-1, -1, 0)*vertScale,
			new Vector3(-1, 1, 0)*vertScale,
			new Vector3(1, 1, 0)*vertScale,
			new Vector3(1, -1, 0)*vertScale
		};
		mesh.uv = new Vector2[]{
			new Vector2(-1,-1)*vertScale,
			new Vector2(-1,1)*vertScale,
			new Vector2(1,1)*vertScale,
			new Vector2(1,-1)*vertScale
		};
		mesh.uv2 = new Vector2[]{
			new Vector2(0,0), new Vector2(0,1),
			new Vector2(1,1), new Vector2(1,0)
		};
		// Two triangles, 0-1-2 and 0-2-3, cover the quad.
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}

	/// <summary>
	/// Pushes the oblique clip plane 0.05 units, used in CameraSpacePlane.
	/// </summary>
	static float clippingOffset = 0.05f;


	// Use this for initialization
	virtual public void Start () {
		// PortalManager.i must exist before any portal starts, because the material comes from it.
		manager = PortalManager.i;
		MakeGeometry ();

		// setup material
		mat = manager.CreateMaterial ();
		mat.SetColor ("_Color", portalColorMain);
		mat.SetColor ("_Color2", portalColorHighlight);
		Material portalMat = portalRenderer.material;
		portalMat.SetColor ("_Color", portalColorMain);
		portalMat.SetColor ("_Color2", portalColorHighlight);
		// The manager stores a new render texture on each material, so each portal gets its own
		// camera target.
		tex = (RenderTexture) mat.GetTexture ("_RenderTex");
		camera.targetTexture = tex;
		GetComponent<MeshRenderer>().material = mat;

		// match everything to portal
		SetExit (exit);
	}

	/// <summary>
	/// The tag is ignored here; MultiPortal uses it to choose an exit.
	/// </summary>
	override public void OnToggleOn(int tag){
		enabled = true;
	}

	override public void OnToggleOff(int tag){
		enabled = false;
	}
	
	virtual public void OnEnable(){
		ResetState ();
	}

	virtual public void OnDisable(){
		ResetState ();
		// Zeroed so a portal that is enabled again fades in from nothing.
		alpha = 0;
	}

	public Quaternion exitRotation {
		get {
			return transform.rotation * oneEighty;
		}
	}

	public float relativeScale {
		get {
			// Example: exit.scale 3, scale 1.5 gives 2.
			return exit.scale/scale;
		}
	}

	// teleport
	public Vector3 ConvertPoint (Vector3 point) {
		// Example with equal scales: a point 1 unit along this portal's forward lands 1 unit along
		// -exit.forward from the exit's centre.
		Vector3 delta = (point-transform.position) * relativeScale;
		return exit.exitRotation * Quaternion.Inverse(transform.rotation) * delta + exit.transform.position;
	}

	public Quaternion portalRotation {
		get {
			return exit.exitRotation * Quaternion.Inverse(transform.rotation);
		}
	}

	public Quaternion ConvertRotation (Quaternion rotation) {
		return portalRotation*rotation;
	}
	
	public bool IsBehindPortal(Vector3 point){
		return IsBehindPortal (point, 0);
	}
	public bool IsBehindPortal(Vector3 point, float epsilon){
		Vector3 forward = transform.forward;
		// True when the point lies on the forward side of the plane. epsilon widens that side:
		// with 0.01, a point 0.005 in front still counts.
		return Vector3.Dot (forward, point) - Vector3.Dot (forward, transform.position) > -epsilon;
	}
	/// <summary>
	/// Velocity of the rigidbody this portal's collider is attached to, measured at the portal's
	/// own position, or zero when there is none.
	/// </summary>
	protected Vector3 RelativeVel(Vector3 point){
		point = transform.position;
		var rb = collider.attachedRigidbody;
		if(rb) {
			return rb.GetPointVelocity(point);
		}
		return Vector3.zero;
	}

	// on teleport
	protected virtual void Teleport(GameObject obj, Vector3 pos, Quaternion rot){
		// Links the exit back to this portal before the handover, so the pair is two-way after a
		// teleport.
		exit.SetExit (this);
		RemoveSpanningObject (obj);

		// obj came from this portal's dictionary, which only holds objects with a
		// TransportableObject, so the exit builds a fresh pair for it.
		SpanningPair pair = exit.AddSpanningObject (obj);
		float scale = relativeScale;
		Vector3 oldPos2 = pair.t2.position, oldPos1 = pair.t1.position;
		// The copy takes the real object's old place and rotation, while the real object moves to
		// the converted point.
		pair.t2.position = oldPos1;
		pair.t2.rotation = pair.t1.rotation;
		pair.t2.localScale *= scale;
		// Offset against the exit's forward so the object does not start out on the exit's breach
		// side.
		pair.t1.position = pos - exit.transform.forward*manager.pushThrough;
		pair.t1.rotation = rot*pair.t1.rotation;
		pair.t1.localScale *= scale;

		AudioSource.PlayClipAtPoint(
			manager.cameraWhoosh,
			oldPos1
		);
		AudioSource.PlayClipAtPoint(
			manager.cameraWhoosh,
			pair.t1.position
		);

		// transfer some of our velocity
		PortalChange change = new PortalChange(
			rot, scale, // transform
			exit.RelativeVel(oldPos2) - rot*RelativeVel(oldPos1)
		);
		// DontRequireReceiver lets objects with no Teleported handler pass through. The portal
		// also messages itself so other components on it can react.
		obj.SendMessage("Teleported", change, SendMessageOptions.DontRequireReceiver);
		SendMessage("Teleported", obj, SendMessageOptions.DontRequireReceiver);
	}

	virtual public void Update (){
		if (!isConnected)
			return;
		bool hasSpanningObj = hasSpanningObjects;
		// Fades up, but is capped at 0.8 while anything spans: an alpha of 1 drops to 0.8.
		alpha = Mathf.Min(manager.FadeAlpha (alpha), hasSpanningObj ? 0.8f : 1);

		if (!hadSpanningObjects && hasSpanningObj) {
			// toggle on while has spanning
			ToggleOn(toggleables, toggleTag, toggleInvert);

		} else if (hadSpanningObjects && !hasSpanningObj) {
			// toggle off when no longer spanning
			ToggleOff(toggleables, toggleTag, toggleInvert);
		}
		hadSpanningObjects = hasSpanningObj;

		// copies spanning objects and checks for teleport with intentional object copying
		foreach(KeyValuePair<GameObject,SpanningPair> entry in new Dictionary<GameObject,SpanningPair>(spanningObjects)) {
			// The loop walks a copy because RemoveSpanningObject and Teleport change
			// spanningObjects while it runs.
			SpanningPair pair = entry.Value;

			// is the object too far away? remove it without teleporting
			if(Vector3.Distance(transform.position, pair.t1.position) > sanityDistance) {
				RemoveSpanningObject(pair.obj1);

			} else if (IsBehindPortal(pair.t1.position)) {
				// object breached? TELEPORT!
				Teleport(pair.obj1,
				         ConvertPoint(pair.t1.position),
				         portalRotation);

			} else {

				// object isn't breached, so it is still spanning
				pair.t2.position = ConvertPoint (pair.t1.position);
				// Keeps the copy mirrored past the exit, scaled by the size ratio.
				pair.t2.rotation = ConvertRotation (pair.t1.rotation);
				pair.t2.localScale = pair.t1.localScale * relativeScale;

				// sync animations
				if(pair.a1) {
					// The copy was made from the same meshParent, so its states are looked up by
					// the original's state names.
					foreach(AnimationState state in pair.a1) {
						var state2 = pair.a2[state.name];
						state2.enabled = state.enabled;
						state2.weight = state.weight;
						state2.wrapMode = state.wrapMode;
						state2.time = state.time;
						state2.speed = state.speed;
					}
				}

			}
		}
	}

	public void OnWillRenderObject (){
		if (!isConnected) {
			if(mat) {
				mat.SetFloat ("_Fade", 0);
			}
			return;
		}
		// Camera.current is whichever camera is about to draw this portal, so the view is rebuilt
		// for each viewer.
		Camera cam = Camera.current;
		Vector3 crossPos = cam.transform.position;
		// Combines this portal's fade, the manager's global alpha and a falloff with the viewer's
		// distance.
		float localAlpha = manager.FinalAlpha (alpha, crossPos - transform.position);
		// The 0.01 margin also treats a viewer almost on the plane as behind it.
		if (IsBehindPortal(crossPos, 0.01f) || localAlpha == 0) {
			// we are behind the portal, don't bother
			mat.SetFloat ("_Fade", 0);
			return;
		}
		// magic movement
		Vector3 pos = ConvertPoint (crossPos);
		camera.transform.position = pos;
		camera.transform.rotation = ConvertRotation(cam.transform.rotation);
		// projection
		Matrix4x4 projection = cam.projectionMatrix;
		// Clip plane at the exit, so geometry between the portal camera and the exit plane is not
		// drawn.
		Vector4 clipPlane = CameraSpacePlane(camera, exit.transform.position, exit.transform.forward);
		CalculateObliqueMatrix(ref projection, clipPlane);
		camera.projectionMatrix = projection;
		camera.Render();
		// mat
		Matrix4x4 matrix = uvScaleFinal * cam.projectionMatrix * cam.worldToCameraMatrix * transform.localToWorldMatrix;
		mat.SetMatrix("_ProjMatrix", matrix);
		mat.SetFloat ("_Fade", localAlpha);
	}

	
	protected SpanningPair AddSpanningObject(GameObject obj){
		TransportableObject tObj = GetComponentFrom<TransportableObject> (obj);
		if (tObj) {
			if(!spanningObjects.ContainsKey(obj)) {
				// A repeat entry is ignored and the existing pair is returned; objects without a
				// TransportableObject give null.
				spanningObjects.Add (obj, new SpanningPair (obj, tObj));
			}
			return spanningObjects[obj];
		}
		return null;
	}

	public void OnTriggerEnter(Collider collider){
		GameObject obj = collider.gameObject;
		// Objects with this tag are exploded and destroyed instead of being tracked.
		if(obj.tag == "DestroyWhenFalls") {
			GetComponentFrom<OrbExplosion>(obj).Explode ();
			Destroy(obj);
		} else {
			AddSpanningObject(obj);
		}
	}

	protected void RemoveSpanningObject(GameObject obj){
		if(spanningObjects.ContainsKey(obj)) {
			// The mesh copy is destroyed along with the entry.
			Destroy (spanningObjects[obj].obj2);
			spanningObjects.Remove (obj);
		}
	}

	public void OnTriggerExit(Collider collider){
		RemoveSpanningObject(collider.gameObject);
	}

	// make everything fit
	protected void ResetState(){
		// collider
		if (collider)
			collider.isTrigger = true;
		// renderer
		if (portalRenderer)
			portalRenderer.enabled = isConnected;
		// coloring
		if (exit) {
			// Takes the linked portal's colours into this portal's fields.
			portalColorMain = exit.portalColorMain;
			portalColorHighlight = exit.portalColorHighlight;
		}
		// The Portal tag is kept only while connected.
		gameObject.tag = isConnected ? "Portal" : "Untagged";
	}

	public void SetExit(Portal exit){
		// Fade restarts when the link changes or is cleared; setting the same non-null exit keeps
		// it.
		if(this.exit != exit || !exit) {
			alpha = 0;
		}
		this.exit = exit;
		ResetState ();
	}

	/// <summary>
	/// The old partners of a and b are unlinked first, so none is left pointing at a portal that
	/// has moved on.
	/// </summary>
	public static void RetargetPortals(Portal a, Portal b){
		if(a.exit) {
			a.exit.SetExit(null);
		}
		if(b.exit) {
			b.exit.SetExit(null);
		}
		a.SetExit(b);
		b.SetExit(a);
	}
	
	static float sgn(float a)
	{
		// Sign used to choose the clip-space corner; 0 maps to 0.
		if (a > 0.0f) return 1.0f;
		if (a < 0.0f) return -1.0f;
		return 0.0f;
	}
	
	// Given position/normal of the plane, calculates plane in camera space.
	Vector4 CameraSpacePlane (Camera cam, Vector3 pos, Vector3 normal)
	{
		// Converts the plane to camera space as (normal, distance) with the normal negated, and
		// shifts it by clippingOffset.
		Matrix4x4 m = cam.worldToCameraMatrix;
		Vector3 cpos = m.MultiplyPoint( pos );
		Vector3 cnormal = m.MultiplyVector( normal ).normalized * -1;
		return new Vector4( cnormal.x, cnormal.y, cnormal.z, clippingOffset - Vector3.Dot(cpos,cnormal) );
	}

	
	// Adjusts the given projection matrix so that near plane is the given clipPlane
	// clipPlane is given in camera space. See article in Game Programming Gems 5.
	private static void CalculateObliqueMatrix (ref Matrix4x4 projection, Vector4 clipPlane)
	{
		// q is the clip-space corner farthest from the plane. The scaled plane replaces the
		// matrix's third row (column-major indices 2, 6, 10, 14), which turns the near plane into
		// clipPlane.
		Matrix4x4 inv = projection.inverse;
		Vector4 q, c;
		c = new Vector4(
			sgn(clipPlane.x),
			sgn(clipPlane.y),
			1.0f,
			1.0f
		);
		q = inv * c;
		Vector4 temp = clipPlane * (2.0F / (Vector4.Dot (clipPlane, q)));
		projection[2] = temp.x;
		projection[6] = temp.y;
		projection[10] = temp.z - projection[11];
		projection[14] = temp.w;
	}
}
