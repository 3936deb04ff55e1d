/*
 * Moves a platform through a progress value alpha in 0..1, which advances by fixedDeltaTime /
 * GetDuration each physics step and runs backwards when switchDirection is set. tValue eases alpha
 * with the chosen curve. Subclasses turn tValue into a pose through currentPosition and
 * currentRotation, and FixedUpdate reaches that pose with MoveTo and RotateTo. Overshoot past
 * either end goes to DiffOver or DiffUnder, which subclasses use to bounce, stop or change leg.
 */
using UnityEngine;

public class MovingPlatform : MovingBlock
{
    public enum Interpolate { Lerp, Hermite, Sinerp, Coserp, Berp };
    public float duration = 3;
    public Interpolate interpolationType = Interpolate.Hermite;

    public bool useRotation;
    protected bool switchDirection;
    protected float alpha;
    
    protected override void Stop()
    {
        base.Stop();
        // Places the body exactly on the pose for the current alpha, not wherever the last
        // velocity step left it.
        rb.position = currentPosition;
        if (useRotation)
        {
            rb.rotation = currentRotation;
        }
    }

    // Get interpolation formula for this instance
    protected float tValue
    {
        get
        {
            switch (interpolationType)
            {
                
            case Interpolate.Lerp:
                return alpha;
            case Interpolate.Hermite:
                return Mathfx.Hermite(0, 1, alpha);
            case Interpolate.Sinerp:
                return Mathfx.Sinerp(0, 1, alpha);
            case Interpolate.Coserp:
                return Mathfx.Coserp(0, 1, alpha);
            case Interpolate.Berp:
                return Mathfx.Berp(0, 1, alpha) * 0.9f;
            default:
                return 0;
            }
        }
    }

    // Called when alpha increases above 1
    protected virtual void DiffOver(float diff) {}
    // Called when alpha decreases below 0
    protected virtual void DiffUnder(float diff) {}


    protected virtual Vector3 currentPosition
    {
        get
        {
            // Without an override the target is the body's own position, so MoveTo produces no
            // motion.
            return rb.position;
        }
    }
    
    protected virtual Quaternion currentRotation
    {
        get
        {
            return rb.rotation;
        }
    }
    
    protected virtual float GetDuration() 
    {
        return duration;
    }

    // Updates alpha.  
    protected virtual void UpdateAlpha()
    {
        // With duration 3 and a 0.02 s step, alpha moves about 0.0067 per step, so from 0.998 it
        // reaches about 1.0047.
        float updateAlpha = alpha + Time.fixedDeltaTime/GetDuration() * (switchDirection ? -1 : 1);
        alpha = Mathf.Clamp01(updateAlpha);

        // Difference is what remains over 1 after alpha is set or what remains under 0
        float diff = updateAlpha - alpha;
        // In that example alpha clamps to 1 and diff 0.0047 goes to DiffOver; an undershoot gives
        // a negative diff that goes to DiffUnder.
        if (diff > 0)
        {
            DiffOver(diff);
        }
        else if (diff < 0)
        {
            DiffUnder(diff);
        }
    }

    protected virtual void FixedUpdate()
    {
        // Alpha is updated before moving, so any bounce or leg change made on overshoot already
        // shapes this step's target.
        UpdateAlpha();

        // Move
        MoveTo(currentPosition);
        if (useRotation)
        {
            RotateTo(currentRotation);
        }
    }
}
