using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

// This should be added to scene to track time and such in a level-like context.  
// It also contains the information to know when a respawn portal was hit.
public class GameManager : SingletonScript<GameManager> {
	// hud stuff
	public GUISkin inGameSkin;
	public Rect timeRect;
	public float timeShift;  // if you get music, orbs, and time, it's time to change the time rect so it doesn't overlap the music
	public Rect timeInfo;
	string timeInfoStringGold;
	string timeInfoStringSilver;
	
	// Player respawning after death
	public RespawnPortal currentRespawnPortal;
	/// <summary>
	/// Starts at 0, so a priority must be above 0 to replace the default portal while prioritizing
	/// is on.
	/// </summary>
	int currentRespawnPortalPriority;  // used to conditionally respawn at the portal (if we have one)
	public bool prioritizeRespawnPortals;   // this can be used to force the current respawn portal not to be overriden by something that is found later
	
	// game timer
	public float startTime;
	public float bonusTime;
	public float bonusTimeSilver;
	public float startTickingTime;
	AudioSource ticking;   // sound for countdown to getting bonus music
	public AudioClip outOfTime;
	
	// powerups
	// suck/invinc powerup...
	public float extraSuckTime;
	public float extraSuckDistance;  // this gets added to the basic distance for this mini-power-up only
	public bool extraSuckingPower = false;
	float suckTimeRemaining;
	
	// stop time powerup...
	public float stopTimeTime;
	public bool timeStopped = false;
	float stopTimeTimeRemaining;
	
	// invincibility powerup...
	public float invincTime;
	public bool invincible = false;
	float invincTimeRemaining;
	
	// theme stuff, baked in
	public Material skybox;
	public Color fogColor;
	public float fogDensity = 1f;
	public Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	
	// theme stuff, effects
	public float glowIntensity;
	public int blurIterations = 1;
	public float blurSpread = 0.5f;
	public Color glowTint = Color.white;

	// sounds
	public AudioClip buttonDownSound;
	public AudioClip buttonUpSound;

	// powerup effects
	public GameObject magnetPowerupEffect;
	public GameObject timeStopPowerupEffect;
	public GameObject invincPowerupEffect;
	GameObject magnetPowerupEffectCurrent;
	GameObject timeStopPowerupEffectCurrent;
	GameObject invincPowerupEffectCurrent;
	
	// songs/speech/etc that plays during powerups
	// common default
	public AudioCrumb defaultSong;  // the song we expect to use the most -- since the speech manager and, to a lesser extent, the music was written as  a  couple decoupled-ish components, rather than being m ore monolithic, this decision comes from here.
	// powerups
	public AudioClip magnetPowerupSong;
	public bool magnetPowerupStopsMusic;
	public AudioClip timeStopPowerupSong;
	public bool timeStopPowerupStopsMusic;
	public AudioClip invinciblePowerupSongPerry;
	public AudioClip invinciblePowerupSongFerb;
	public bool invinciblePowerupStopsMusic;
	
	// musical transitions meta-level
	public string specialLastLevel;
	public bool specialLastLevelOfWave1;
	public bool specialLastLevelOfWave2;

	// for complicated music transition requirements, we need to know if a TV is active (ever) or currently playing
	private PlayTV currentTV; 
	
	[HideInInspector]
	public float elapsedGameTime = 0f;
	[HideInInspector]
	public bool clockPaused = false;

	public AudioCrumb deathSoundPerry;
	public AudioCrumb deathSoundFerb;
	public float suckBonus {
		get {
			return extraSuckingPower ? extraSuckDistance : 0f;
		}
	}

	public IEnumerator Start () {
		if(!currentRespawnPortal)
			Debug.LogWarning("Set a default respawn portal in the game manager for this scene (if there are holes to fall into)!");
		PauseOff();

		//set bonus time stuff
		startTime = Time.time;
		// The ticking countdown uses this object's own AudioSource.
		ticking = audio;

		//apply theme settings
		RenderSettings.skybox = skybox;
		RenderSettings.fog = true;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.ambientLight = ambientLight;
		
		var glows = GetComponents<GlowEffect>();
		for (int i = 0; i < glows.Length; i++) {
			var glow = glows[i];
			glow.glowIntensity = glowIntensity;
			glow.blurIterations = blurIterations;
			glow.blurSpread = blurSpread;
			glow.glowTint = glowTint;
		}
		
		// wait for everyone to load so Messager doesn't break on the first few messages.
		yield return 0;
		
		timeInfoStringGold = Localize.Get("gold") +" "+ Utility.toMinuteSeconds(bonusTime);
		timeInfoStringSilver = Localize.Get("silver") +" "+ Utility.toMinuteSeconds(bonusTimeSilver);
	} // end Start

	// The tv should call this on Awake to set values about it and how it interfaces with audio crumbs, etc.
	public void SetTV(PlayTV tv) {
		currentTV = tv;	
	}
	
