using UnityEngine;

/// <summary>
/// Shows one message on screen until it is dismissed. Placed once in a scene; the static calls
/// reach it through instance. With no Messager in the scene, messages only go to the log.
/// </summary>
public class Messager : Script {
	public static Messager instance;

	public GUISkin skin;
	public string style = "label";
	// On the 1500x1000 menu canvas, centred across the screen when drawn.
	public Rect messageRect = new Rect(0, 780, 1000, 150);

	private string text;
	private bool showing;

	public void Awake() {
		instance = this;
	}

	// Shows text until Dismiss or Deactivate; a new message also cancels a pending Dismiss.
	public static void Message(string text) {
		if (instance == null) {
			Debug.Log("No Messager for message: " + text);
			return;
		}
		instance.CancelInvoke("Deactivate");
		instance.text = text;
		instance.showing = true;
	}

	// Hides the message after seconds of game time.
	public static void Dismiss(float seconds) {
		if (instance == null)
			return;
		instance.CancelInvoke("Deactivate");
		instance.Invoke("Deactivate", seconds);
	}

	// Hides the message now.
	public void Deactivate() {
		showing = false;
	}

	public void OnGUI() {
		if (!showing)
			return;
		if (skin != null)
			GUI.skin = skin;
		Matrix4x4 oldMatrix = GUI.matrix;
		MainMenuDelegate.ScaleGUIToHeight();
		GUIx.LabelShadow(MainMenuDelegate.CenterHorizontally(messageRect), text, style);
		GUI.matrix = oldMatrix;
	}
}
