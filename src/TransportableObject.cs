using UnityEngine;


// add to things that need to travel non-linearly
// and also define meshParent as in a model with children
public class TransportableObject : Script {

	public GameObject meshParent;

	public void Teleported(PortalChange change){
		// Turns existing velocity to the exit's orientation and adds the portals' relative motion.
		rigidbody.velocity = change.rot * rigidbody.velocity + change.velocity;
	}

}
