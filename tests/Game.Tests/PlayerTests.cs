/*
 * Drives the example's player with simulated axes, buttons and keys, and checks its movement,
 * falling states, animation weights and sounds over counted frames. Each test starts from Stage,
 * which loads the Tutorial level, can adjust the controller first, and then settles it for 100
 * frames. Input set through Host only takes effect on the Scenes.Frames calls that follow, so each
 * assertion depends on exactly how many frames ran before it. State is a short alias for
 * PlayerController.FallingState.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;
using State = PlayerController.FallingState;

public class PlayerTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the shared static Host is reset and silenced
	/// before every test.
	/// </summary>
	public PlayerTests() { Host.Reset(); Host.quiet = true; }

	[Fact]
	public void RunsWithTheAxesJumpsGlidesOnTheHeldButtonLandsAndAttacks()
	{
		var pc = Stage();
		var body = pc.rigidbody;
		// Holding Vertical at 1 for 25 frames should carry the player 5 to 8 units along +z. It
		// should stay on the floor at height 0, with the footstep loop at full volume and the
		// running clip at full weight.
		Host.SetAxis("Vertical", 1);
		Scenes.Frames(25);
		Host.SetAxis("Vertical", 0);
		Assert.InRange(body.position.z, 5f, 8f);
		Assert.Equal(0f, body.position.y);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.Equal(1f, pc.footstepLoop.volume);
		Assert.Equal(1f, Weight(pc, "running"));

		// With Jump held, the player should be in Freefall after 20 frames, rising and above 3.
		// Forty more frames with the button still down should bring it to Gliding.
		Host.SetButton("Jump", true);
		Scenes.Frames(20);
		Assert.Equal(State.Freefall, pc.fallingState);
		Assert.True(body.velocity.y > 0 && body.position.y > 3);
		Scenes.Frames(40);
		Assert.Equal(State.Gliding, pc.fallingState);
		// The rule in the existing comment settles where v = 0.7(v − 1), so 0.3v = −0.7 and v =
		// −7/3 ≈ −2.33, checked to one decimal.
		Assert.Equal(-7f / 3, body.velocity.y, 1); // each step v = 0.7 * (v - 1)
		Assert.Equal(1f, Weight(pc, "glider opening"));

		// Letting go of Jump while gliding should return to Freefall within 5 frames and sink
		// faster than 5. Sixty more frames should land it back at height 0.
		Host.SetButton("Jump", false);
		Scenes.Frames(5);
		Assert.Equal(State.Freefall, pc.fallingState);
		Assert.True(body.velocity.y < -5);
		Scenes.Frames(60);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.Equal(0f, body.position.y);

		// The position is stored before the attack so the horizontal lunge can be measured from
		// it. Key x is held for exactly one frame.
		Vector3 at = body.position;
		Host.HoldKey("x", true);
		Scenes.Frames(1);
		Host.HoldKey("x", false);
		Assert.Equal(State.Attacking, pc.fallingState);
		Assert.Equal(1f, Weight(pc, "attack2"));
		Scenes.Frames(4);
		// After the press frame plus four more, the height is the sum of shrinking steps 0.1 +
		// 0.08 + 0.06 + 0.04 + 0.02 = 0.3. The forward travel is 5 × 8 × 0.02 = 0.8, both checked
		// to 4 decimals.
		Assert.Equal(0.1f + 0.08f + 0.06f + 0.04f + 0.02f, body.position.y, 4);
		Assert.Equal(5 * 8 * 0.02f, body.position.z - at.z, 4);
	}

	[Fact]
	public void ARigWithoutStunOrGlideClipsStartsWithAWarningAndTakesAPadLaunch()
	{
		// Renaming the stun and two glide clips runs before the settle frames, so the startup
		// warning is already in the log. A pad launch must still reach Stunned within 5 frames,
		// and no logged line may start with "Error".
		var pc = Stage(p => {
			foreach (string clip in new[] { "stunned", "glider opening", "gliding in air" }) p.animation[clip].name = "no " + clip;
		});
		Assert.Contains("Warning: The stun animation is missing for this player!", Host.log);
		pc.JumpLaunch();
		Scenes.Frames(5);
		Assert.Equal(State.Stunned, pc.fallingState);
		Assert.DoesNotContain(Host.log, line => line.StartsWith("Error"));
	}

	[Fact]
	public void TheTankControllerReversesOnBackAndTurnsInPlace()
	{
		// The tank is built bare, without Stage, and gravity is off so only its own drive changes
		// its velocity. Vertical −1 for 5 frames must give a velocity below −2 along its forward,
		// which means it is reversing. Horizontal alone for one frame must then give a positive
		// yaw rate.
		var tank = New<RotatingPlayerController>("Tank", typeof(Rigidbody));
		tank.rigidbody.useGravity = false;
		Host.SetAxis("Vertical", -1);
		Host.Frames(5);
		Assert.True(Vector3.Dot(tank.rigidbody.velocity, tank.transform.forward) < -2);
		Host.SetAxis("Vertical", 0);
		Host.SetAxis("Horizontal", 1);
		Host.Frame();
		Assert.True(tank.rigidbody.angularVelocity.y > 0);
	}

	/// <summary>
	/// A press holds the button for one frame and releases it for one more, so each tap costs two
	/// frames and leaves the button up.
	/// </summary>
	static void Press(string button) { Host.SetButton(button, true); Scenes.Frames(1); Host.SetButton(button, false); Scenes.Frames(1); }

	[Fact]
	public void AHeldJumpRisesHigherThanATapAndHoldingOnDoesNotJumpAgain()
	{
		var pc = Stage();
		var body = pc.rigidbody;
		float top = 0;
		Press("Jump");
		for (int i = 0; i < 30; i++) { Scenes.Frames(1); top = Mathf.Max(top, body.position.y); }
		// A tap should peak at 45 × 0.02 = 0.9 (to 3 decimals) within 30 frames and be grounded
		// again by then.
		Assert.Equal(45 * 0.02f, top, 3);
		Assert.Equal(State.Grounded, pc.fallingState);

		Host.SetButton("Jump", true);
		// The loop always runs at least 10 frames so the jump has left the floor before the
		// Grounded test can stop it, and it is capped at 200 frames. The held jump's peak must
		// fall between 5 and 6.
		for (int i = 0; i < 200 && (i < 10 || pc.fallingState != State.Grounded); i++) { Scenes.Frames(1); top = Mathf.Max(top, body.position.y); }
		Assert.InRange(top, 5f, 6f);
		// The button is still down here, so 20 grounded frames at height 0 show that holding does
		// not jump again. A release frame followed by a fresh press then lifts the body above 0.
		Scenes.Frames(20);
		Assert.Equal(0f, body.position.y);
		Host.SetButton("Jump", false);
		Scenes.Frames(1);
		Press("Jump");
		Assert.True(body.position.y > 0);
	}

	[Fact]
	public void AShortDropLandsSilentlyAndALongFallIsCappedAndLandsWithASound()
	{
		var pc = Stage();
		var body = pc.rigidbody;
		// A drop from 0.3 should land within 10 frames without landSound. From 100, the vertical
		// velocity after 60 frames must equal −maxFallingSpeed exactly, because the fall is
		// capped. Eighty more frames should land it with the sound.
		body.position = new Vector3(0, 0.3f, 0);
		Scenes.Frames(10);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.False(Playing("landSound"));

		body.position = new Vector3(0, 100, 0);
		Scenes.Frames(60);
		Assert.Equal(-pc.maxFallingSpeed, body.velocity.y);
		Scenes.Frames(80);
		Assert.Equal(State.Grounded, pc.fallingState);
		Assert.True(Playing("landSound"));
	}

	[Fact]
	public void RocketBootsGiveOneJumpInTheAirPerLandingAndNoGlide()
	{
		// The burst prefab is a particle emitter with a child Ring emitter, and both boots spawn
		// it. A second press 8 frames after the jump sets the vertical speed to 8 and makes
		// exactly two clones, one per boot, each with world velocity (0, 10, 0).
		var burst = Host.Prefab("Burst");
		burst.AddComponent<ParticleEmitter>();
		var ring = new GameObject("Ring", typeof(EmitRingOfExpandingParticles));
		ring.transform.parent = burst.transform;
		var pc = Stage(p => {
			p.useRocketJump = true;
			p.leftBoot = new GameObject("LeftBoot", typeof(RocketBoot));
			p.rightBoot = new GameObject("RightBoot", typeof(RocketBoot));
			p.leftBoot.GetComponent<RocketBoot>().prefab = p.rightBoot.GetComponent<RocketBoot>().prefab = burst.transform;
		});
		var body = pc.rigidbody;
		Press("Jump");
		Scenes.Frames(8);
		Press("Jump");
		Assert.Equal(8f, body.velocity.y, 3);
		var bursts = Object.FindObjectsOfType<ParticleEmitter>().Where(e => e.name == "Burst(Clone)").ToArray();
		Assert.Equal(2, bursts.Length);
		Assert.All(bursts, e => Assert.Equal(new Vector3(0, 10, 0), e.worldVelocity));
		Assert.Equal(new Vector3(0, 10, 0), bursts[0].transform.Find("Ring").GetComponent<EmitRingOfExpandingParticles>().worldVelocity);

		// Holding Jump in the air after the rocket jump must neither glide nor fire again. The
		// player keeps falling past −8 in Freefall, and the clone count stays at 2.
		Scenes.Frames(8);
		Host.SetButton("Jump", true);
		Scenes.Frames(10);
		Assert.True(body.velocity.y < -8);
		Assert.Equal(State.Freefall, pc.fallingState);
		Assert.Equal(2, Count("Burst(Clone)"));
	}

	[Fact]
	public void OnSlipperyGroundThePlayerCoastsWhereOtherGroundStopsHim()
	{
		var pc = Stage();
		var body = pc.rigidbody;
		// The same run-and-release is done on plain floor and then with the floor tagged Slippery,
		// which gets 100 frames to build speed. Over 10 released frames the speed should shrink by
		// its per-frame factor: 0.8¹⁰ ≈ 0.107 of v on plain ground, but (1 − 0.004)¹⁰ ≈ 0.961 of v
		// on slippery ground.
		foreach (string tag in new[] { "Untagged", "Slippery" }) {
			Scenes.floor.tag = tag;
			Host.SetAxis("Vertical", 1);
			Scenes.Frames(tag == "Slippery" ? 100 : 25);
			Host.SetAxis("Vertical", 0);
			float v = body.velocity.z;
			Scenes.Frames(10);
			Assert.Equal(v * Mathf.Pow(1 - (tag == "Slippery" ? 0.2f * 0.02f : 0.2f), 10), body.velocity.z, 1);
		}
	}

	[Fact]
	public void GlidingOpensTheWingsAndContrailsAndLandingFoldsThem()
	{
		// Parts 0 and 1 become wings, and parts 2 and 3 become contrails whose trail time is set
		// to 2. All four are parented to the player before it settles.
		var parts = new GameObject[4];
		var pc = Stage(p => {
			for (int i = 0; i < 4; i++) {
				parts[i] = i < 2 ? new GameObject("Wing" + i) : new GameObject("Contrail" + i, typeof(TrailRenderer), typeof(ContrailMagic));
				parts[i].transform.parent = p.transform;
			}
			parts[2].GetComponent<TrailRenderer>().time = parts[3].GetComponent<TrailRenderer>().time = 2;
			p.leftWing = parts[0]; p.rightWing = parts[1];
			p.contrailL = parts[2].GetComponent<ContrailMagic>(); p.contrailR = parts[3].GetComponent<ContrailMagic>();
		});
		// Shows checks that both wings have the given uniform scale and both contrails have the
		// given trail time.
		System.Action<float, float> Shows = (scale, trail) => {
			foreach (var w in parts.Take(2)) Assert.Equal(Vector3.one * scale, w.transform.localScale);
			foreach (var c in parts.Skip(2)) Assert.Equal(trail, c.GetComponent<TrailRenderer>().time);
		};
		// After settling on the ground, the wings read scale 0 and the trail times read 0 even
		// though they were set to 2.
		Shows(0, 0);
		Host.SetButton("Jump", true);
		// Seventy frames of held Jump reach Gliding, which should open the wings to scale 1 and
		// restore the trail time of 2.
		Scenes.Frames(70);
		Assert.Equal(State.Gliding, pc.fallingState);
		Shows(1, 2);
		Host.SetButton("Jump", false);
		Scenes.Frames(120);
		Assert.Equal(State.Grounded, pc.fallingState);
		Shows(0, 0);
	}

	[Fact]
	public void AfterFiveIdleSecondsAnIdleVariantPlaysWithItsSound()
	{
		// Stage has already run 100 frames, and 150 more should still show plain idle at full
		// weight. After 20 further frames, either idle2 or idle3 may be chosen, so their weights
		// are summed to 1, and idleSound must be playing.
		var pc = Stage();
		Scenes.Frames(150);
		Assert.Equal(1f, Weight(pc, "idle"));
		Scenes.Frames(20);
		Assert.Equal(1f, Weight(pc, "idle2") + Weight(pc, "idle3"));
		Assert.True(Playing("idleSound"));
	}
}
