using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sound effect held in a script's field. Play() plays the clip once, not placed in the world;
/// PlayAt and PlayAtActiveCamera place it first. Audio runs on real time, so it also plays while
/// the game is paused (Time.timeScale 0).
/// </summary>
[System.Serializable]
public class AudioCrumb {
	public AudioClip clip;

	// Sources made for crumbs, kept across level loads. A finished one is reused rather than
	// destroyed on a timer, which a paused game would never reach.
	private static List<AudioSource> sources = new List<AudioSource>();

	public virtual void Play() {
		if (!clip)
			return;
		AudioSource source = FreeSource();
		source.clip = clip;
		source.Play();
	}

	public void PlayAt(Transform t) {
		if (!clip)
			return;
		AudioSource source = FreeSource();
		source.transform.position = t.position;
		source.clip = clip;
		source.Play();
	}

	// At the main camera; like Play() when there is none.
	public void PlayAtActiveCamera() {
		Camera cam = Camera.main;
		if (cam)
			PlayAt(cam.transform);
		else
			Play();
	}

	private static AudioSource FreeSource() {
		// Sources destroyed with their world (or by hand) are dropped.
		sources.RemoveAll(gone => gone == null);
		foreach (AudioSource s in sources) {
			if (!s.isPlaying)
				return s;
		}
		GameObject go = new GameObject();
		go.name = "AudioCrumb";
		Object.DontDestroyOnLoad(go);
		AudioSource source = go.AddComponent<AudioSource>();
		sources.Add(source);
		return source;
	}
}
