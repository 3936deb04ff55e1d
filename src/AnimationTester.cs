using UnityEngine;


public class AnimationTester : Script {

	int i = 0;

	void Start () {
		i = 0;
	}

	/// <summary>
	/// Space plays the next animation state in order; after the last it resets so the next press
	/// starts at 0.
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
			i = -1;
		}
	}

}
