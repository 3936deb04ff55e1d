/*
 * When toggled on, the block shakes for shakeTime seconds, falls under gravity for fallTime, then
 * glides back to its start pose over recoverTime and disables itself. Each physics step picks its
 * phase from the seconds elapsed since the toggle.
 */
using UnityEngine;

public class CollapsingBlock : MovingBlock
{
    public AudioCrumb shakingSound;

    protected float startTime;
    public float shakeTime = 2.0f;
    public float fallTime = 2.0f;
    public float recoverTime = 1.0f;

    private float shakeAmplitude = 0.5f;

    protected Quaternion rotation;
    protected Vector3 position;
    
    private Vector3 fallenPosition = Vector3.zero;

    public override void OnToggleOn(int tag)
    {
        startTime = Time.time;
        if (shakingSound != null)
        {
            shakingSound.Play();
        }
        base.OnToggleOn(tag);
    }

    public override void OnToggleOff(int tag) {}

    protected void Start()
    {
        position = transform.position;
        rotation = transform.rotation;
    }

    protected virtual void FixedUpdate()
    {
        rb.WakeUp();

        float currentTime = Time.time - startTime;
        if (currentTime > shakeTime + fallTime)
        {
            // Zero marks the fallen pose as not yet captured, so the pose where the fall ended is
            // recorded on the first recovery step.
            if (fallenPosition == Vector3.zero)
            {
                fallenPosition = transform.position;
            }
            // The factor climbs from 0 to 1 across recoverTime, and Vector3.Lerp clamps it, so the
            // block rests at its start once recovery is over.
            transform.position = Vector3.Lerp(fallenPosition, position, 
                                               (currentTime -(shakeTime + fallTime))/recoverTime);
            transform.rotation = rotation;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            rb.useGravity = false;
            if (currentTime > shakeTime + fallTime + recoverTime)
            {
                enabled = false;
            } 
        }
        else if (currentTime > shakeTime && rb.useGravity == false)
        {
            rb.useGravity = true;
        }
        else if (currentTime <= shakeTime)
        {            
            float percentTime = currentTime / shakeTime;
            
            // Influence of time on shaking
            float timeAngle = shakeAmplitude * 3 * shakeTime * Mathf.PI;
            
            // Direction of shake
            float shakeAngle = percentTime * timeAngle;
            
            Vector3 angularV = new Vector3(Mathf.Sin(shakeAngle), 0, Mathf.Cos(shakeAngle));
            // The tilt grows linearly from 0 to 10 degrees about an axis lying in the horizontal
            // plane.
            RotateTo(rotation * Quaternion.AngleAxis(percentTime * 10, angularV));
        }
    }
}
