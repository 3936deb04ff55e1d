using UnityEngine;


public class AnimationTester : Script {

	int i = 0;

	void Start () {
		i = -1;
	}

	/// <summary>
	/// Space plays the next animation state in order, from state 0; after the last it starts again
	/// at 0.
	/// </summary>
	void Update (){
		if (Input.GetKeyDown ("space")) {
			i ++;
			int j = 0;
			foreach(AnimationState state in animation) {
				if(i == j) {
					animation.clip = state.clip;
					animation.Play();
					return;
				}
				j++;
			}
			// Past the last state: start again, and this press plays state 0.
			i = -1;
			if (j > 0) Update();
		}
	}

}
