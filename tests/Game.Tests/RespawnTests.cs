/*
 * Loads the Tutorial level, adds respawn portals and waypoints, and drops the player into the pit.
 * It checks where the player reappears, how long input stays locked, which camera is active, and
 * what the pit does to other objects. Portal builds a respawn portal at a given z, with a watcher
 * camera unless asked not to. WaypointTo puts a waypoint with a priority on a portal. Fall moves
 * the player below the level, sets a downward velocity, and sends the pit trigger directly.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class RespawnTests
{
	RespawnPortal first;

	public RespawnTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
		first = Scenes.respawn.GetComponent<RespawnPortal>();
	}

	static RespawnPortal Portal(float z, bool watcher = true)
	{
		RespawnPortal portal = new GameObject("Portal" + z, typeof(RespawnPortal)).GetComponent<RespawnPortal>();
		portal.transform.position = new Vector3(0, 0, z);
		// The portal is named by its z, so a log line can name it, as in "Portal20".
		if (watcher) portal.watcherCamera = new GameObject("Watcher" + z, typeof(Camera)).GetComponent<Camera>();
		return portal;
	}

	static Waypoint WaypointTo(RespawnPortal portal, int priority)
	{
		Waypoint w = Make<Waypoint>("Waypoint", portal.transform.position);
		w.setDestinationPortal = portal;
		w.priority = priority;
		return w;
	}

	static void Fall()
	{
		Scenes.player.transform.position = new Vector3(3, -20, 40);
		Scenes.player.GetComponent<Rigidbody>().velocity = new Vector3(0, -12, 0);
		// The tests check the player's position right after this call without running frames, so
		// the respawn is expected during the trigger call itself.
		Enter(Scenes.player, Scenes.pit.GetComponent<Collider>());
	}

	[Fact]
	public void AFallingPlayerReturnsToTheLatestPortalWithInputLockedForTwoSeconds()
	{
		RespawnPortal second = null;
		Host.Build(() => second = Portal(30));
		Scenes.Frames(1);
		// After one frame, the new portal's watcher camera is inactive. Entering the priority-1
		// waypoint makes this portal the respawn target.
		Assert.False(second.watcherCamera.gameObject.active);
		Enter(Scenes.player, WaypointTo(second, 1));

		Fall();
		// The respawn puts the player at the portal with zero velocity and locked input. It should
		// show the watcher camera and turn the main camera off.
		Assert.Equal(new Vector3(0, 0, 30), Scenes.player.transform.position);
		Assert.Equal(Vector3.zero, Scenes.player.GetComponent<Rigidbody>().velocity);
		Assert.True(PlayerController.i.inputLocked);
		Assert.True(second.watcherCamera.gameObject.active && second.watcherCamera.enabled);
		Assert.False(Scenes.mainCamera.active);

		// Input is still locked after 99 frames and unlocks on the 100th, when the watcher goes
		// off and the main camera comes back.
		Scenes.Frames(99);
		Assert.True(PlayerController.i.inputLocked);
		Scenes.Frames(1);
		Assert.False(PlayerController.i.inputLocked);
		Assert.False(second.watcherCamera.gameObject.active);
		Assert.True(Scenes.mainCamera.active);
	}

	[Fact]
	public void WithPrioritiesOnOnlyAHigherWaypointMovesThePortalAndANullOneIsReported()
	{
		RespawnPortal low = null, high = null;
		Waypoint broken = null;
		Host.Build(() => {
			low = Portal(20);
			high = Portal(30);
			broken = WaypointTo(Portal(40), 9);
			broken.setDestinationPortal = null;
		});
		// With priorities on, the waypoints for high and low both have priority 2, so low does not
		// take over and the player respawns at 30. The waypoint with a null portal must log the
		// exact error text shown. A priority-3 waypoint then moves the respawn to low at 20.
		GameManager.i.prioritizeRespawnPortals = true;
		Scenes.Frames(1);
		Enter(Scenes.player, WaypointTo(high, 2));
		Enter(Scenes.player, WaypointTo(low, 2));
		Enter(Scenes.player, broken);
		Assert.Contains("Error: There is a waypoint trying to hook up a null respawn portal. Find it and elimidate it!", Host.log);
		Fall();
		Assert.Equal(new Vector3(0, 0, 30), Scenes.player.transform.position);

		Enter(Scenes.player, WaypointTo(low, 3));
		Fall();
		Assert.Equal(new Vector3(0, 0, 20), Scenes.player.transform.position);
	}

	[Fact]
	public void APortalWithoutAWatcherStillLocksInputForTwoSecondsAndLeavesTheCamera()
	{
		RespawnPortal plain = null;
		// Without a watcher camera, the first frame logs a warning naming the portal. A fall still
		// locks input for 100 frames but leaves the main camera active.
		Host.Build(() => plain = Portal(20, false));
		GameManager.i.currentRespawnPortal = plain;
		Scenes.Frames(1);
		Assert.Contains("Warning: The respawn camera has not been assigned in Portal20", Host.log);
		Fall();
		Assert.True(PlayerController.i.inputLocked);
		Assert.True(Scenes.mainCamera.active);
		Scenes.Frames(100);
		Assert.False(PlayerController.i.inputLocked);
	}

	[Fact]
	public void ACrateThatFallsInBurstsIntoOrbsAndASolidDeathFloorKillsToo()
	{
		GameObject crate = null, rock = null;
		// The crate bursts into four Gear clones, which have rigidbodies and OrbPickup, and it is
		// tagged DestroyWhenFalls. The rock is a plain collider.
		Host.Build(() => {
			GameObject gear = Host.Prefab("Gear");
			gear.AddComponent<Rigidbody>();
			gear.AddComponent<OrbPickup>();
			OrbExplosion burst = Make<OrbExplosion>("Crate", new Vector3(0, -20, 5));
			burst.goodiePrefab = gear;
			burst.count = 4;
			burst.sounds = new AudioCrumb[0];
			crate = burst.gameObject;
			crate.tag = "DestroyWhenFalls";
			rock = new GameObject("Rock", typeof(BoxCollider));
		});
		Scenes.Frames(1);
		Enter(crate, Scenes.pit.GetComponent<Collider>());
		Enter(rock, Scenes.pit.GetComponent<Collider>());
		Scenes.Frames(1);
		// After one frame, the crate is destroyed and the rock remains. Four Gear clones exist,
		// and the OrbPickup at index 1 of the search result is moving upward.
		Assert.False(crate);
		Assert.True(rock);
		Assert.Equal(4, Count("Gear(Clone)"));
		Assert.True(Object.FindObjectsOfType<OrbPickup>()[1].GetComponent<Rigidbody>().velocity.y > 0);

		Scenes.player.transform.position = new Vector3(0, 0, 40);
		// With the pit made solid, a collision instead of a trigger must also move the player,
		// here to (0, 0, 10).
		Scenes.pit.GetComponent<Collider>().isTrigger = false;
		Host.Collide("OnCollisionEnter", Scenes.player.GetComponent<Collider>(), Scenes.pit.GetComponent<Collider>(), Vector3.zero, Vector3.up);
		Assert.Equal(new Vector3(0, 0, 10), Scenes.player.transform.position);
	}
}
