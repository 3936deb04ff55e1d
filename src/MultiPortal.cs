/*
 * A portal whose exit is chosen from a list. While rotating, it moves to the next exit every wait
 * seconds and skips a step whenever anything spans the current pair. Toggling it on with a
 * non-negative tag locks it onto the exit at that index.
 */
using UnityEngine;

public class MultiPortal : Portal {

	public Portal[] exits;

	public float wait;

	public int index;

	public bool rotate = true;

	public Portal currentExit{
		get{
			return exits[index];
		}
	}

	public override void OnToggleOn(int tag) {
		if(tag < 0) {
			rotate = true;
		} else {
			rotate = false;
			index = tag;
		}
		base.OnToggleOn(tag);
	}

	override public void OnEnable(){
		base.OnEnable ();

		if(rotate) {
			// The first call runs at once and advances before retargeting, so with index 0 the
			// first exit used is exits[1].
			InvokeRepeating("RotatePortals", 0, wait);
		} else {
			Invoke("Retarget", 0);
		}
	}

	override public void OnDisable(){
		CancelInvoke();
	}

	void RotatePortals(){
		if (hasSpanningObjects) {
			// don't rotate while an
			// object is occupying space
			return;
		}
		index += 1;
		// Wraps around: with three exits, index 2 becomes 3 % 3 = 0.
		index %= exits.Length;
		Retarget ();
	}

	void Retarget(){
		RetargetPortals (this, currentExit);
	}
}
