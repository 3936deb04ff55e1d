using UnityEngine;

/// <summary>
/// An AudioCrumb whose Play() can instead hand the clip to the SpeechManager (asSpeech), where it
/// waits its turn behind any line being spoken. With no SpeechManager it plays as a sound.
/// </summary>
[System.Serializable]
public class AudioOrSpeechCrumb : AudioCrumb {
	public bool asSpeech;

	public override void Play() {
		if (asSpeech && clip) {
			SpeechManager speech = SingletonScript<SpeechManager>.i;
			if (speech != null) {
				speech.Play(clip);
				return;
			}
		}
		base.Play();
	}
}
