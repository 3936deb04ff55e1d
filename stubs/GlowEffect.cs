using UnityEngine;

// Stand-in for GlowEffect, the image effect from Unity's standard assets (not the engine, not the
// game): a plain component holding the four settings GameManager.Start writes. Nothing is drawn.
public class GlowEffect : MonoBehaviour {
	public float glowIntensity = 1.5f;
	public int blurIterations = 3;
	public float blurSpread = 0.7f;
	public Color glowTint = new Color(1f, 1f, 1f, 0f);
}
