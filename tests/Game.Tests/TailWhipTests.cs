/*
 * Tests crates that break into orbs when hit by the player's tail swipe or, while invincible, by
 * the player touching them. Crate builds the stage, an orb prefab, the crate and a trigger tail
 * parented to the player. The tests then fake triggers or collisions and count the spawned orb
 * clones.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class TailWhipTests
{
	public TailWhipTests() { Host.Reset(); Host.quiet = true; }

	PlayerController pc;
	Collider whip;

	// A crate two units ahead of the player, breaking into `count` orbs, and the tail's trigger on the player.
	BoxExplosion Crate(int count = 5)
	{
		pc = Stage();
		var orb = Host.Prefab("Orb");
		// The prefab starts kinematic, so the test can see that spawned orbs are switched to
		// dynamic.
		orb.AddComponent<Rigidbody>().isKinematic = true;
		var crate = Make<BoxExplosion>("Crate", new Vector3(0, 0.5f, 2));
		crate.goodiePrefab = orb;
		crate.count = count;
		crate.sound = new AudioCrumb { clip = new AudioClip("crunch", 1) };
		crate.sounds = new AudioCrumb[0];
		var tail = Make<TailSwipe>("Tail");
		tail.transform.parent = pc.transform;
		whip = tail.collider;
		whip.isTrigger = true;
		return crate;
	}

	/// <summary>
	/// Spawned orbs are picked out by their clone name, which leaves the prefab itself out.
	/// </summary>
	Rigidbody[] Orbs() { return Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Orb(Clone)").ToArray(); }

	[Fact]
	public void AnAttackingWhipBreaksACrateIntoOrbsThatFlyUp()
	{
		var crate = Crate();
		// Holding x for one frame starts an attack, which the trigger stay below needs.
		Host.HoldKey("x", true);
		Scenes.Frames(1);
		Host.HoldKey("x", false);
		Host.Trigger("OnTriggerStay", crate.collider, whip);
		var orbs = Orbs();
		Assert.Equal(5, orbs.Length);
		// Each orb is expected to be dynamic, moving up at 2, and above the crate's centre height
		// of 0.5.
		Assert.All(orbs, o => Assert.True(!o.isKinematic && o.velocity.y == 2 && o.position.y > 0.5f));
		Assert.True(Playing("crunch"));
		Scenes.Frames(1);
		// The crate is gone one frame after it breaks.
		Assert.False(crate);
	}

	[Fact]
	public void AWhipThatIsNotAttackingLeavesTheCrateWhole()
	{
		var crate = Crate();
		Host.Trigger("OnTriggerStay", crate.collider, whip);
		Scenes.Frames(1);
		Assert.True(crate);
		Assert.Empty(Orbs());
	}

	[Fact]
	public void AnExplosionPlaysOneOfItsSoundsInsteadOfTheSingleOneAndLeavesItsEffect()
	{
		var crate = Crate(2);
		crate.sounds = new[] { "a", "b" }.Select(n => new AudioCrumb { clip = new AudioClip(n, 1) }).ToArray();
		crate.explosionPrefab = Host.Prefab("Dust");
		crate.Explode();
		Scenes.Frames(1);
		Assert.Equal(2, Orbs().Length);
		Assert.Equal(1, Count("Dust(Clone)"));
		// With a non-empty sounds array, exactly one of its clips plays and the single sound does
		// not.
		Assert.True(Playing("a") ^ Playing("b"));
		Assert.False(Playing("crunch"));
	}

	[Fact]
	public void AnInvinciblePlayerBreaksADestroyWhenFallsCrateByTouchingIt()
	{
		var crate = Crate();
		crate.gameObject.tag = "DestroyWhenFalls";
		// A touch without invincibility leaves the crate whole.
		Host.Collide("OnCollisionStay", crate.collider, pc.collider, crate.transform.position, new Vector3(0, 0, -1));
		Scenes.Frames(1);
		Assert.True(crate);
		GameManager.i.invincible = true;
		Host.Collide("OnCollisionStay", crate.collider, pc.collider, crate.transform.position, new Vector3(0, 0, -1));
		Scenes.Frames(1);
		Assert.False(crate);
		Assert.Equal(5, Orbs().Length);
	}
}
