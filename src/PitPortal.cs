/*
 * A portal that follows the player horizontally while keeping its own height. After each teleport
 * it clears the exit portal's link, disconnectDelay seconds later.
 */
using UnityEngine;

public class PitPortal : Portal {

	public float disconnectDelay;


	public override void Update(){
		// keep y axis position at that of player
		Vector3 pos = Player.i.transform.position;
		pos.y = transform.position.y;
		transform.position = pos;

		base.Update();
	}

	protected override void Teleport(GameObject obj, Vector3 pos, Quaternion rot){
		base.Teleport (obj, pos, rot);
		Invoke("DisconnectAfterDelay", disconnectDelay);
	}

	void DisconnectAfterDelay(){
		exit.SetExit (null);
	}

}
