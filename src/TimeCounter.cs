/*
 * Every frame, copies the game manager's time text into the attached TextMesh.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TimeCounter: Script {
	
	TextMesh tm;
	public void Start() {
		tm = GetComponent<TextMesh>();
	}
	public void Update() {
		tm.text = SingletonScript<GameManager>.i.GetTimeText();
	}
}
