/*
 * Moves the block along its local right axis at the speed picked by the last toggle tag, and snaps
 * it back to its start once it has gone further than distance. The speeds, the distance and the
 * enabled state are copied from the controller at Start.
 */
using UnityEngine;

// Moves rbject on child when it touches
public class ConveyorChild : MovingBlock
{    
    protected int velocityTag;
    public float[] velocities;    
    public float distance;    
    protected Vector3 startPos;

    public ConveyorController controller;

    public override void OnToggleOn(int tag)
    {
        base.OnToggleOn(tag);
        velocityTag = tag;
    }

    protected void Start ()
    {
        startPos = rb.position;

        velocities = controller.velocities;
        distance = controller.distance;
        enabled = controller.enabled;
        }

    public float velocity
    {
        get
        {
            // The tag from the last OnToggleOn indexes velocities, so it must lie within the
            // array.
            return velocities[velocityTag];
        }
    }
    
    protected void FixedUpdate()
    {
        rb.WakeUp();
        rb.velocity = transform.right * velocity;


        if (distance ==0 || (startPos - rb.position).magnitude > distance)
        {
            rb.position = startPos;
        }
    }
}
