using UnityEngine;

public class WaypointPlatform : MovingPlatform
{
    public bool loop = true;
    public Transform[] waypoints;
    protected Vector3[] positions;
    protected Quaternion[] rotations;
    
    protected int waypointIndex;
    protected Vector3 APos, BPos;
    protected Quaternion ARot, BRot;

    
    protected virtual void Start()
    {
        // Get the waypoint positions and rotations
        int size = waypoints.Length + 1;
        positions = new Vector3[size];
        rotations = new Quaternion[size];
        positions[0] = transform.position;
        rotations[0] = transform.rotation;
        for (int i = 0; i < waypoints.Length; i++)
        {
            Transform waypoint = waypoints[i];            
            positions[i + 1] = waypoint.position;
            rotations[i + 1] = waypoint.rotation;
        }
        SetLeg(0);
    }

    protected override Vector3 currentPosition
    {
        get
        {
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
        // Exceeded beyond destination leg has finished; end
        if (!loop && waypointIndex == waypoints.Length - 1)
        {
            alpha = 1;
            Stop();
        }
        // Loop end to beginning
        else
        {            
            // The overshoot carries into the next leg so no travel time is lost.
            SetLeg(waypointIndex + 1);
            alpha = diff;
        }
    }

    protected override void DiffUnder(float diff)
    {        
        // Decreased lower than start leg has reset; end
        if (!loop && waypointIndex == 0)
        {   
            alpha = 0;
            Stop();
        }
        // Loop beginning to end
        else
        {
            // diff is negative here, so this places alpha just under 1 on the previous leg.
            SetLeg(waypointIndex - 1);
            alpha = 1 + diff;
        }
    }

    // Set this platform's interpolation to a certain waypoint pairing
    protected virtual void SetLeg(int index)
    {   
        // Wrap around (index & length are invariantly positive)
        int size = waypoints.Length + 1;
        if (index < 0)
        {
            index = size + index;
        }
        else if (index >= size)
        {
            index -= size;
        }

        waypointIndex = index;
        
        APos = positions[index];
        ARot = rotations[index];
        // The last leg closes the loop from the final waypoint back to the starting pose.
        BPos = positions[(index + 1) % size];
        BRot = rotations[(index + 1) % size];
        // A leg starts at its beginning; DiffOver and DiffUnder then set the carried alpha.
        alpha = 0;
    }
}
