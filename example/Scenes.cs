using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scenes built from its real classes, as the scene files would build them: "Main Menu",
/// "Cut Scenes", and one small level registered under each of the 19 names the map's icons load.
/// Call the builders inside Host.Build (or let a scene load run them), so that fields are set before
/// Awake. Missing art is a blank placeholder texture, missing sound a silent clip, named after the
/// field they fill.
/// </summary>
public static class Scenes {
	// The scenes the map's icons load, in the order of MapDelegate.canPlay's unlock graph.
	public static readonly string[] levelNames = {
		"Tutorial",
		"Ferb_W1_L1", "Perry_W1_L1", "Ferb_W1_L2", "Perry_W1_L2", "Ferb_W1_L3", "Perry_W1_L3",
		"Ferb_W2_L1", "Perry_W2_L1", "Ferb_W2_L2", "Perry_W2_L2", "Ferb_W2_L3", "Perry_W2_L3",
		"Ferb_W3_L1", "Perry_W3_L1", "Ferb_W3_L2", "Perry_W3_L2", "Ferb_EndLevel", "Perry_EndLevel",
	};

	// The clips PlayerController.Start looks up.
	static readonly string[] playerClips = {
		"idle", "running", "walkingBackwards", "strafe", "jumping down", "jumping up", "head look left",
		"head look right", "tail whip", "pushing", "stunned", "glider opening", "gliding in air", "idle2",
		"idle3", "attack2", "turning2",
	};

	// The managers prefab, out of the scene; PersistManager makes "+Managers" from it.
	public static GameObject managers;

	// Objects of the scene built last (null where that scene has none).
	public static GameObject menu;     // Main Menu: MainMenu with its screens
	public static GameObject frame;    // Cut Scenes: the Franimation frame
	public static GameObject player, mainCamera, gameManager, hud, floor, orb, song, respawn, waypoint, pit, door, switchArea, goal;

	// Scenes built so far (a reload of the same scene counts too).
	public static int built;

	static readonly List<GameObject> made = new List<GameObject>();

	// The managers prefab, then every scene under its name. Call after Host.Reset.
	public static void RegisterAll() {
		Managers();
		Host.RegisterScene("Main Menu", MainMenu);
		Host.RegisterScene("Cut Scenes", CutScenes);
		foreach (string name in levelNames) Host.RegisterScene(name, Level);
	}

	public static GameObject Managers() {
		GameObject go = Host.Prefab("Managers");
		ProgressManager progress = go.AddComponent<ProgressManager>();
		progress.levels = new global::Level[levelNames.Length];
		for (int i = 0; i < levelNames.Length; i++) {
			progress.levels[i] = new global::Level();
			progress.levels[i].name = levelNames[i];
			progress.levels[i].sceneNames = new string[] { levelNames[i] };
		}
		Art(go.AddComponent<LoadManager>());
		LevelIconFactory factory = Art(go.AddComponent<LevelIconFactory>());
		factory.flashSpeed = 1;
		factory.icons = new LevelIcon[levelNames.Length];
		for (int i = 0; i < levelNames.Length; i++) {
			LevelIcon icon = new LevelIcon();
			icon.levelName = icon.loadScene = levelNames[i];
			icon.perry = levelNames[i].StartsWith("Perry");
			// The icon's art is named after its level, so a click can name it.
			icon.iconLocked = icon.iconUnlocked = Tex(levelNames[i]);
			// Pages of 7, 6 and 6 icons, a page being 1500 units of the map's strip.
			int page = i < 7 ? 0 : i < 13 ? 1 : 2;
			int column = i - (page == 0 ? 0 : page == 1 ? 7 : 13);
			icon.rect = new Rect(page * 1500 + 100 + column * 190, 420, 160, 160);
			factory.icons[i] = icon;
		}
		Art(go.AddComponent<Messager>());
		managers = go;
		return go;
	}

	public static void MainMenu() {
		NewScene();
		Art(Make("MainMenuManager", Vector3.zero).AddComponent<MainMenuManager>()).menuSong = new AudioClip("menuSong", 72);
		MakeCamera("Main Camera", new Vector3(0, 1, -10));
		menu = Make("Menu", Vector3.zero);
		global::MainMenu main = Art(menu.AddComponent<global::MainMenu>());
		MainDelegate title = Art(menu.AddComponent<MainDelegate>());
		MapDelegate map = Art(menu.AddComponent<MapDelegate>());
		map.backDelegate = title;
		main.startingDelegate = title;
		main.mapDelegate = map;
		PopUps(main);
	}

	public static void CutScenes() {
		NewScene();
		Art(MakeCamera("Main Camera", new Vector3(0, 0, -10)).AddComponent<Subtitle>());
		frame = Make("Frame", new Vector3(15, 0, 0));
		Art(frame.AddComponent<Franimation>()).ClickToSkip = true;
	}

