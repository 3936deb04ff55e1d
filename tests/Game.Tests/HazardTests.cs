/*
 * Checks Knockback and KnockbackFromContactPoint hazards, fused bombs and ToggleStunPlayer against
 * a staged player. Knocks are read from the player's body velocity and his falling state, which
 * stays Stunned until he lands.
 */
using UnityEngine;
using Xunit;
using static SetPiece;
using State = PlayerController.FallingState;

public class HazardTests
{
	public HazardTests() { Host.Reset(); Host.quiet = true; }

	PlayerController pc;

	/// <summary>
	/// Stages the player at the origin, then places a bomb with a fuse of 1 and a Sparks prefab
	/// whose clones count the explosions.
	/// </summary>
	Bomb Bomb(Vector3 at)
	{
		pc = Stage();
		var bomb = Make<Bomb>("Bomb", at);
		bomb.fuseTimer = 1;
		bomb.bombSparksPrefab = Host.Prefab("Sparks");
		return bomb;
	}

	[Fact]
	public void TouchingAHazardKnocksThePlayerAwayStunnedUntilHeLands()
	{
		pc = Stage();
		var spikes = Make<Knockback>("Spikes", new Vector3(0, 0.5f, -2));
		Enter(pc.gameObject, spikes);
		// The spikes sit behind him at −2 along z, so he is sent 10 forward and 20 up.
		Assert.Equal(new Vector3(0, 20, 10), pc.rigidbody.velocity);
		Host.SetAxis("Vertical", -1);
		Scenes.Frames(10);
		Assert.Equal(State.Stunned, pc.fallingState);
		Assert.Equal(1f, Weight(pc, "stunned"));
		// Backward input is ignored while he is stunned, so his forward speed stays exactly 10.
		Assert.Equal(10f, pc.rigidbody.velocity.z);
		Assert.True(pc.transform.position.y > 2);
		Scenes.Frames(35);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.InRange(pc.transform.position.z, 7f, 9f);
	}

	[Fact]
	public void ABombGoesOffAfterItsFuseAndKnocksBackAPlayerInItsRadius()
	{
		var bomb = Bomb(new Vector3(3, 0, 0));
		Scenes.Frames(50);
		// This is true while the bomb exists and false once it has gone off.
		Assert.True(bomb);
		Assert.Equal(State.Grounded, pc.fallingState);
		// The fuse runs out between frame 50 and frame 51, and the bomb at x = 3 throws him toward
		// −x.
		Scenes.Frames(1);
		Assert.False(bomb);
		Assert.Equal(1, Count("Sparks(Clone)"));
		Assert.Equal(State.Stunned, pc.fallingState);
		Assert.True(pc.rigidbody.velocity.x < -9);
	}

	[Fact]
	public void ABombSparesADistantOrInvinciblePlayerAndGoesOffAtOnceWhenTouched()
	{
		Bomb(new Vector3(10, 0, 0));
		var near = Make<Bomb>("Bomb", new Vector3(0, 0, -3));
		near.bombSparksPrefab = Host.Prefab("Sparks");
		// While he is invincible, the touched bomb still goes off the next frame but leaves him
		// grounded.
		GameManager.i.invincible = true;
		Scenes.Frames(5);
		Enter(pc.gameObject, near);
		Scenes.Frames(1);
		Assert.False(near);
		Assert.Equal(1, Count("Sparks(Clone)"));
		GameManager.i.invincible = false;
		// The distant bomb's own fuse then runs out, yet at 10 away it leaves him untouched.
		Scenes.Frames(46);
		Assert.Equal(2, Count("Sparks(Clone)"));
		Assert.Equal(State.Grounded, pc.fallingState);
	}

	[Fact]
	public void OnlyThePlayerIsKnockedAndAContactPointHazardPushesFromWhereItHit()
	{
		pc = Stage();
		var wall = Make<Knockback>("Wall", new Vector3(5, 0, 0));
		var crate = new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider));
		Host.Collide("OnCollisionEnter", wall.collider, crate.GetComponent<Collider>(), Vector3.zero, Vector3.up);
		// A crate hitting a Knockback is left still; only the player is pushed.
		Assert.Equal(Vector3.zero, crate.GetComponent<Rigidbody>().velocity);
		Host.Collide("OnCollisionEnter", wall.collider, pc.collider, Vector3.zero, Vector3.up);
		// The wall at x = 5 pushes him toward −x, away from its position.
		Assert.Equal(new Vector3(-10, 20, 0), pc.rigidbody.velocity);

		var saw = Make<KnockbackFromContactPoint>("Saw", new Vector3(5, 0, 0));
		Host.Collide("OnCollisionEnter", saw.collider, pc.collider, new Vector3(0, 0, 1), Vector3.up);
		// The saw pushes away from the contact point at z = 1 rather than from its own centre.
		Assert.Equal(new Vector3(0, 20, -10), pc.rigidbody.velocity);
		Assert.Equal(State.Stunned, pc.fallingState);
	}

	[Fact]
	public void AStunSwitchStunsBothWaysAndAStunnedPlayerCannotAttackOrLandForAFifthOfASecond()
	{
		pc = Stage();
		var zap = new GameObject("Zap", typeof(ToggleStunPlayer)).GetComponent<ToggleStunPlayer>();
		zap.OnToggleOn(0);
		// Holding x during the stun does not end it: he is still stunned after 9 frames, and 3
		// more frames bring him back to grounded.
		Host.HoldKey("x", true);
		Scenes.Frames(9);
		Host.HoldKey("x", false);
		Assert.Equal(State.Stunned, pc.fallingState);
		Scenes.Frames(3);
		Assert.Equal(State.Grounded, pc.fallingState);
		// Toggling off stuns him as well.
		zap.OnToggleOff(0);
		Assert.Equal(State.Stunned, pc.fallingState);
	}
}
