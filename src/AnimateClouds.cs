using UnityEngine;

public class AnimateClouds : Script
{
	private float rotationRate;
	public Rangef rotationRange;
	
	// Use this for initialization
	void Start ()
	{
		// Each cloud gets its own spin rate, and its height is offset by up to plus or minus 1.1.
		rotationRate = rotationRange.random;
		//protrude out of the level
		Vector3 v = transform.transform.position;
		v.y += Random.Range(-1.1f, 1.1f);
		transform.transform.position = v;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//spin the cloud
		transform.Rotate(new Vector3(0,0,rotationRate*Time.deltaTime));
	}
}
