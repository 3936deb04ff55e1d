/*
 * Shared portal state: builds each portal's material and render texture, animates shader-global
 * matrices every frame, and keeps a global alpha. If a reset is requested in a frame without a
 * player teleport, the alpha drops to zero for that frame and then fades back. FinalAlpha
 * multiplies a portal's own alpha by this global value and by a distance falloff.
 */
using UnityEngine;

// Controls a bunch of global portal stuff.
public class PortalManager : SingletonScript<PortalManager> {

	/// <summary>
	/// materialProtoFull is used only for screen-sized textures, when textureSize is 0.
	/// </summary>
	public Material materialProto, materialProtoFull;

	public float fadeTime = 0.25f;
	public float pushThrough = 0.001f;

	/// <summary>
	/// 0 means render at screen size; otherwise a square power-of-two texture of this size with
	/// mipmaps.
	/// </summary>
	public int textureSize = 512;

	public AudioClip cameraWhoosh;

	public float globalAlpha { get { return alpha; } }
	private float alpha = 1f;

	public float minFadeDistance = 30f;
	public float maxFadeDistance = 100f;

	/// <summary>
	/// Degrees per second for the rotating shader patterns; a negative value turns the other way.
	/// </summary>
	private float speed1 = 150.0f, speed2 = 180.0f;
	private float bumpSpeed1 = 50, bumpSpeed2 = -75;

	private float rot1, rot2;
	private float bumpRot1, bumpRot2;

	/// <summary>
	/// Both flags are cleared in every LateUpdate, so they only link calls made in the same frame.
	/// </summary>
	private bool playerDidTeleport = false, needsReset = false;

	void Start () {
		rot1 = Random.Range(0f, 360f);
		rot2 = Random.Range(0f, 360f);
		bumpRot1 = Random.Range(0f, 360f);
		bumpRot2 = Random.Range(0f, 360f);
	}

	
	public Material CreateMaterial(){
		Material mat;
		RenderTexture tex;
		if (textureSize == 0) {
			mat = new Material (materialProtoFull);
			tex = new RenderTexture(Screen.width, Screen.height, 16);
		} else {
			mat = new Material (materialProto);
			tex = new RenderTexture(textureSize, textureSize, 16);
			// Set before Create, which allocates the texture with these settings.
			tex.isPowerOfTwo = true;
			tex.useMipMap = true;
		}

		tex.Create();

		mat.SetTexture("_RenderTex",
		               tex);
		
		return mat;
	}

	static Vector3 uniformScale = Vector3.one;

	// tell the manager the player teleported
	public void PlayerTeleported(){
		playerDidTeleport = true;
		needsReset = false;
	}

	public void ResetPortalAlpha(){
		if (!playerDidTeleport) {
			// A teleport in the same frame wins in either order: PlayerTeleported clears
			// needsReset, and a later reset request is ignored.
			needsReset = true;
		}
	}

	// fadeTime is seconds to fade from 0 to 1
	public float FadeAlpha(float alpha){
		// Example: fadeTime 0.25 and deltaTime 0.02 add 0.08 per frame, so a fade from 0 reaches 1
		// in about 13 frames.
		return Mathf.Clamp01 (alpha + Time.deltaTime / fadeTime);
	}

	private void UpdateMaterialAnimations(){
		float dt = Time.deltaTime;
		// Repeat keeps each angle in 0..360 even when the speed is negative.
		rot1 = Mathf.Repeat (rot1 + dt * speed1, 360f);
		rot2 = Mathf.Repeat (rot2 + dt * speed2, 360f);
		bumpRot1 = Mathf.Repeat(bumpRot1 + dt * bumpSpeed1, 360f);
		bumpRot2 = Mathf.Repeat(bumpRot2 + dt * bumpSpeed2, 360f);

		Matrix4x4 mat;
		// Each matrix below rotates and scales about this point, the centre of the 0–1 uv square.
		Vector3 zero = new Vector3(0.5f, 0.5f, 0);
		// Scale pulses between 0.95 and 1.05.
		mat = Matrix4x4.TRS(
			zero, Quaternion.Euler(0, 0, rot1),
			Vector3.one*(1+Mathf.Sin(Time.time*3)*0.05f)
		);
		mat = mat * Matrix4x4x.Translate(zero*-1);
		Shader.SetGlobalMatrix("PortalRotationMatrix1", mat);

		mat = Matrix4x4.TRS(
			zero, Quaternion.Euler(0, 0, rot2),
			Vector3.one*(1+Mathf.Sin((Time.time-4.3f)*2)*0.06f)
		);
		mat = mat * Matrix4x4x.Translate(zero*-1);
		Shader.SetGlobalMatrix("PortalRotationMatrix2", mat);

		// This scale swings through zero and negative values, flipping the bump pattern.
		mat = Matrix4x4.TRS(
			zero, Quaternion.Euler(0, 0, bumpRot1),
			Vector3.one*Mathf.Sin((Time.time-0.3f)*0.3f)
		);
		mat = mat * Matrix4x4x.Translate(zero*-1);
		Shader.SetGlobalMatrix("PortalBumpRotationMatrix1", mat);

		Vector3 mirroredScale = new Vector3(-1,1,1);
		mat = Matrix4x4.TRS(
			zero, Quaternion.Euler(0, 0, bumpRot2),
			mirroredScale*Mathf.Sin((Time.time-2.3f)*0.5f)
		);
		mat = mat * Matrix4x4x.Translate(zero*-1);
		Shader.SetGlobalMatrix("PortalBumpRotationMatrix2", mat);

		// Fresh random offsets each frame give the static effect.
		Shader.SetGlobalMatrix("PortalStaticMatrix",
		    Matrix4x4.TRS(
		    	new Vector3(Random.value, Random.value, 0),
				Quaternion.identity, uniformScale)
		);

		Shader.SetGlobalMatrix("LaserStaticOffset",
             Matrix4x4.TRS(
                	new Vector3(Random.value, 0,0), Quaternion.identity, uniformScale)
		);
	}

	public void LateUpdate(){
		UpdateMaterialAnimations ();

		// A requested reset holds alpha at 0 for this frame; otherwise it fades toward 1.
		if (needsReset) {
			alpha = 0;
		} else {
			alpha = FadeAlpha (alpha);
		}
		needsReset = false;
		playerDidTeleport = false;
	}

	/// <summary>
	/// Example with min 30 and max 100: a distance of 65 gives 1 - 35/70 = 0.5.
	/// </summary>
	public float DistanceAlpha(Vector3 delta){
		float sqrDistance = delta.sqrMagnitude;
		if (sqrDistance > maxFadeDistance*maxFadeDistance)
			return 0f;
		if (sqrDistance < minFadeDistance*minFadeDistance)
			return 1;
		return 1 - (Mathf.Sqrt (sqrDistance) - minFadeDistance) / (maxFadeDistance-minFadeDistance);
	}

	public float FinalAlpha(float alpha, Vector3 pos){
		// Any factor of 0 hides the portal, and OnWillRenderObject then skips rendering.
		return alpha * globalAlpha * DistanceAlpha(pos);
	}

}
