/*
 * After Activate is called, moves the platform from its start by the offset endPosition over
 * timeToLerp seconds; Vector3.Lerp clamps the factor, so the platform then holds at the end.
 */
using UnityEngine;

public class MoveWhenActivated : MovingPlatform
{
	public Vector3 endPosition;
	public float timeToLerp = 3.0f;
	Vector3 startPosition;
	bool moving;
	float currentTime;

	protected void Start ()
	{
		startPosition = transform.position;
	}

	void Activate()
	{
		moving = true;
	}

	protected override void FixedUpdate()
	{
		if (moving)
		{
			currentTime += Time.deltaTime;
			MoveTo(Vector3.Lerp (startPosition, startPosition + endPosition, currentTime / timeToLerp));
		}
	}
}
