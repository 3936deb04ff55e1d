using UnityEngine;

// ABPlatform with a separate duration for each direction

public class ABPlatformAdjustable : ABPlatform
{
	public float secondDuration;

	protected override float GetDuration() {
		// duration applies while heading toward B, and secondDuration on the way back to A.
		return (!switchDirection)?duration:secondDuration;
	}
}
