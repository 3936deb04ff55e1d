/*
 * Builds portals, crates and the example's player, pushes objects into a portal trigger by hand,
 * and checks where they come out. It also checks what mesh copies exist while an object spans a
 * portal, and how toggles, multi-exit portals, pit portals and the portal maker behave. Gate fills
 * every field a portal reads, so tests only set what they vary. Manager supplies the
 * PortalManager's material and whoosh clip, and Pair links A and B to each other. Crate makes a
 * gravity-free body at constant velocity; only a transportable crate gets the Mesh child whose
 * clone shows that a copy exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class PortalTests
{
	public PortalTests() { Host.Reset(); Host.quiet = true; }

	/// <summary>
	/// The portal gets its own view camera, a separate rim renderer, scale and vertical scale of 1,
	/// sanity distance 5 and an empty toggleables array.
	/// </summary>
	static T Gate<T>(string name, Vector3 at, Quaternion facing) where T : Portal
	{
		var go = new GameObject(name, typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer), typeof(T));
		go.transform.position = at;
		go.transform.rotation = facing;
		var p = go.GetComponent<T>();
		p.camera = new GameObject(name + "View", typeof(Camera)).GetComponent<Camera>();
		p.portalRenderer = new GameObject(name + "Rim", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		p.scale = p.vertScale = 1;
		p.sanityDistance = 5;
		p.toggleables = new ToggleableScript[0];
		return p;
	}

	/// <summary>
	/// Yaw turns the portal about y: 0 faces +z, 90 faces +x and 270 faces −x.
	/// </summary>
	static Portal Gate(string name, Vector3 at, float yaw) { return Gate<Portal>(name, at, Quaternion.Euler(0, yaw, 0)); }

	static void Manager()
	{
		var m = new GameObject("PortalManager", typeof(PortalManager)).GetComponent<PortalManager>();
		m.materialProto = new Material();
		m.cameraWhoosh = new AudioClip("whoosh", 1);
	}

	// A crate carried along by its velocity, with the mesh a portal copies.
	static Rigidbody Crate(Vector3 at, Vector3 velocity, bool transportable = true)
	{
		var crate = new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider));
		// A crate built with transportable false has no TransportableObject, so the tests use it
		// for things a portal should not copy.
		if (transportable) {
			var mesh = new GameObject("Mesh", typeof(MeshRenderer));
			mesh.transform.parent = crate.transform;
			crate.AddComponent<TransportableObject>().meshParent = mesh;
		}
		crate.transform.position = at;
		var body = crate.GetComponent<Rigidbody>();
		// Gravity is off so the crate keeps the given velocity and its position can be predicted
		// from frame counts.
		body.useGravity = false;
		body.velocity = velocity;
		return body;
	}

	// A at the origin facing +z, linked to B at (20, 0, 0) facing +x.
	Portal a, b;
	void Pair()
	{
		// The pair is built inside Host.Build and then one Host.Frame runs, so a test acts only
		// after that first frame.
		Host.Build(() => {
			Manager();
			a = Gate("A", Vector3.zero, 0);
			b = Gate("B", new Vector3(20, 0, 0), 90);
			a.exit = b;
			b.exit = a;
		});
		Host.Frame();
	}

	// The player's model, which a portal copies while he spans it (the example's player has none).
	static PlayerController Player()
	{
		// The example's player gets a child Model as its mesh parent, so a portal has something to
		// copy.
		var pc = Stage();
		var model = new GameObject("Model", typeof(MeshRenderer));
		model.transform.parent = pc.transform;
		pc.GetComponent<TransportableObject>().meshParent = model;
		return pc;
	}

	[Fact]
	public void ACrateThatCrossesAPortalComesOutOfItsExitTurnedAndScaled()
	{
		Pair();
		// With B at scale 2, the crate starts 1 unit behind A and moves +z at 5. The copy is the
		// parent of the Mesh clone, and it should sit at x = 20 − 2z in front of B; for example, z
		// = −0.5 gives x = 21. Six more frames later, the crate itself should be just short of
		// (20, 0, 0), moving (−5, 0, 0) and scaled by 2.
		b.scale = 2;
		var crate = Crate(new Vector3(0, 0, -1), new Vector3(0, 0, 5));
		Enter(crate.gameObject, a);
		Host.Frames(5);
		Transform copy = GameObject.Find("Mesh(Clone)").transform.parent;
		Assert.True(Near(copy.position, new Vector3(20 - 2 * crate.position.z, 0, 0)));
		Host.Frames(6);
		Assert.True(Near(crate.position, new Vector3(20, 0, 0), 0.3f) && crate.position.x < 20);
		Assert.True(Near(crate.velocity, new Vector3(-5, 0, 0)));
		Assert.Equal(Vector3.one * 2, crate.transform.localScale);
		Assert.Equal("Portal", a.gameObject.tag);
	}

	[Fact]
	public void WhileACrateSpansThePortalItsDoorOpensAndAWanderingCrateIsDroppedUnteleported()
	{
		// The door is A's toggleable. The crate touches A but moves away along −z. After one
		// frame, the door object is inactive and one mesh copy exists. After 30 frames, the door
		// is active again, the copy is gone, and the crate is still on A's side past z −5.
		Pair();
		var door = new GameObject("Door", typeof(EnableGameObject)).GetComponent<EnableGameObject>();
		a.toggleables = new ToggleableScript[] { door };
		var crate = Crate(new Vector3(0, 0, -1), new Vector3(0, 0, -10));
		Enter(crate.gameObject, a);
		Host.Frame();
		Assert.False(door.gameObject.active);
		Assert.Equal(1, Count("Mesh(Clone)"));
		Host.Frames(30);
		Assert.True(door.gameObject.active);
		Assert.Equal(0, Count("Mesh(Clone)"));
		Assert.True(crate.position.z < -5);
	}

	[Fact]
	public void OnlyTransportableThingsSpanAPortalAndThingsThatMustNotFallThroughBlowUp()
	{
		// A crate without TransportableObject passes straight through A's plane with x unchanged.
		// A bomb tagged DestroyWhenFalls with an OrbExplosion must be gone one frame after
		// entering, leaving five Orb clones.
		Pair();
		var plain = Crate(new Vector3(0, 0, -0.1f), new Vector3(0, 0, 5), false);
		Enter(plain.gameObject, a);
		Host.Frames(5);
		Assert.True(plain.position.z > 0 && plain.position.x == 0);

		var bomb = Crate(new Vector3(1, 0, -0.1f), Vector3.zero);
		bomb.gameObject.tag = "DestroyWhenFalls";
		var blast = bomb.gameObject.AddComponent<OrbExplosion>();
		blast.goodiePrefab = Host.Prefab("Orb");
		blast.goodiePrefab.AddComponent<Rigidbody>();
		blast.sounds = new AudioCrumb[0];
		Enter(bomb.gameObject, a);
		Host.Frame();
		Assert.False(bomb);
		Assert.Equal(5, Count("Orb(Clone)"));
	}

	[Fact]
	public void APortalSwitchedOffTakesNothingAndHidesItsRim()
	{
		Pair();
		// Switching A off must hide its rim and set its tag to Untagged, and a crate then passes
		// through it. Switching it back on shows the rim again.
		a.OnToggleOff(0);
		Assert.False(a.portalRenderer.enabled);
		Assert.Equal("Untagged", a.gameObject.tag);
		var crate = Crate(new Vector3(0, 0, -0.1f), new Vector3(0, 0, 5));
		Enter(crate.gameObject, a);
		Host.Frames(5);
		Assert.True(crate.position.z > 0);
		a.OnToggleOn(0);
		Assert.True(a.portalRenderer.enabled);
	}

	[Fact]
	public void ThePlayerComesThroughFallingWithTheCameraAndHisRunTurned()
	{
		// The player exists before the portals are built. A sits in its running path, and B is at
		// (−8, 0.5, 22) facing −x. Within 15 frames of entering A, the player must be past z 21 on
		// B's side. Thirty frames later it should be grounded, moving faster than 10 along +x with
		// yaw 90, and the main camera should trail more than 5 units behind on x.
		var pc = Player();
		Host.Build(() => {
			Manager();
			a = Gate("A", new Vector3(0, 0.5f, 2), 0);
			b = Gate("B", new Vector3(-8, 0.5f, 22), 270);
			a.exit = b;
			b.exit = a;
		});
		Host.SetAxis("Vertical", 1);
		Enter(pc.gameObject, a);
		Scenes.Frames(15);
		Assert.True(pc.transform.position.z > 21 && pc.transform.position.x > -8);
		Scenes.Frames(30);
		Assert.Equal(PlayerController.FallingState.Grounded, pc.fallingState);
		Assert.True(pc.rigidbody.velocity.x > 10);
		Assert.Equal(90f, pc.transform.eulerAngles.y, 0);
		Assert.True(Scenes.mainCamera.transform.position.x < pc.transform.position.x - 5);
	}

	[Fact]
	public void AMultiPortalCyclesItsExitsHoldsWhileSomethingSpansAndATagPinsOne()
	{
		// M's exits are B and C, and it switches every second. After the first frame, the exit is
		// C and C links back to M. One second later, the exit is B and C is disconnected. While
		// the crate spans M, two seconds pass without a switch, and the crate's trigger exit is
		// sent by hand. Toggling on with tag 1 keeps C as the exit for three seconds.
		MultiPortal m = null;
		Host.Build(() => {
			Manager();
			m = Gate<MultiPortal>("M", Vector3.zero, Quaternion.identity);
			m.exits = new[] { Gate("B", new Vector3(20, 0, 0), 90), Gate("C", new Vector3(-20, 0, 0), 270) };
			m.wait = 1;
		});
		Host.Frame();
		Assert.Equal(m.exits[1], m.exit);
		Assert.Equal(m, m.exits[1].exit);
		Host.Seconds(1);
		Assert.Equal(m.exits[0], m.exit);
		Assert.False(m.exits[1].isConnected);

		var crate = Crate(new Vector3(0, 0, -1), Vector3.zero);
		Enter(crate.gameObject, m);
		Host.Seconds(2);
		Assert.Equal(m.exits[0], m.exit);
		Host.Trigger("OnTriggerExit", crate.collider, m.collider);

		m.OnToggleOff(0);
		m.OnToggleOn(1);
		Host.Seconds(3);
		Assert.Equal(m.exits[1], m.exit);
	}

	[Fact]
	public void APitPortalFollowsThePlayerAndDropsItsExitsLinkAfterATeleport()
	{
		var pc = Player();
		PitPortal pit = null;
		Host.Build(() => {
			Manager();
			// The pit is turned 90° about x, drops its link after 1, and exits at Sky.
			pit = Gate<PitPortal>("Pit", new Vector3(0, -10, 0), Quaternion.Euler(90, 0, 0));
			pit.disconnectDelay = 1;
			pit.exit = b = Gate("Sky", new Vector3(0, 10, 5), 0);
		});
		// After one frame with the player at (15, −9, 3), the pit should move to the player's x
		// and z while keeping its own height of −10.
		pc.rigidbody.position = new Vector3(15, -9, 3);
		Scenes.Frames(1);
		Assert.Equal(new Vector3(15, -10, 3), pit.transform.position);
		// Within 10 frames of entering, the player must be above 5 and Sky must link back to the
		// pit. After 50 more frames, Sky must be disconnected.
		Enter(pc.gameObject, pit);
		Scenes.Frames(10);
		Assert.True(pc.transform.position.y > 5);
		Assert.Equal(pit, b.exit);
		Scenes.Frames(50);
		Assert.False(b.isConnected);
	}

	[Fact]
	public void APortalMakerRestartsItsAnimationsWithABurstEachLoopUntilToggled()
	{
		PortalMakerController maker = null;
		Host.Build(() => {
			// The maker's ejector and portal mover are both its own Animation, which plays a
			// 5-long eject clip, and it loops every 1. Half a second in, nothing is emitting. At
			// 1.1, one burst of 70 particles has been made and eject has restarted near 0. While
			// toggled on, two seconds add nothing. Once toggled off, the next loop adds another
			// 70, for 140.
			maker = new GameObject("Maker", typeof(ParticleEmitter), typeof(Animation), typeof(PortalMakerController)).GetComponent<PortalMakerController>();
			maker.emitter = maker.particleEmitter;
			maker.ejector = maker.portalMover = maker.animation;
			maker.animation.AddClip(new AnimationClip("eject", 5), "eject");
			maker.animation.Play();
			maker.loopTime = 1;
		});
		Host.Seconds(0.5f);
		Assert.False(maker.emitter.emit);
		Host.Seconds(0.6f);
		Assert.Equal(70, maker.emitter.particleCount);
		Assert.InRange(maker.animation["eject"].time, 0f, 0.1f);
		maker.OnToggleOn(0);
		Host.Seconds(2);
		Assert.Equal(70, maker.emitter.particleCount);
		maker.OnToggleOff(0);
		Host.Seconds(1);
		Assert.Equal(140, maker.emitter.particleCount);
	}
}
