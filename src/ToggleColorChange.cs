using UnityEngine;

/// <summary>
/// Toggling on fades the material colour from its starting colour to c over fadeDuration; toggling
/// off snaps it straight back.
/// </summary>
public class ToggleColorChange : ToggleableScript
{
    public Color c;
    public float fadeDuration = 1.0f;
    private float fadeTime;
    private Color baseColor;

    public override void OnToggleOn(int tag)
    {
        fadeTime = Time.time;
    }
    
    public override void OnToggleOff(int tag)
    {
        fadeTime = Mathf.Infinity;
    }

    private void Start()
    {
        // Begin old, end when fadeDuration expires    
        baseColor = renderer.material.color;
        // With fadeTime at infinity, the lerp factor clamps to 1, which gives the base colour.
        fadeTime = Mathf.Infinity;
    }

    private void Update()
    {
        float currentTime = Time.time;
        // Example: with fadeDuration 1, 0.25 s after toggling on the factor is 0.75, so the colour
        // is still three quarters base colour.
        Color baseColor = Color.Lerp (c, this.baseColor, 
            Mathf.Clamp01 (1 - ((currentTime - fadeTime) / fadeDuration)));
        renderer.material.color = baseColor;
    }
}
