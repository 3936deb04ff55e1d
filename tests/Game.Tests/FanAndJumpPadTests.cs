/*
 * Checks a fan column that lifts and then releases a gliding player, and a jump pad that launches
 * bodies along its Direction child. Fan and Pad each stage the player first; the fan test feeds
 * trigger messages by hand each frame.
 */
using UnityEngine;
using Xunit;
using static SetPiece;
using State = PlayerController.FallingState;

public class FanAndJumpPadTests
{
	public FanAndJumpPadTests() { Host.Reset(); Host.quiet = true; }

	PlayerController pc;

	// A fan blowing 10 up through a column 10 high over the player's spot.
	FanArea Fan()
	{
		// The box is centred at height 5 and is 10 high, so it spans heights 0 to 10 above the
		// player.
		pc = Stage();
		var fan = Make<FanArea>("Fan", new Vector3(0, 5, 0));
		fan.GetComponent<BoxCollider>().size = new Vector3(4, 10, 4);
		fan.collider.isTrigger = true;
		fan.wind = new Vector3(0, 10, 0);
		Scenes.Frames(1);
		return fan;
	}

	JumpLauncher Pad()
	{
		pc = Stage();
		var pad = Make<JumpLauncher>("Pad", new Vector3(0, 0, 3));
		pad.accel = 20;
		pad.launchSound = new AudioCrumb { clip = new AudioClip("boing", 1) };
		var direction = new GameObject("Direction").transform;
		direction.parent = pad.transform;
		direction.localPosition = new Vector3(0, 1, 0);
		// Pitching by −45 degrees points Direction up and forward, so a launch of 20 is about (0,
		// 14.1, 14.1).
		direction.rotation = Quaternion.Euler(-45, 0, 0);
		return pad;
	}

	[Fact]
	public void AFanLiftsAGlidingPlayerWhileHeIsInsideAndItsWindStopsOnceHeIsOut()
	{
		var fan = Fan();
		Bounds column = fan.collider.bounds;
		Host.SetButton("Jump", true);
		bool inside = false;
		float top = 0;
		for (int i = 0; i < 150; i++) {
			bool now = column.Contains(pc.transform.position);
			// Stay is sent for every frame the player is inside the column's bounds, and Exit is
			// sent once on the first frame after he leaves it.
			if (now || inside) Host.Trigger(now ? "OnTriggerStay" : "OnTriggerExit", pc.collider, fan.collider);
			inside = now;
			Scenes.Frames(1);
			top = Mathf.Max(top, pc.transform.position.y);
		}
		Assert.Equal(State.Gliding, pc.fallingState);
		// The player rises to about the column's top at 10 and no higher than 11.
		Assert.InRange(top, 10f, 11f);

		Host.Trigger("OnTriggerExit", pc.collider, fan.collider);
		// A lone Exit must clear the wind even outside the loop.
		Assert.Equal(Vector3.zero, pc.wind);
	}

	[Fact]
	public void TheWindWeakensUpTheColumnToItsMinimumAtTheTopAndAbove()
	{
		var fan = Fan();
		foreach (var (y, scale) in new[] { (5f, 0.75f), (14f, 0.5f) }) {
			pc.transform.position = new Vector3(0, y, 0);
			Host.Trigger("OnTriggerStay", pc.collider, fan.collider);
			// The wind is 0.75 of full at half height and 0.5 above the top at 14. This matches a
			// fall from full wind at the bottom to half at the top, which then holds.
			Assert.Equal(new Vector3(0, 10 * scale, 0), pc.wind);
		}
	}

	[Fact]
	public void APadLaunchesThePlayerAlongItsDirectionInTheGlidingPose()
	{
		var pad = Pad();
		var direction = pad.transform.Find("Direction");
		Enter(pc.gameObject, pad);
		Assert.True(Playing("boing"));
		// The player is moved onto Direction before the launch.
		Assert.Equal(direction.position, pc.rigidbody.position);
		Assert.True(Near(direction.forward * 20, pc.rigidbody.velocity));
		Assert.True(pc.rigidbody.velocity.y > 14);
		Scenes.Frames(10);
		// Ten frames in he is stunned but posed as gliding; he lands 10 to 13 ahead.
		Assert.Equal(State.Stunned, pc.fallingState);
		Assert.Equal(1f, Weight(pc, "gliding in air"));
		Scenes.Frames(30);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.InRange(pc.transform.position.z, 10f, 13f);
	}

	[Fact]
	public void APadLaunchesAnyBodyWithoutStunningThePlayer()
	{
		var pad = Pad();
		var crate = new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider));
		Enter(crate, pad);
		// Any rigidbody gets the same launch, but only the player triggers the sound and the stun.
		Assert.True(Near(pad.transform.Find("Direction").forward * 20, crate.GetComponent<Rigidbody>().velocity));
		Assert.False(Playing("boing"));
		Scenes.Frames(1);
		Assert.Equal(State.Grounded, pc.fallingState);
	}
}
