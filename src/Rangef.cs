using UnityEngine;

/// <summary>
/// A range of floats; random gives a new value between min and max at each read.
/// </summary>
[System.Serializable]
public struct Rangef {
	public float min;
	public float max;

	public Rangef(float min, float max) {
		this.min = min;
		this.max = max;
	}

	public float random {
		get { return Random.Range(min, max); }
	}
}
