using UnityEngine;
using System.Collections;
using System;

public class MusicManager : SingletonScript<MusicManager>
{
	/// <summary>
	/// One streamable track, unlocked by the level named in levelName; an empty levelName is always
	/// available.
	/// </summary>
	[Serializable]
	public class Song {
		public string name;
		public string url;
		public string time;
		public string levelName;
		public bool isLoading = false;
		public bool isPlaying = false;

		/// <summary>
		/// Shared across all songs, so a second stream finishing clears it while another is still
		/// loading.
		/// </summary>
		public static bool anySongIsLoading = false;
		public AudioClip song;

		public Song(string name, string time, string url, string levelName) {
			this.name = Localize.Get(name);
			string urlRoot = Application.absoluteURL;
			// The path is resolved relative to the page's absolute URL.
			this.url = urlRoot + "/" + Localize.Get(url);
			Debug.Log ("url for song: " + this.url);
			this.time = time;
			this.levelName = levelName;
		}

		public bool IsAvailable() {
			if (levelName == "") {
				return true;
			}

			return PersistantData.MusicForLevel(levelName);
		}

		public string GetDisplayName () {
			return name;
		}

		/// <summary>
		/// Downloads once and keeps the clip across scene loads; later calls go straight to Play.
		/// </summary>
		public IEnumerator streamPlay () {
			if (song == null) {
				isLoading = true;
				anySongIsLoading = true;
				WWW www = new WWW (url);
				AudioClip clip = www.audioClip;
				DontDestroyOnLoad(clip);
				while (clip.isReadyToPlay == false && www.error == null)
					yield return new WaitForSeconds(0.1f);
				// A failed download plays nothing and leaves the song to be asked for again.
				if (www.error != null) {
					isLoading = false;
					anySongIsLoading = false;
					yield break;
				}
				song = clip;
				clip.name = url;
				isLoading = false;
				anySongIsLoading = false;
			}
			
			Play ();
		}

		/// <summary>
		/// Only one song is marked playing at a time.
		/// </summary>
		public void Play () {
			foreach (Song s in SingletonScript<MusicManager>.i.songBundles) {
				s.isPlaying = false;
			}

			isPlaying = true;
			SingletonScript<MusicManager>.i.Play(song);
		}
	}

	Song[] songBundles;

	public float fadeTime = 1.5f;
	public float duckingVolume = 0.05f; // so effects can be heard over the music
	public float duckingTransitionTime = 0.4f;
	public AudioCrumb preLoadedMusic;

	public float masterMusicVolume = 0.5f;

	AudioSource current;
	AudioSource waiting;
	float lastUpdate;

	public bool muteInEditor;

	float debugTime;
	float duckingEndTime;
	float duckingStartTime;

	bool hasStarted;

	public bool musicPaused;

	public static Song[] GetAvailableTracks (){
		if(SingletonScript<MusicManager>.i.songBundles == null){
			SingletonScript<MusicManager>.i.CreateSongBundle();
		}
		// Indexes passed to LoadFromURLAndPlay, IsPlaying and IsLoading refer to this filtered
		// list, not to songBundles.
		return Array.FindAll(SingletonScript<MusicManager>.i.songBundles, new Predicate<Song>(IsAvailable));
	}

	public static bool IsAvailable (Song s){
		return s.IsAvailable();
	}

	/// <summary>
	/// Built once; later calls keep the existing array.
	/// </summary>
	public void CreateSongBundle () {
		// cache the tracks to every setScene call
		if(SingletonScript<MusicManager>.i.songBundles != null){
			return;
		}

	songBundles = new Song[] { 
		// ferb
		new Song("songFerb00", "1:12", "ferb00", "Tutorial"),
		new Song("songFerb01", "1:12", "ferb01", "Ferb_W1_L1"),
		new Song("songFerb02", "1:12", "ferb02", "Ferb_W1_L2"),
		new Song("songFerb03", "1:12", "ferb03", "Ferb_W1_L3"),
		new Song("songFerb04", "1:12", "ferb04", "Ferb_W2_L1"),
		new Song("songFerb05", "1:12", "ferb05", "Ferb_W2_L2"),
		new Song("songFerb06", "1:12", "ferb06", "Ferb_W2_L3"),
		new Song("songFerb07", "1:12", "ferb07", "Ferb_W3_L1"),
		new Song("songFerb08", "1:12", "ferb08", "Ferb_W3_L2"),
		new Song("songFerb09", "1:12", "ferb09", "Ferb_EndLevel"),
		// perry
		new Song("songPerry01", "1:12", "perry01", "Perry_W1_L1"),
		new Song("songPerry02", "1:12", "perry02", "Perry_W1_L2"),
		new Song("songPerry03", "1:12", "perry03", "Perry_W1_L3"),
		new Song("songPerry04", "1:12", "perry04", "Perry_W2_L1"),
		new Song("songPerry05", "1:12", "perry05", "Perry_W2_L2"),
		new Song("songPerry06", "1:12", "perry06", "Perry_W2_L3"),
		new Song("songPerry07", "1:12", "perry07", "Perry_W3_L1"),
		new Song("songPerry08", "1:12", "perry08", "Perry_W3_L2"),
		new Song("songPerry09", "1:12", "perry09", "Perry_EndLevel")
		}
	;
	}

	public void LoadFromURLAndPlay (int index) {
		Song song = GetAvailableTracks()[index];
		Debug.Log ("Load from url and play: " + song.name);

		StartCoroutine(song.streamPlay());
	}

	public bool IsPlaying (int index) {
		return GetAvailableTracks()[index].isPlaying;
	}

	public bool IsLoading (int index) {
		return GetAvailableTracks()[index].isLoading;
	}