	// The level, laid out along +z: the player at 0 on a floor to z 50, the respawn portal and its
	// waypoint at 10, the switch at 12 (to the side), the orb at 18, the hidden song at 25, the door at
	// 30, the goal at 45, and the pit far below.
	public static void Level() {
		NewScene();
		floor = Make("Floor", new Vector3(0, -0.5f, 20));
		Box(floor, new Vector3(20, 1, 60), false);
		Player();
		PlayerCamera();

		gameManager = Make("GameManager", Vector3.zero);
		gameManager.AddComponent<AudioSource>().clip = new AudioClip("ticking", 1);
		GameManager game = Art(gameManager.AddComponent<GameManager>());
		game.bonusTime = 60;
		game.bonusTimeSilver = 90;
		game.startTickingTime = 5;
		game.timeRect = new Rect(650, 10, 200, 60);
		game.timeInfo = new Rect(650, 70, 200, 30);

		OrbManager orbs = Art(Make("OrbManager", Vector3.zero).AddComponent<OrbManager>());
		orbs.orbPickupGUIDisplayTime = 3;
		orbs.orbPickupGUIStartFadeTime = 2;
		orbs.groupRect = new Rect(20, 20, 300, 100);
		orb = Make("Orb", new Vector3(0, 1, 18));
		Box(orb, Vector3.one, true);
		orb.AddComponent<OrbPickup>();

		Make("CollectableManager", Vector3.zero).AddComponent<CollectableManager>();
		song = Make("Song", new Vector3(-3, 1, 25));
		Box(song, Vector3.one, true);
		ParticleRenderer sparkle = song.AddComponent<ParticleRenderer>();
		Art(song.AddComponent<MajorCollectable>()).partRenderer = sparkle;

		Art(Make("CutsceneManager", Vector3.zero).AddComponent<CutsceneManager>());
		GameObject speech = Make("SpeechManager", Vector3.zero);
		speech.AddComponent<AudioSource>();
		Art(speech.AddComponent<SpeechManager>());

		hud = Make("HUD", Vector3.zero);
		global::MainMenu hudMenu = Art(hud.AddComponent<global::MainMenu>());
		hudMenu.inGame = true;
		PopUps(hudMenu);
		EndLevelDelegate results = Art(hud.AddComponent<EndLevelDelegate>());
		Art(hud.AddComponent<LevelCompleteManager>()).endLevelDelegate = results;

		respawn = Make("Respawn", new Vector3(0, 0, 10));
		GameObject watcher = Make("RespawnCamera", Vector3.zero);
		watcher.transform.parent = respawn.transform;
		watcher.transform.localPosition = new Vector3(0, 4, -6);
		RespawnPortal portal = respawn.AddComponent<RespawnPortal>();
		portal.watcherCamera = watcher.AddComponent<Camera>();
		game.currentRespawnPortal = portal;
		waypoint = Make("Waypoint", new Vector3(0, 0, 10));
		Box(waypoint, new Vector3(20, 4, 1), true);
		waypoint.AddComponent<Waypoint>().setDestinationPortal = portal;
		pit = Make("Pit", new Vector3(0, -20, 20));
		Box(pit, new Vector3(200, 1, 200), true);
		pit.AddComponent<DeathTrigger>();

		door = Make("Door", new Vector3(0, 1.5f, 30));
		Box(door, new Vector3(20, 3, 1), false);
		EnableGameObject opens = door.AddComponent<EnableGameObject>();
		switchArea = Make("Switch", new Vector3(5, 0, 12));
		Box(switchArea, new Vector3(2, 1, 2), true);
		Art(switchArea.AddComponent<AreaEnterToggle>()).toggleables = new ToggleableScript[] { opens };

		goal = Make("Goal", new Vector3(0, 0, 45));
		Box(goal, new Vector3(4, 4, 4), true);
		goal.AddComponent<TriggerLevelComplete>();
	}

	// Perry, standing at the origin, with one Animation holding the clips PlayerController looks up.
	public static GameObject Player() {
		player = Make("Player", Vector3.zero);
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		// PlayerController applies its own gravity each step.
		player.AddComponent<Rigidbody>().useGravity = false;
		Box(player, Vector3.one, false).center = new Vector3(0, 0.5f, 0);
		Animation animation = player.AddComponent<Animation>();
		foreach (string clip in playerClips) animation.AddClip(new AnimationClip(clip, 1), clip);
		AudioSource footsteps = player.AddComponent<AudioSource>();
		footsteps.clip = new AudioClip("footsteps", 1);
		footsteps.loop = true;
		footsteps.Play();
		GameObject shadow = Make("Shadow", Vector3.zero);
		shadow.transform.parent = player.transform;
		shadow.AddComponent<MeshRenderer>();
		player.AddComponent<global::Player>();
		PlayerController controller = Art(player.AddComponent<PlayerController>());
		// Gravity is taken off each physics step whole, so it must be small enough for a jump to beat.
		controller.gravityAccel = 1;
		controller.footstepLoop = footsteps;
		controller.shadowTransform = shadow.transform;
		controller.shadowIntersectLayers = 1 << LayerMask.NameToLayer("Default");
		player.AddComponent<TransportableObject>();
		return player;
	}