	#region powerups
	public GameObject AddPlayerEffect(GameObject effect) {
		if (effect != null) {
			var t = SingletonScript<PlayerController>.i.transform;
			var obj = (GameObject) Instantiate(effect, t.position, Quaternion.identity);
			obj.transform.parent = t;
			return obj;
		} else {
			return null;	
		}
	}
	
	// For when you pick up the power
	public void GetOrbMagnet() {
		// A new pickup replaces the effect of one still running.
		if (extraSuckingPower) magnetPowerupEffectCurrent.SendMessage("Conclude");
		extraSuckingPower = true;
		magnetPowerupEffectCurrent = AddPlayerEffect(magnetPowerupEffect);
		// Picking the power-up up again resets its timer to the full duration; it doesn't add to
		// what is left.
		suckTimeRemaining = extraSuckTime;
		SpeechManager.i.PlayFor(magnetPowerupSong, suckTimeRemaining, magnetPowerupStopsMusic);
		
		if (PlayerPrefs.GetInt("hasSeenMagnet") == 0) {
			Messager.Message(Localize.Get("MagnetPowerupText"));
			Messager.Dismiss(5f);
			PlayerPrefs.SetInt("hasSeenMagnet", 1);
		}

	}
	
	// For when you pick up the power
	public void GetTimeStop() {
		if (timeStopped) timeStopPowerupEffectCurrent.SendMessage("Conclude");
		timeStopped = true;
		timeStopPowerupEffectCurrent = AddPlayerEffect(timeStopPowerupEffect);
		stopTimeTimeRemaining = stopTimeTime;
		SpeechManager.i.PlayFor(timeStopPowerupSong, stopTimeTimeRemaining, timeStopPowerupStopsMusic);
		if (PlayerPrefs.GetInt("hasSeenTimeStop") == 0) {
			Debug.Log("afkasdnfjkasdnfl 1: "+ Localize.Get("TimeStopPowerupText"));
			Messager.Message(Localize.Get("TimeStopPowerupText"));
			Messager.Dismiss(5f);
			PlayerPrefs.SetInt("hasSeenTimeStop", 1);
		}
	}
	
	public bool hasPowerup() {
		return invincible || timeStopped || extraSuckingPower;	
	} 
	
	// For when you pick up the power
	public void GetInvinc() {
		if (invincible) invincPowerupEffectCurrent.SendMessage("Conclude");
		invincible = true;
		invincPowerupEffectCurrent = AddPlayerEffect(invincPowerupEffect);
		invincTimeRemaining = invincTime;
		if (PlayerController.i.isPerry()) {
			SpeechManager.i.PlayFor(invinciblePowerupSongPerry, invincTimeRemaining, invinciblePowerupStopsMusic);
		} else {
			SpeechManager.i.PlayFor(invinciblePowerupSongFerb, invincTimeRemaining, invinciblePowerupStopsMusic);
		}
		if (PlayerPrefs.GetInt("hasSeenInvinc") == 0) {			
			Messager.Message(Localize.Get("InvincPowerupText"));
			Messager.Dismiss(5f);
			PlayerPrefs.SetInt("hasSeenInvinc", 1);
		}
	}
	#endregion

	public void PlayerDies() {
		// Zeroing the timers makes Update end each active power-up on the next unpaused frame.
		invincTimeRemaining = 0;
		stopTimeTimeRemaining = 0;
		suckTimeRemaining = 0;

		if (PlayerController.i.isPerry()) {
			if (deathSoundPerry != null)
				deathSoundPerry.Play();
		} else if (deathSoundFerb != null) {
			deathSoundFerb.Play();
		}
		
		currentRespawnPortal.Spawn();
	}
		
	public void EnteredWaypoint (RespawnPortal newRespawnPortal, int priority) {
		// A null portal is rejected before the priority check, so the current one is never
		// overwritten with null.
		if(!newRespawnPortal) {  // ideally level designers should never break this one by having an errant value to begin with.
			Debug.LogError("There is a waypoint trying to hook up a null respawn portal. Find it and elimidate it!");
			return;
		}
		// With prioritizing off, the last waypoint entered always wins; with it on, only a higher
		// priority replaces the current portal.
		if(!prioritizeRespawnPortals || priority > currentRespawnPortalPriority) {
			currentRespawnPortal = newRespawnPortal;
			currentRespawnPortalPriority = priority;
		}
	}
	
