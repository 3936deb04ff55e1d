/*
 * Moves a platform between its starting pose A and the pose of end B, either in a straight line or
 * along an arc around slerpAnchor, driven by the base class's tValue. Start records both poses,
 * and the position and rotation properties blend between them. Reaching either end flips
 * switchDirection through the overridable ReachedA and ReachedB hooks.
 */
using UnityEngine;

public class ABPlatform : MovingPlatform
{
    
    public Transform end;
	public Transform slerpAnchor;

    protected Vector3 APos, BPos, slerpPos;
    protected Quaternion ARot, BRot;

    protected void Start()
    {                                                     
		APos = transform.position;
		BPos = end.position;

		if(slerpAnchor)
		{
			slerpPos = slerpAnchor.position;
		}

        ARot = transform.rotation;
        BRot = end.rotation;
    }

    protected override void Stop()
	{
		base.Stop();
        // Snaps the rigidbody to the exact pose at the current tValue.
        rb.position = currentPosition;

        if (useRotation)
        {
            rb.rotation = currentRotation;
        }
    }


    protected virtual void ReachedA() 
    { 
        switchDirection = false;
    }
    protected virtual void ReachedB() 
    { 
        switchDirection = true;
    }

    protected override Vector3 currentPosition
    {
        get 
        {           
			if (slerpAnchor)
			{
				// Slerps the offsets from the anchor. With the anchor at the origin, A=(1,0,0),
				// B=(0,1,0) and tValue 0.5, this gives about (0.707,0.707,0).
				return slerpPos + Vector3.Slerp(APos - slerpPos, BPos - slerpPos, tValue);
			}
			else
			{
				return Vector3.Lerp(APos, BPos, tValue);
			}
        }
    }
    protected override Quaternion currentRotation
    {
        get 
        {
            return Quaternion.Slerp(ARot, BRot, tValue);
        }
    }

    protected override void DiffOver(float diff)
    {
        // Takes diff off alpha before running the B arrival hook.
        alpha -= diff;
        ReachedB();
    }

    protected override void DiffUnder(float diff)
    {
        alpha -= diff;
        ReachedA();
    }
}
