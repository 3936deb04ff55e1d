/*
 * Moves a platform between its starting pose and end, along an arc around slerpAnchor when one is
 * set, showing the renderer on reaching the start and hiding it on reaching the end.
 * MovingPlatform advances alpha each physics step and calls DiffOver or DiffUnder on overshoot;
 * these reflect alpha back inside 0..1 and flip the direction.
 */
using UnityEngine;


public class ABPlatformDisappearer : MovingPlatform
{

    public Transform end;
    public Transform slerpAnchor;
    protected Vector3 APos, BPos;
    protected Vector3 slerpPos;
    protected Quaternion ARot, BRot;

    public MeshRenderer renderer;

    protected void Start()
    {
        print("Start platform");
        APos = transform.position;
        BPos = end.position;
        if (slerpAnchor)
        {
            slerpPos = slerpAnchor.position;
        }
        ARot = transform.rotation;
        BRot = end.rotation;
    }

    protected override void Stop()
    {
        print("Stop platform");
        base.Stop();
        rb.position = currentPosition;
        if (useRotation)
        {
            rb.rotation = currentRotation;
        }
    }

    protected virtual void ReachedA()
    {
        switchDirection = false;
        renderer.enabled = true;
    }

    protected virtual void ReachedB()
    {
        switchDirection = true;
        renderer.enabled = false;
    }

    protected override Vector3 currentPosition
    {
        get
        {
            if (slerpAnchor)
            {
                // Interpolating the offsets from the anchor, rather than the points themselves,
                // curves the path around the anchor.
                return slerpPos + Vector3.Slerp(APos - slerpPos, 
                                                BPos - slerpPos, tValue);
            }
            return Vector3.Lerp (APos, BPos, tValue);
        }
    }
    
    protected override Quaternion currentRotation
    {
        get
        {
            return Quaternion.Slerp (ARot, BRot, tValue);
        }
    }



    protected override void DiffOver(float diff)
    {
        // diff is the overshoot past 1: with alpha clamped to 1 and diff 0.02, alpha becomes 0.98
        // and the platform heads back.
        alpha -= diff;
        ReachedB();
    }

    protected override void DiffUnder(float diff)
    {
        alpha -= diff;
        ReachedA();
    }

}