	// The main camera, following the player from behind.
	public static GameObject PlayerCamera() {
		mainCamera = MakeCamera("Main Camera", new Vector3(0, 3, -10));
		CameraController follow = mainCamera.AddComponent<CameraController>();
		follow.layerMask = 1 << LayerMask.NameToLayer("Default");
		follow.keyHorizSpeed = 120;
		follow.turnAcceleration = 1;
		return mainCamera;
	}

	// An object of the scene built last by name, active or not; else an active object of that name.
	public static GameObject Find(string name) {
		for (int i = made.Count - 1; i >= 0; i--) {
			if (made[i] && made[i].name == name) return made[i];
		}
		return GameObject.Find(name);
	}

	// Runs n frames, each followed by what the physics engine would do for the level's floor, since
	// the stand-in simulates no contacts: a player body over the floor that sank below its top is set
	// back on it, its fall stopped, and it gets OnCollisionStay with an upward normal.
	public static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			Host.Frame();
			StandOnFloor();
		}
	}

	static void StandOnFloor() {
		// No contacts while paused, nor in the frame that loaded the level (its scripts start next frame).
		if (!player || !floor || !player.active || Time.deltaTime == 0 || Time.timeSinceLevelLoad <= 0) return;
		Collider ground = floor.GetComponent<Collider>();
		Bounds b = ground.bounds;
		Vector3 top = b.min + b.size;
		Rigidbody body = player.rigidbody;
		Vector3 p = body.position;
		if (p.x < b.min.x || p.x > top.x || p.z < b.min.z || p.z > top.z || p.y < b.min.y || p.y > top.y + 0.01f) return;
		p.y = top.y;
		body.position = p;
		Vector3 v = body.velocity;
		if (v.y < 0) {
			v.y = 0;
			body.velocity = v;
		}
		Host.Collide("OnCollisionStay", ground, player.GetComponent<Collider>(), p, Vector3.up);
	}

	// The pop-ups the title screen and the level's HUD share: options, the music player, reset.
	static void PopUps(global::MainMenu main) {
		main.optionsDelegate = Art(main.gameObject.AddComponent<OptionsDelegate>());
		main.mp3Delegate = Art(main.gameObject.AddComponent<Mp3PlayerDelegate>());
		main.areYouSureDelegate = Art(main.gameObject.AddComponent<AreYouShureDelegate>());
	}

	// A new scene's objects start with its PersistManager and its own MusicManager (with its two
	// sources), which plays the scene's default song.
	static void NewScene() {
		built++;
		made.Clear();
		menu = frame = player = mainCamera = gameManager = hud = floor = orb = song = null;
		respawn = waypoint = pit = door = switchArea = goal = null;
		Make("PersistManager", Vector3.zero).AddComponent<PersistManager>().requiredManagerPrefabs = new GameObject[] { managers };
		GameObject music = Make("MusicManager", Vector3.zero);
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioSource>();
		Art(music.AddComponent<MusicManager>());
	}

	static GameObject Make(string name, Vector3 position) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		made.Add(go);
		return go;
	}

	static GameObject MakeCamera(string name, Vector3 position) {
		GameObject go = Make(name, position);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<AudioListener>();
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Texture2D Tex(string name) {
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	// What a scene file gives a script's public fields that no one set: as Unity serializes them,
	// arrays are empty, strings "" and sound crumbs are there; missing art (textures, materials,
	// skins) and sounds get blank placeholders named after the field.
	static T Art<T>(T script) where T : Component {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(script) != null) continue;
			Type t = f.FieldType;
			object value = null;
			if (t == typeof(Texture) || t == typeof(Texture2D)) value = Tex(f.Name);
			else if (t == typeof(Material)) {
				Material m = new Material();
				m.name = f.Name;
				value = m;
			}
			else if (t == typeof(GUISkin)) value = new GUISkin();
			else if (t == typeof(AudioClip)) value = new AudioClip(f.Name, 1);
			else if (typeof(AudioCrumb).IsAssignableFrom(t)) {
				AudioCrumb crumb = (AudioCrumb)Activator.CreateInstance(t);
				crumb.clip = new AudioClip(f.Name, 1);
				value = crumb;
			}
			else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
			else if (t == typeof(string)) value = "";
			if (value != null) f.SetValue(script, value);
		}
		return script;
	}
}
