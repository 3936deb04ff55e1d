/*
 * When selected in the editor, draws a yellow line down to the first surface within 200 units and
 * a blue 3-unit line along forward.
 */
using UnityEngine;

public class TransformGizmo : MonoBehaviour {
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		RaycastHit hit;
		if(Physics.Raycast(transform.position, Vector3.down, out hit, 200f)) {
			Gizmos.DrawLine(transform.position, hit.point);
		}
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*3f);
	}
}