	/// <summary>
	/// Ducking ramps down over duckingTransitionTime from now and back up before Time.time + time.
	/// </summary>
	public void DuckFor (float time) {
		duckingEndTime = Time.time + time;
		duckingStartTime = Time.time;
	}

	/// <summary>
	/// Expects at least two AudioSources on this object; the two alternate as current and waiting
	/// for cross-fades.
	/// </summary>
	public void Start()
	{
		Component[] sources = gameObject.GetComponents(typeof(AudioSource));
		current = (AudioSource)sources[0];
		waiting = (AudioSource)sources[1];

		// do "fade" with volume so ducking works correctly
		current.maxVolume = masterMusicVolume;
		waiting.maxVolume = masterMusicVolume;
		
		current.volume = masterMusicVolume;
		waiting.volume = masterMusicVolume;
		
		current.minVolume = 0;
		waiting.minVolume = 0;
		
		current.loop = false;
		waiting.loop = false;

		// cache all the tracks to bundles
		CreateSongBundle ();
	}

	public void OnEnable() {
		hasStarted = false;
	}

	public void Awake() {
		hasStarted = false;
	}


	/// <summary>
	/// Deferred to the first Update so the game manager's default song is in place.
	/// </summary>
	public void ActualStart () {
		PlayDefaultSong ();
	}

	public void PlayDefaultSong () {
		
		// might be in the menu
		if (!SingletonScript<GameManager>.Exists()) {
			// If the main menu gets activated
			if(SingletonScript<MainMenuManager>.Exists() && SingletonScript<MainMenuManager>.i.menuSong != null){
				PlayDefaultSong(SingletonScript<MainMenuManager>.i.menuSong);
			}
			return;
		}
		
		if (SingletonScript<GameManager>.i.defaultSong == null) {
			if (preLoadedMusic != null) {
				if (Application.isEditor && muteInEditor) {
					return;
				}
				Play(preLoadedMusic.clip);
			}
		} else {
			PlayDefaultSong(SingletonScript<GameManager>.i.defaultSong.clip);
		}
	}

	public void PlayDefaultSong (AudioClip newSong) {
		// Only plays while in auto mode; the player's own selection is left alone otherwise.
		if (Mp3PlayerDelegate.autoMode) {	// don't ever autoplay in MP3 webplayer mode
			Play(newSong);
			current.playOnAwake = true;
			current.loop = true;
		}
	}

	public void Play (AudioClip newSong)
	{
		// Asking for the clip already playing does nothing, so there is no restart or fade, unless it
		// is in its last second (where Update ends a track): then it starts again as a new song.
		if (current.clip != newSong || current.time > (newSong.length - 1)) {
			// switch the audio sources
			AudioSource newCurrent = waiting;
			waiting = current;
			current = newCurrent;
			current.loop = false;
			waiting.loop = false;

			// play the new song on the current source
			current.clip = newSong;
			current.Stop();
			current.Play ();

			// start a fade into the current source and a fade out of the waiting source
			// this fade gets updated in Update()
			lastUpdate = Time.realtimeSinceStartup;
		}
	}

	public void PauseMusic (bool disable) {
		musicPaused = disable;
		if (disable) {
			current.Pause();
			waiting.Pause(); // in case it was cross fading
		} else {
			current.Play();
		}
	}

	public void Update ()
	{
		
		// It's downright ugly to do this here, but due to the order of events
		// we really have to wait until the first frame to get the real default track
		if (!hasStarted) {
			ActualStart ();
			hasStarted = true;
		}
		
		// update volume ducking (used when voices are synthesized for example)
		float duckingFade = Mathf.Clamp01(Mathf.Min((Time.time - duckingStartTime) / duckingTransitionTime, (duckingEndTime - Time.time) / duckingTransitionTime));
		Fade( 1 - (1 - duckingVolume) * (duckingFade));
		
		if (Application.isEditor && muteInEditor) {
			return;
		}
		
		if (current.clip == null) {
			return;
		}
		
		// check to auto play the next song
		if (!Mp3PlayerDelegate.autoMode && current.time > (current.clip.length - 1) && !musicPaused && !MusicManager.Song.anySongIsLoading) {
			PlayNextSong();
		}
		
		// Uses real time so the cross-fade runs even when game time is scaled.
		float fadeAmount = Mathf.Min( 1, (Time.realtimeSinceStartup - lastUpdate) / fadeTime);
		
		current.volume = fadeAmount * masterMusicVolume;
		waiting.volume = (1- fadeAmount) * masterMusicVolume;
	}

	private void Fade (float volume) {

		// Ducking limits maxVolume while the cross-fade sets volume, so the two don't overwrite
		// each other.
		current.maxVolume = volume * masterMusicVolume;
		waiting.maxVolume = volume * masterMusicVolume;
	}

	public void PlayNextSong () {
		((Mp3PlayerDelegate)SingletonScript<MainMenu>.i.mp3Delegate).PlayNextSong();
	}

	public void UpdateTrackListing () {
		((Mp3PlayerDelegate)SingletonScript<MainMenu>.i.mp3Delegate).UpdateTrackListing();
	}

	public void PlaySongFromCollectableForThisLevel () {
		foreach (Song s in SingletonScript<MusicManager>.i.songBundles) {
			if (s.levelName == Application.loadedLevelName) {
				// Leaving auto mode stops default songs from replacing the streamed one.
				Mp3PlayerDelegate.autoMode = false;
				StartCoroutine(s.streamPlay());
				return;
			}
		}
		Debug.LogWarning("No song found tied to level: " + Application.loadedLevelName);
	}

	public void checkValues () {
	}

}
