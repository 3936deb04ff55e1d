using UnityEngine;

/// <summary>
/// Toggling on stops this object's AudioSource, which is looked up once at Start; objects without
/// one are skipped, and toggling off does nothing.
/// </summary>
public class StopAudioSource : ToggleableScript
{
    private AudioSource audioSource;

    public void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
    }

    public override void OnToggleOn(int tag)
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    public override void OnToggleOff(int tag) { }
}