	public void OnGUI() {
		// A quick n dirty way to tell if a shift is needed to stop the time from hiding under obrs and music.  
		Regex m1 = new Regex("^1\\d:\\d\\d$");
		Regex m2 = new Regex("^\\d1:\\d\\d$");
		Regex m3 = new Regex("^\\d\\d:1\\d$");
		Regex m4 = new Regex("^\\d1:\\d\\d:1\\d$");

		// Each pattern matches a time containing a "1" in a given place; every match narrows the
		// time rect by timeShift*2. For example, "10:15" matches m1 and m3 and narrows it by
		// 4*timeShift.
		int timeShifts = 0;
		if(m1.IsMatch(GetTimeText())) {
			timeShifts ++;
		}
		if(m2.IsMatch(GetTimeText())) {
			timeShifts ++;
		}
		if(m3.IsMatch(GetTimeText())) {
			timeShifts ++;
		}
		if(m4.IsMatch(GetTimeText())) {
			timeShifts ++;
		}
		
	
		MainMenuDelegate.ScaleGUIToHeight();

		// pulse time counter when within 6s of a second
		var timeToNextBonusTime = bonusTime - elapsedGameTime;
		if (timeToNextBonusTime < 0) {  // eek, target could be behind, forget it and give us the silver time, instead.
			timeToNextBonusTime = bonusTimeSilver - elapsedGameTime;
		}

		float scale = 1f;
		if (timeToNextBonusTime < 6f && timeToNextBonusTime > 0f) {
			// The scale follows the distance from the half second, 0 to 0.5, so it goes 0.9 to
			// 1.05 and back each second.
			scale = Mathf.Lerp(0.9f, 1.2f, Mathf.Abs(timeToNextBonusTime % 1.0f - 0.5f));
		}
		
		// Save current GUI matrix and scale around the time counter
		var oldMatrix = GUI.matrix;
		// The scaling is anchored at x=750 so the counter grows around its own spot rather than
		// the screen corner.
		GUI.matrix = oldMatrix * Matrix4x4x.ScaleAtOrigin(new Vector3(750f, 0f, 0f), new Vector3(scale, scale, scale));
		
		GUI.skin = inGameSkin;
		//preserve relative positions to right -- see similar code in Orb/MusicManager
		Rect r = new Rect(timeRect.x, timeRect.y, timeRect.width - timeShift * 2 * timeShifts, timeRect.height);
		GUIx.LabelShadow(MainMenuDelegate.CenterHorizontally(r), GetTimeText(), "time");
		if (elapsedGameTime <= bonusTime) {
			GUIx.LabelShadow(MainMenuDelegate.CenterHorizontally(timeInfo), timeInfoStringGold, "timeGold");
		} else {
			GUIx.LabelShadow(MainMenuDelegate.CenterHorizontally(timeInfo), timeInfoStringSilver, "timeSilver");
		}
		
		// restore old matrix
		GUI.matrix = oldMatrix;

		if (currentTV != null && currentTV.NotPlayingHasPlayed()) {
			Rect gamepadInstructions = new Rect(0, 960, 400, 25);			
			GUIx.LabelShadow(MainMenuDelegate.CenterHorizontally(gamepadInstructions), Localize.Get("Press return to hear the message again."), "timeSilver");

		}
		
	} // end OnGUI
	
	public void Update () {
		// The clock and the power-up timers stop only for clockPaused; TogglePause sets
		// Time.timeScale, so deltaTime becomes 0 and time also stops then.
		if (!clockPaused) {
			elapsedGameTime += Time.deltaTime;
			if (extraSuckingPower) {
				suckTimeRemaining -= Time.deltaTime;
				if (suckTimeRemaining <= 0) {
					extraSuckingPower = false;
					magnetPowerupEffectCurrent.SendMessage("Conclude");
				}
			}
			if (timeStopped) {
				stopTimeTimeRemaining -= Time.deltaTime;
				if (stopTimeTimeRemaining <= 0) {
					timeStopped = false;
					timeStopPowerupEffectCurrent.SendMessage("Conclude");
				}
			}
			if (invincible) {
				invincTimeRemaining -= Time.deltaTime;
				if (invincTimeRemaining <= 0) {
					invincible = false;
					invincPowerupEffectCurrent.SendMessage("Conclude");
				}
			}
		}

		// Ticking starts startTickingTime seconds before the gold time and stops once gold is
		// missed, and then the out-of-time clip plays.
		if (elapsedGameTime > bonusTime - startTickingTime && elapsedGameTime < bonusTime && !audio.isPlaying) {
			ticking.Play();
		}
		if (elapsedGameTime > bonusTime && ticking.isPlaying) {
			ticking.Stop();
			Player.PlayClip(outOfTime);
		}
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			if (currentTV != null) {
				currentTV.Play();
			}
		}
	}
	
	public void TogglePause() {
		// A timeScale that is anything other than 1 is treated as paused and goes back to 1.
		Time.timeScale = (Time.timeScale != 1f ? 1f : 0f);
	}
		
	public void PauseOff() {
		Time.timeScale = 1f;
	}

	public string GetTimeText() {
		return Utility.toMinuteSeconds(elapsedGameTime);
	}

}
