/*
 * Tests the toggle network: area buttons and enter, exit and once areas that switch lists of
 * toggleables, the multi-tag gates, sliding buttons and each kind of target. Each test builds its
 * pieces inside Host.Build and runs a frame. It then enters or leaves triggers, or calls On and
 * Off, and checks visibility, emission, enabled flags, spawn counts and the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class ToggleNetworkTests
{
	public ToggleNetworkTests() { Host.Reset(); }

	GameObject player;

	/// <summary>
	/// Builds a spawner for the given prefab, so counting its clones shows how many times it was
	/// switched.
	/// </summary>
	static SpawnGameObject Counter(string made)
	{
		var s = New<SpawnGameObject>("Spawner");
		s.createMe = Host.Prefab(made);
		return s;
	}

	[Fact]
	public void APlayerOnAnAreaButtonSwitchesItsTargetsUntilHeStepsOff()
	{
		EnableGameObject wall = null; EnableEmitter vent = null; EnableComponent fan = null; AreaButton pad = null; GameObject crate = null;
		Host.Build(() => {
			player = Player();
			crate = new GameObject("Crate", typeof(BoxCollider));
			wall = New<EnableGameObject>("Wall");
			vent = New<EnableEmitter>("Vent", typeof(ParticleEmitter));
			vent.emitter = vent.particleEmitter;
			fan = New<EnableComponent>("Fan", typeof(RotateAndBob));
			fan.c = fan.GetComponent<RotateAndBob>();
			pad = Make<AreaButton>("Pad");
			pad.toggleables = Ts(wall, vent, fan);
		});
		Host.Frame();

		// A collider that is not the player leaves the targets as they were.
		Enter(crate, pad);
		Assert.True(Shown(wall) && vent.emitter.emit && fan.c.enabled);
		Enter(player, pad);
		// The player standing on the pad turns every target off, and stepping off turns them back
		// on.
		Assert.False(Shown(wall) || vent.emitter.emit || fan.c.enabled);
		Exit(player, pad);
		Assert.True(Shown(wall) && vent.emitter.emit && fan.c.enabled);
	}

	[Fact]
	public void InvertSwapsTheDirectionAndAReverserSwapsItBack()
	{
		EnableGameObject hidden = null, shown = null; AreaButton pad = null;
		Host.Build(() => {
			player = Player();
			hidden = New<EnableGameObject>("Hidden");
			hidden.gameObject.active = false;
			shown = New<EnableGameObject>("Shown");
			var reverser = New<ToggleReverser>("Reverser");
			reverser.t = shown;
			pad = Make<AreaButton>("Pad");
			pad.toggleInvert = true;
			pad.toggleables = Ts(hidden, reverser);
		});
		Host.Frame();

		// With toggleInvert the pad shows the hidden object, and the reverser hides the shown one
		// instead of showing it; leaving undoes both.
		Enter(player, pad);
		Assert.True(Shown(hidden) && !Shown(shown));
		Exit(player, pad);
		Assert.True(!Shown(hidden) && Shown(shown));
	}

	[Fact]
	public void EntryAndExitAreasFlipOnEachPassAndTheOnceAreaOnlyOnTheFirst()
	{
		AreaEnterToggle enter = null; AreaEnterOnceToggle once = null; AreaExitToggle exit = null; EnableGameObject a = null, c = null;
		Host.Build(() => {
			player = Player();
			enter = Make<AreaEnterToggle>("Enter");
			enter.toggleables = Ts(a = New<EnableGameObject>("A"));
			once = Make<AreaEnterOnceToggle>("Once");
			once.toggleables = Ts(Counter("Bell"));
			exit = Make<AreaExitToggle>("Exit");
			exit.toggleables = Ts(c = New<EnableGameObject>("C"));
		});
		Host.Frame();
		var areas = new Component[] { enter, once, exit };

		foreach (var area in areas) Enter(player, area);
		// Entering flips A off and leaves C shown, since C's area reacts only to leaving.
		Assert.True(!Shown(a) && Shown(c));
		foreach (var area in areas) Exit(player, area);
		// Leaving flips C off.
		Assert.False(Shown(c));
		// A collision counts as an entry for the enter area, flipping A back on.
		Host.Collide("OnCollisionEnter", player.GetComponent<Collider>(), enter.collider, Vector3.zero, Vector3.up);
		Enter(player, once);
		Exit(player, exit);
		Assert.True(Shown(a) && Shown(c));
		// The once area spawned its bell only on the first entry.
		Assert.Equal(1, Count("Bell(Clone)"));
	}

	[Fact]
	public void MultiEnableFiresOnceWhenEveryTagIsOnAndOffOnceWhenOneDrops()
	{
		EnableGameObject door = null; MultiEnable all = null;
		Host.Build(() => {
			all = New<MultiEnable>("All");
			all.tagsNeededToTrigger = 2;
			all.toggleables = Ts(door = New<EnableGameObject>("Door"), Counter("Chime"));
		});
		Host.Frame();

		// With two tags needed, one tag on its own does not switch the door.
		On(0, all);
		Assert.True(Shown(door));
		On(1, all);
		// Setting the same tag a second time does not fire again, so only one chime is spawned.
		On(1, all);
		Assert.False(Shown(door));
		Assert.Equal(1, Count("Chime(Clone)"));
		// Clearing the first tag fires once; clearing the second changes nothing more.
		Off(0, all);
		Off(1, all);
		Assert.True(Shown(door));
		Assert.Equal(2, Count("Chime(Clone)"));
		// The log holds one value per call: false until both tags are set, true while they are,
		// and false again after one is cleared.
		Assert.Equal(new[] { "value: False", "value: True", "value: True", "value: False", "value: False" }, Host.log);
		// Tag 2 is out of range for this gate and throws.
		Assert.Throws<System.IndexOutOfRangeException>(() => On(2, all));
	}

	[Fact]
	public void MultiEnableDisableNeedsItsOnTagsSetAndOffTagsClearADoubleDoorBothTagsFlipped()
	{
		EnableGameObject door = null; MultiEnableDisable logic = null; DoubleEnableGameObject twin = null;
		Host.Build(() => {
			logic = New<MultiEnableDisable>("Logic");
			logic.tagsNeededToTrigger = logic.tagsNeededToNotTrigger = 1;
			logic.toggleables = Ts(door = New<EnableGameObject>("Door"));
			twin = New<DoubleEnableGameObject>("Twin");
		});
		Host.Frame();

		// Tag 0 alone hides the door and shows the double object; adding tag 1 shows the door and
		// hides the double object.
		On(0, logic, twin);
		Assert.True(!Shown(door) && Shown(twin));
		On(1, logic, twin);
		Assert.True(Shown(door) && !Shown(twin));
		Off(1, logic, twin);
		Off(0, twin);
		Assert.True(!Shown(door) && !Shown(twin));
		Assert.Equal("end value: True", Host.log.Last());
	}

	[Fact]
	public void AButtonSlidesDownWhenOnAndUpWhenOffAndAnInvertedOneTheOtherWay()
	{
		var b = new Button[2]; Vector3 up = new Vector3(10, 0, 0), down = new Vector3(10, -1, 0);
		Host.Build(() => {
			GameManager();
			var panel = new GameObject("Panel").transform;
			panel.position = up;
			for (int i = 0; i < 2; i++) {
				b[i] = New<Button>("Button", typeof(MeshRenderer));
				b[i].transform.parent = panel;
				b[i].transform.localPosition = Vector3.zero;
				b[i].end = new GameObject("End").transform;
				b[i].end.position = down;
				b[i].upColor = Color.green;
				b[i].downColor = Color.red;
			}
			b[1].inverted = true;
		});
		Host.Frame();
		Assert.Equal(up, b[0].transform.position);

		// Turning on slides the plain button to End within 0.2 s, turns it red and disables its
		// component, while the inverted button stays up.
		On(b);
		Host.Seconds(0.2f);
		Assert.True(Near(down, b[0].transform.position));
		Assert.Equal(Color.red, b[0].renderer.material.color);
		Assert.False(b[0].enabled);
		Assert.Equal(up, b[1].transform.position);

		// Turning off brings the plain button back up and green, while the inverted one slides
		// down.
		Off(b);
		Host.Seconds(0.2f);
		Assert.Equal(up, b[0].transform.position);
		Assert.Equal(Color.green, b[0].renderer.material.color);
		Assert.True(Near(down, b[1].transform.position));
	}

	[Fact]
	public void EachKindOfTargetActsOnItsOwnObject()
	{
		ToggleMaterialChange lamp = null; Kinimaticizie hold = null; RotateAndBob bob = null; StartAnimation play = null; StartAnimationClip clip = null;
		Material glow = new Material(), plain = new Material();
		var open = new AnimationClip("open", 1f);
		Host.Build(() => {
			lamp = New<ToggleMaterialChange>("Lamp", typeof(MeshRenderer));
			lamp.renderer.material = plain;
			lamp.m = glow;
			hold = New<Kinimaticizie>("Hold");
			hold.rb = new GameObject("Rock", typeof(Rigidbody)).rigidbody;
			hold.rb.isKinematic = true;
			bob = New<RotateAndBob>("Bob");
			bob.rotation = Vector3.zero;
			bob.enabled = false;
			play = New<StartAnimation>("Play", typeof(Animation));
			play.a = play.animation;
			play.a.AddClip(open, "open");
			clip = New<StartAnimationClip>("Clip", typeof(Animation));
			clip.a = clip.animation;
			clip.a.AddClip(open, "open");
			clip.a.AddClip(clip.ac = new AnimationClip("shut", 1f), "shut");
		});
		Host.Frame();
		var all = Ts(lamp, hold, bob, play, clip);

		// Turning on swaps the lamp's material and releases the rock so that it falls below -1
		// within 0.5 s. It also starts the bob moving, plays open, and on the clip target plays
		// only its chosen shut clip.
		On(all);
		Host.Seconds(0.5f);
		Assert.Same(glow, lamp.renderer.material);
		Assert.True(hold.rb.position.y < -1f);
		Assert.NotEqual(Vector3.zero, bob.transform.position);
		Assert.True(play.a.IsPlaying("open") && clip.a.IsPlaying("shut") && !clip.a.IsPlaying("open"));

		play.a.Stop("open");
		clip.a.Stop("shut");
		// Turning off restores the plain material, leaves the rock dynamic, stops the bob where it
		// is, and starts both animations again.
		Off(all);
		Vector3 stopped = bob.transform.position;
		Host.Seconds(0.5f);
		Assert.Same(plain, lamp.renderer.material);
		Assert.False(hold.rb.isKinematic);
		Assert.Equal(stopped, bob.transform.position);
		Assert.True(play.a.IsPlaying("open") && clip.a.IsPlaying("shut"));
	}
}
