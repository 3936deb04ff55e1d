/*
 * Checks a laser beam that draws a Line and a Spot and toggles LaserSwitch or LaserToggle targets
 * while it hits them. Also checks a targeting turret that aims at a stepped-on FreezePlatform and
 * fires a blast when the platform's freeze cycle runs. BuildBeam and BuildTurret set up the
 * scenes, and the beam tests move a crate into and out of the beam's path to block and release the
 * switch.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class LaserTests
{
	public LaserTests() { Host.Reset(); }

	LaserBeam beam;
	EnableGameObject door;
	Transform crate;

	// A beam at (0,1,0) along +z, a switch 5 ahead and a crate off to the side.
	T BuildBeam<T>() where T : LaserSwitch
	{
		T target = null;
		Host.Build(() => {
			// Line and Spot are prefabs the beam clones, so their clone counts show whether it is
			// drawing.
			var line = Host.Prefab("Line");
			line.AddComponent<LineRenderer>();
			var spot = Host.Prefab("Spot");
			spot.AddComponent<LaserSpot>();
			beam = New<LaserBeam>("Emitter", typeof(Laser));
			beam.transform.position = new Vector3(0, 1, 0);
			beam.transform.localScale = new Vector3(2, 1, 2);
			beam.layerMask = -1;
			beam.linePrefab = line;
			beam.laserSpotPrefab = spot;
			beam.laserLoop = new AudioClip("hum", 1f);
			target = Make<T>("Switch", new Vector3(0, 1, 5));
			target.toggleables = Ts(door = New<EnableGameObject>("Door"));
			// The crate starts clear of the beam at x = 5 and is later moved onto it at z = 2 to
			// block it.
			crate = New<BoxCollider>("Crate").transform;
			crate.position = new Vector3(5, 1, 2);
		});
		return target;
	}

	/// <summary>
	/// Collects every LaserSpot in the scene, whatever cloned it.
	/// </summary>
	static Transform[] Spots() { return Object.FindObjectsOfType<LaserSpot>().Select(s => s.transform).ToArray(); }

	[Fact]
	public void ABeamOnASwitchTogglesItsTargetsUntilBlockedOrOff()
	{
		BuildBeam<LaserSwitch>();
		Host.Frames(3);
		// The door is still shown after 3 frames and hidden by 8, so the switch responds some
		// frames after the beam starts.
		Assert.True(Shown(door));
		Host.Frames(5);
		Assert.False(Shown(door));
		Assert.Equal(1, Count("Line(Clone)"));
		// The spot sits at 4.5, on the near face of the switch at 5.
		Assert.Contains(Spots(), s => s.position == new Vector3(0, 1, 4.5f));
		// The spot's scale pulses between 2 and 2.2 over time, starting from the beam's width of
		// 2.
		Assert.Equal(2f + 0.2f * (0.5f + 0.5f * Mathf.Sin(10 * Time.time)), Spots()[0].localScale.x, 4);
		Assert.Equal(10f / 12 * 8, beam.rigidbody.inertiaTensor.y, 3);

		crate.position = new Vector3(0, 1, 2);
		Host.Frame();
		// Blocking the beam releases the switch within one frame; unblocking is allowed up to 5
		// frames to press it again.
		Assert.True(Shown(door));
		crate.position = new Vector3(5, 1, 2);
		Host.Frames(5);
		Assert.False(Shown(door));

		Off(beam);
		Host.Frame();
		Assert.True(Shown(door));
		// Off removes every Line clone and spot and releases the switch; On restarts the hum.
		Assert.Equal(0, Count("Line(Clone)"));
		Assert.Empty(Spots());
		On(beam);
		Assert.True(beam.audio.isPlaying);
	}

	[Fact]
	public void ALaserToggleFlipsOnEachNewHitAndIgnoresTheBeamLeaving()
	{
		BuildBeam<LaserToggle>();
		Host.Frames(8);
		Assert.False(Shown(door));
		crate.position = new Vector3(0, 1, 2);
		// A LaserToggle ignores the beam leaving, so blocking does not flip it back.
		Host.Frame();
		Assert.False(Shown(door));
		crate.position = new Vector3(5, 1, 2);
		Host.Frames(5);
		// The next new hit flips it again, so the log holds exactly one on and one off.
		Assert.True(Shown(door));
		Assert.Equal(new[] { "toggle on", "toggle off" }, Host.log);
	}

	LaserTargetingComputer compy;
	GameObject player;
	FreezePlatform freeze;

	void BuildTurret()
	{
		Host.Build(() => {
			player = Player();
			compy = New<LaserTargetingComputer>("Turret");
			compy.aimFrom = new GameObject("Muzzle").transform;
			compy.aimFrom.parent = compy.transform;
			compy.aimFrom.position = new Vector3(0, 0, 1);
			compy.raycastLayers = -1;
			compy.turnSpeed = 100;
			var blast = compy.firingBlast = Host.Prefab("Blast");
			foreach (var part in new[] { "Gas", "Shards" })
				new GameObject(part, typeof(ParticleEmitter)).transform.parent = blast.transform;
			freeze = Make<FreezePlatform>("Pad", new Vector3(10, 0, 0));
			// LaserStepOnTarget on the pad makes stepping on it select the pad as the turret's
			// target.
			freeze.gameObject.AddComponent<LaserStepOnTarget>();
			freeze.freezeEffect = Host.Prefab("Frost");
			freeze.damageBox = freeze.GetComponent<BoxCollider>();
		});
		Host.Frame();
	}

	[Fact]
	public void SteppingOnATargetAimsTheTurretAndTheFreezeCycleFiresAtIt()
	{
		BuildTurret();
		Enter(player, freeze);
		Host.Seconds(1f);
		// The pad is at x = 10, so after 1 s at turnSpeed 100 the turret faces +x.
		Assert.True(Near(Vector3.right, compy.transform.forward));

		player.transform.position = new Vector3(0, 0, 100);
		On(freeze);
		Host.Seconds(0.2f);
		Assert.Equal(compy.aimFrom.position, GameObject.Find("Blast(Clone)").transform.position);
		Host.Seconds(0.32f);
		Assert.Null(GameObject.Find("Blast(Clone)"));
		// When the blast is gone, its two emitters remain with emission switched off.
		Assert.All(Object.FindObjectsOfType<ParticleEmitter>(), e => Assert.False(e.emit));
		Assert.Equal(2, Object.FindObjectsOfType<ParticleEmitter>().Length);
		Assert.Equal(freeze.transform.position, GameObject.Find("Frost(Clone)").transform.position);
		Host.Seconds(3f);
		// Three more seconds add no second frost.
		Assert.Equal(1, Count("Frost(Clone)"));
	}

	[Fact]
	public void ABlockedAimKeepsTheTargetAndAnOffTurretHoldsFireAndTurnsBack()
	{
		BuildTurret();
		var wall = New<BoxCollider>("Wall");
		wall.transform.position = new Vector3(0, 0, 1.8f);
		Enter(player, freeze);
		Host.Seconds(1f);
		Assert.Null(compy.target);
		// With the wall near the muzzle, the target is refused and the blocking object is named in
		// the log.
		Assert.Equal("blocked by Wall", Host.log.Last());

		Object.Destroy(wall.gameObject);
		Host.Frame();
		Enter(player, freeze);
		// Going by the logged order, toggling the computer on disables it. The freeze cycle then
		// fires nothing, and the turret turns back to +z.
		On(compy);
		On(freeze);
		Host.Seconds(1f);
		Assert.Equal(0, Count("Blast(Clone)"));
		Assert.True(Near(Vector3.forward, compy.transform.forward));

		Off(compy);
		// Off re-enables the computer. A freeze cycle switched straight off still fires nothing,
		// while the turret aims back at the pad.
		On(freeze);
		Off(freeze);
		Host.Seconds(1f);
		Assert.Equal(0, Count("Blast(Clone)"));
		Assert.True(Near(Vector3.right, compy.transform.forward));
		Assert.Equal(new[] { "targeting computer disabled", "targeting computer enabled" }, Host.log.Where(l => l.StartsWith("targeting")));
	}
}
