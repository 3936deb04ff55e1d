/*
 * Shows an animated loading window while a streamed level downloads, then loads that level. Load
 * either loads the level at once, when it can already be loaded and debug is off, or enables the
 * component and records the level name. While enabled, Update advances a shared timer and polls
 * the progress, and OnGUI draws a centred window whose DoWindow spins and scales a percentage
 * label and waves six texture bars. When progress reaches 1, Update loads the level and disables
 * the component again. In debug mode the progress is faked as timer/3, so the window runs for
 * about three seconds.
 */
using System;
using UnityEngine;

public class LoadManager : SingletonScript<LoadManager>
{
	/// <summary>
	/// When set, progress is timer/3 instead of stream progress, so the window shows even for
	/// levels already available; Start clears it outside the editor.
	/// </summary>
	public bool debug;

	public GUISkin skin;
	public Texture scatterTexture;

	/// <summary>
	/// Name given to Load; Update and DoWindow both poll its stream progress.
	/// </summary>
	private string levelToLoad = "";
	/// <summary>
	/// Guards Update so LoadLevel runs only once per Load call.
	/// </summary>
	private bool loaded = false;
	/// <summary>
	/// Seconds since the window appeared; drives the spin, scale, breathing and bars, and is reset
	/// to 0 only when the level loads.
	/// </summary>
	private float timer;
	private int id;
	private Rect windowRect;
	/// <summary>
	/// Random phase in [0, 1000) added to every bar's sine, so each load starts the bars at
	/// different heights.
	/// </summary>
	private float mode;

	void Start()
	{
		// Fetched once so GUI.Window gets the same id every frame.
		id = WindowIDs.FetchID();

		// no debugging outside of the editor
		if (!Application.isEditor) {
			debug = false;
		}
		// A disabled component gets no Update or OnGUI, so nothing is drawn until Load enables it.
		enabled = false;
	}

	void Update() {
		timer += Time.deltaTime;
		// The same progress DoWindow shows; at 1 the level loads, once, and the window goes away.
		float progress = debug ? timer / 3 : Application.GetStreamProgressForLevel(levelToLoad);
		if (progress >= 1 && !loaded) {
			loaded = true;
			enabled = false;
			timer = 0;
			Application.LoadLevel(levelToLoad);
		}
	}

	void OnGUI() {
		GUI.skin = skin;
		// Recomputed each frame so the 300x150 window stays centred after a resize; e.g. on
		// 1024x768 it sits at (362, 309).
		windowRect = new Rect((Screen.width - 300) / 2, (Screen.height - 150) / 2, 300, 150);
		GUI.Window(id, windowRect, DoWindow, "");
	}

	public void Load(string levelName) {

		// skip delay and go straight to loading
		if (Application.CanStreamedLevelBeLoaded(levelName) && !debug) {
			Application.LoadLevel(levelName);
			return;
		}

		// Enabling starts Update's polling and OnGUI; loaded is cleared so this level can load
		// once.
		enabled = true;
		levelToLoad = levelName;
		loaded = false;
		mode = UnityEngine.Random.Range(0, 1000f);
	}

	/// <summary>
	/// GUI.Window callback: draws the label under a spin, scale and breathing transform, then six
	/// bars, each under its own vertical translation.
	/// </summary>
	private void DoWindow(int id) {
		float progress;
		if (debug) {
			progress = Mathf.Clamp01(timer / 3);
		}else{
			progress = Application.GetStreamProgressForLevel(levelToLoad);
		}

		// spin the window in and unspin
		Vector3 origin = windowRect.GetCenter();
		// Subtracting 0.33 feeds Berp a negative value for the first third of a second.
		Vector3 euler = new Vector3(0, 0, Mathfx.Berp(720, 0, timer - 0.33f));
		GUI.matrix = Matrix4x4x.RotateAtOrigin(origin, euler);

		// scale the window in
		GUI.matrix *= Matrix4x4x.ScaleAtOrigin(windowRect.GetCenter(), Vector3.one * Mathfx.Berp(0.001f, 1, (timer - 0.33f) * 1.1f));

		// breathe a little
		GUI.matrix *= Matrix4x4x.ScaleAtOrigin(windowRect.GetCenter(), Vector3.one * (1 + Mathf.Sin(timer * 2.5f) * 0.1f));


		// p0 gives a whole percentage in the current culture's format, e.g. 0.427 shows as about
		// 43 percent.
		GUI.Label(windowRect, Localize.Get("[LOADING]") + "\n" + string.Format("{0:p0}",progress));
		// Reset here so the spin and scale do not apply to the bars.
		GUI.matrix = Matrix4x4.identity;

		Matrix4x4 oldMatrix;
		Vector3 position;
		Rect r;
		oldMatrix = GUI.matrix;
		// Each bar moves up and down by up to half the window height (75 pixels) at its own speed
		// and phase.
		position = new Vector3(0, Mathf.Sin(mode + timer) * windowRect.height * 0.5f, 0	);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		// Bars differ only in height (30, 20, 35, 45, 145, 60, 120) and wave; each is the window's
		// width wide and starts half its height down.
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 30);
		GUI.DrawTexture(r, scatterTexture);
		
		// Reset before each bar so the translations do not add up.
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 0.7f + 3.5f) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 20);
		GUI.DrawTexture(r, scatterTexture);
		
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 1.2f + 8.5f) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 35);
		GUI.DrawTexture(r, scatterTexture);
		
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 0.2f + 0.5f) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 45);
		GUI.DrawTexture(r, scatterTexture);
		
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 0.7f + 5.5f) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 145);
		GUI.DrawTexture(r, scatterTexture);
		
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 0.94f + 11) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 60);
		GUI.DrawTexture(r, scatterTexture);
		
		GUI.matrix = Matrix4x4.identity;
		oldMatrix = GUI.matrix;
		position = new Vector3(0, Mathf.Sin(mode + timer * 1.94f + 39) * windowRect.height * 0.5f, 0);
		GUI.matrix = oldMatrix * Matrix4x4x.Translate(position);
		r = new Rect(0, windowRect.height * 0.5f, windowRect.width, 120);
		GUI.DrawTexture(r, scatterTexture);

	}

}
