/*
 * While enabled, sets the body moving along its local right axis at the speed picked by the last
 * toggle tag, snaps it back to its start beyond distance, and scrolls the belt texture to match.
 * Toggling off disables it and zeroes its motion through Stop.
 */
using UnityEngine;

// Controls the movement of a conveyor belt
public class ConveyorController : MovingBlock
{
    /// <summary>
    /// With this default only tag 0 indexes a valid speed.
    /// </summary>
    public float[] velocities = {1};
    public float distance = 5;    
    protected int velocityTag;
    protected Vector3 startPos;
    
    public MeshRenderer scrollMesh;
    private Material scrollMaterial;

    public override void OnToggleOn(int tag)
    {
		enabled = true;
        base.OnToggleOn(tag);
        velocityTag = tag;
    }

    public override void OnToggleOff(int tag)
    {
		enabled = false;
        base.OnToggleOff(tag);
    }

    protected virtual void Start()
    {
        if (scrollMesh)
        {
            // Works on a copy of the material, so scrolling this belt leaves other renderers that
            // share the original untouched.
            scrollMaterial = (Material)Instantiate(scrollMesh.material);
            scrollMesh.material = scrollMaterial;
        }
        startPos = rb.position;
    }

    public float velocity
    {
        get
        {
            return velocities[velocityTag];
        }
    }

    protected void FixedUpdate()
    {
        rb.WakeUp();
        rb.velocity = transform.right * velocity;

        // A distance of 0 resets the position on every step, so the body keeps its velocity but
        // never leaves startPos.
        if (distance ==0 || (startPos - rb.position).magnitude > distance)
        {
            rb.position = startPos;
        }

        if (scrollMaterial)
        {
            scrollMaterial.mainTextureOffset = new Vector2(0, -Time.time * velocity * 0.296f);
        }
    }
}
