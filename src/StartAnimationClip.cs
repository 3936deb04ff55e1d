using UnityEngine;

/// <summary>
/// Toggling on makes ac the Animation's default clip and plays it; toggling off plays whatever clip
/// is currently the default.
/// </summary>
public class StartAnimationClip : ToggleableScript
{
    public Animation a;
    public AnimationClip ac;

    public override void OnToggleOn(int tag)
    {
        PlayAnimationClip(0);
    }

	public void PlayAnimationClip(float nothing)
	{
		a.clip = ac;
		a.Play();
	}

    public override void OnToggleOff(int tag)
    {
        a.Play();
    }
}
