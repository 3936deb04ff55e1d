/*
 * Clears the trail by setting its time to zero, then restores the time saved in Start on the next
 * Update, so the trail starts fresh.
 */
using UnityEngine;

public class ContrailMagic : Script
{
	private TrailRenderer t;
	private float time;
	
	private bool nextFrameReset = false;
	
	public void Start()
	{
		t = GetComponent<TrailRenderer>();
		t.enabled = true;
		time = t.time;
	}
	
	public void ResetTrail()
	{
		Off();
		nextFrameReset = true;
	}
	
	public void Update()
	{
		if(nextFrameReset)
		{
			On();
			nextFrameReset = false;
		}
	}
	
	public void On() { t.time = time; }
	public void Off() { t.time = 0; }
}
