using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Scene pieces and readings shared by the tests.
static class SetPiece
{
	public static void Tutorial() { Scenes.RegisterAll(); Host.LoadFirstScene("Tutorial"); }

	// The example's level, its player standing on the floor and the camera settled (Scenes.Frames does
	// the floor's contacts).
	public static PlayerController Stage(System.Action<PlayerController> before = null)
	{
		Tutorial();
		var pc = Scenes.player.GetComponent<PlayerController>();
		if (before != null) before(pc);
		Scenes.Frames(100);
		return pc;
	}

	// The menu reloaded to open on the map, as the results screen sends it there.
	public static void OpenMap()
	{
		Host.Frame();
		ProgressManager.i.nextMainMenuLoadsMap = true;
		ProgressManager.i.ToMenu();
		Host.Frames(2);
	}

	// A Player singleton for scenes without the example's player.
	public static GameObject Player(Vector3 at = default(Vector3))
	{
		var p = new GameObject("Player", typeof(Player), typeof(Animation), typeof(Rigidbody), typeof(BoxCollider));
		p.tag = "Player";
		p.layer = 8;
		p.rigidbody.useGravity = false;
		p.transform.position = at;
		return p;
	}

	// The example's player with PlayerController, and the camera it steers by.
	public static GameObject Hero() { Scenes.Player(); Scenes.PlayerCamera(); return Scenes.player; }
	public static GameManager GameManager() { return New<GameManager>("GameManager", typeof(AudioSource)); }
	public static T New<T>(string name, params System.Type[] more) where T : Component { return new GameObject(name, more).AddComponent<T>(); }

	public static T Make<T>(string name, Vector3 at = default(Vector3)) where T : Component
	{
		var c = New<T>(name, typeof(BoxCollider));
		c.transform.position = at;
		return c;
	}

	public static ToggleableScript[] Ts(params ToggleableScript[] t) { return t; }
	public static void On(params ToggleableScript[] t) { ToggleableScript.ToggleOn(t, 0, false); }
	public static void Off(params ToggleableScript[] t) { ToggleableScript.ToggleOff(t, 0, false); }
	public static void On(int tag, params ToggleableScript[] t) { ToggleableScript.ToggleOn(t, tag, false); }
	public static void Off(int tag, params ToggleableScript[] t) { ToggleableScript.ToggleOff(t, tag, false); }
	public static void Enter(GameObject who, Component area) { Host.Trigger("OnTriggerEnter", who.GetComponent<Collider>(), area.collider); }
	public static void Exit(GameObject who, Component area) { Host.Trigger("OnTriggerExit", who.GetComponent<Collider>(), area.collider); }
	public static void Click(string label, int frames = 1) { Host.Click(label); Host.Frames(frames); }

	public static bool Shown(Component c) { return c.gameObject.active; }
	public static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
	public static bool Near(Vector3 a, Vector3 b, float d = 0.01f) { return (a - b).magnitude < d; }
	public static bool Playing(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip && s.clip.name == clip); }
	public static AudioSource Song(string clip) { return MusicManager.i.GetComponents<AudioSource>().Single(a => a.clip != null && a.clip.name == clip); }
	public static float Weight(PlayerController pc, string clip) { return pc.animation[clip].weight; }

	public static string Saying()
	{
		AudioSource source = SpeechManager.i.GetSource();
		return source.isPlaying ? source.clip.name : null;
	}
}
