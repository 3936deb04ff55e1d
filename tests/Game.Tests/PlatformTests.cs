/*
 * Checks the moving-platform components by building them in code and advancing simulated time.
 * This covers A-to-B shuttles switched by an AreaButton or On/Off, stop variants that halt at an
 * end, and the easing curves. It also covers waypoint platforms, platforms moved by an Activate
 * message, and bobbing and spinning ones. Positions are checked after given seconds, usually
 * through the z coordinate since each trip runs from z 0 to z 10.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;
using Curve = MovingPlatform.Interpolate;

public class PlatformTests
{
	public PlatformTests() { Host.Reset(); }

	// A platform at (x,0,0) whose end is 10 ahead, off until toggled; 1 s a trip.
	static T AB<T>(float x, Curve curve = Curve.Hermite) where T : MovingPlatform
	{
		// The MeshRenderer is added so a disappearing platform has a renderer to hide.
		var p = New<T>("Platform", typeof(MeshRenderer));
		p.transform.position = new Vector3(x, 0, 0);
		var end = new GameObject("End").transform;
		end.position = new Vector3(x, 0, 10);
		// ABPlatform and ABPlatformDisappearer each declare their own end, so it is set through a
		// cast for each.
		if (p is ABPlatform) (p as ABPlatform).end = end; else (p as ABPlatformDisappearer).end = end;
		p.duration = 1;
		p.interpolationType = curve;
		p.enabled = false;
		return p;
	}

	static float Z(Component c) { return c.transform.position.z; }
	/// <summary>
	/// Rounds each z to the given number of decimals so arrays of positions compare exactly.
	/// </summary>
	static double[] Zs(int digits, params Component[] cs) { return cs.Select(c => System.Math.Round(Z(c), digits)).ToArray(); }

	[Fact]
	public void AnABPlatformSwitchedOnShuttlesBetweenItsEndsUntilSwitchedOff()
	{
		ABPlatform p = null; GameObject player = null; AreaButton pad = null;
		Host.Build(() => {
			player = Player();
			p = AB<ABPlatform>(0);
			p.useRotation = true;
			p.end.rotation = Quaternion.Euler(0, 90, 0);
			pad = Make<AreaButton>("Pad");
			pad.toggleables = Ts(p);
		});
		Host.Frame();
		Enter(player, pad);
		Host.Seconds(0.5f);
		// Halfway through the 1 s trip the Hermite curve is at the midpoint, z = 5. At 1 s the
		// platform reaches the end and turns 90° to match it, and at 2 s it is back at the start.
		Assert.Equal(5f, Z(p), 1);
		Host.Seconds(0.5f);
		Assert.True(Near(new Vector3(0, 0, 10), p.transform.position));
		Assert.Equal(90f, p.transform.eulerAngles.y, 0);
		Host.Seconds(1f);
		Assert.True(Near(Vector3.zero, p.transform.position));
		Assert.Equal(0f, p.transform.eulerAngles.y, 0);

		Host.Seconds(0.3f);
		// Leaving the pad mid-trip switches the platform off on the spot: it stays where it is,
		// disabled, with zero velocity.
		Exit(player, pad);
		float z = Z(p);
		Host.Seconds(1f);
		Assert.Equal(z, Z(p));
		Assert.False(p.enabled);
		Assert.Equal(Vector3.zero, p.rigidbody.velocity);
	}

	[Fact]
	public void StopPlatformsHaltAtEachEndAndTheABAPlatformReturnsAfterItsDelay()
	{
		ABStopPlatform stop = null; ABDoubleStopPlatform twoWay = null; ABAPlatform aba = null;
		Host.Build(() => {
			stop = AB<ABStopPlatform>(0);
			twoWay = AB<ABDoubleStopPlatform>(5);
			aba = AB<ABAPlatform>(10);
			aba.delay = 0.5f;
		});
		On(stop, twoWay, aba);
		Host.Seconds(1.3f);
		// After 1.3 s all three are at the far end, and the two stop platforms have switched
		// themselves off.
		Assert.Equal(new double[] { 10, 10, 10 }, Zs(0, stop, twoWay, aba));
		Assert.False(stop.enabled || twoWay.enabled);

		Off(stop, twoWay, aba);
		Host.Seconds(1.3f);
		// Switched off, the double-stop platform returns to 0 while the single-stop one stays at
		// 10 until switched on again. The ABA platform has come back after its 0.5 s delay and
		// turned itself off.
		Assert.Equal(new double[] { 10, 0, 0 }, Zs(3, stop, twoWay, aba));
		Assert.False(aba.enabled);
		On(stop);
		Host.Seconds(1.3f);
		Assert.Equal(0f, Z(stop));
	}

	[Fact]
	public void AnAdjustableReturnsAtItsSecondSpeedAndADisappearerHidesOnTheWayBack()
	{
		ABPlatformAdjustable slow = null; ABPlatformDisappearer ghost = null;
		Host.Build(() => {
			slow = AB<ABPlatformAdjustable>(0, Curve.Lerp);
			slow.secondDuration = 2;
			ghost = AB<ABPlatformDisappearer>(5, Curve.Lerp);
			ghost.renderer = ghost.GetComponent<MeshRenderer>();
		});
		On(slow, ghost);
		Host.Seconds(1.5f);
		// Lerp goes out in 1 s and comes back over the 2 s second duration, so at 1.5 s it is 10 −
		// 10 × 0.25 = 7.5. At 2.1 s it is 10 − 10 × 0.55 = 4.5.
		Assert.InRange(Z(slow), 7.3f, 7.7f);
		Assert.InRange(Z(ghost), 4.7f, 5.3f);
		// The disappearer is hidden halfway back at z ≈ 5 and shown again by 2.1 s.
		Assert.False(ghost.renderer.enabled);
		Host.Seconds(0.6f);
		Assert.True(ghost.renderer.enabled);
		Assert.InRange(Z(slow), 4.3f, 4.7f);
	}

	[Fact]
	public void TheEasingCurvesShapeTheTripAndBerpStopsShortOfTheEnd()
	{
		var curves = new[] { Curve.Lerp, Curve.Sinerp, Curve.Coserp, Curve.Berp };
		var ps = new ABStopPlatform[4];
		Host.Build(() => {
			for (int i = 0; i < 4; i++) ps[i] = AB<ABStopPlatform>(i, curves[i]);
		});
		On(ps);
		Host.Seconds(0.5f);
		// At 0.5 s: Lerp is at 5, Sinerp at 10 × sin 45° ≈ 7.1, Coserp at 10 × (1 − cos 45°) ≈
		// 2.9, and Berp is already at 9.5. At 1.1 s the first three are at 10, but Berp rests at
		// 9.
		Assert.Equal(new[] { 5, 7.1, 2.9, 9.5 }, Zs(1, ps));
		Host.Seconds(0.6f);
		Assert.Equal(new double[] { 10, 10, 10, 9 }, Zs(3, ps));
	}

	static T Waypoints<T>(float x) where T : WaypointPlatform
	{
		// Two waypoints are placed at (x, 0, 10) and (x + 10, 0, 10), with a 1 s linear leg from
		// the platform's start at (x, 0, 0).
		var p = New<T>("Platform");
		p.transform.position = new Vector3(x, 0, 0);
		p.duration = 1;
		p.interpolationType = Curve.Lerp;
		p.waypoints = new Transform[2];
		for (int i = 0; i < 2; i++) {
			p.waypoints[i] = new GameObject("Waypoint").transform;
			p.waypoints[i].position = new Vector3(x + 10 * i, 0, 10);
		}
		return p;
	}

	[Fact]
	public void APlatformSentActivateMovesByItsOffsetOverItsTimeAndHoldsThere()
	{
		var p = New<MoveWhenActivated>("Lift");
		p.transform.position = new Vector3(3, 0, 0);
		p.endPosition = new Vector3(0, 5, 0);
		p.timeToLerp = 1;
		Host.Seconds(0.5f);
		// Until Activate is sent the platform does not move. The end position is an offset, so (3,
		// 0, 0) plus (0, 5, 0) ends at (3, 5, 0), reached in 1 s and held there with no velocity.
		Assert.Equal(new Vector3(3, 0, 0), p.transform.position);
		p.gameObject.SendMessage("Activate");
		Host.Seconds(0.5f);
		Assert.InRange(p.transform.position.y, 2.3f, 2.7f);
		Host.Seconds(1f);
		Assert.True(Near(new Vector3(3, 5, 0), p.transform.position));
		Assert.Equal(Vector3.zero, p.rigidbody.velocity);
	}

	[Fact]
	public void AWaypointPlatformLoopsThroughItsPointsOrStopsAtTheLast()
	{
		WaypointPlatform loop = null, once = null, fast = null;
		Host.Build(() => {
			loop = Waypoints<WaypointPlatform>(0);
			once = Waypoints<WaypointPlatform>(100);
			once.loop = false;
			fast = Waypoints<WaypointPlatform>(200);
			fast.duration = 0.03f;
		});
		Host.Seconds(1.5f);
		Assert.True(Near(new Vector3(5, 0, 10), loop.transform.position, 0.3f));
		// 75 steps of two thirds of a leg, the overshoot carried on, make 50 legs: waypoint 2.
		Assert.True(Near(new Vector3(210, 0, 10), fast.transform.position, 0.3f));
		Assert.True(Near(new Vector3(105, 0, 10), once.transform.position, 0.3f));
		Host.Seconds(1f);
		Assert.True(Near(new Vector3(5, 0, 5), loop.transform.position, 0.6f));
		// Without looping, the platform stops exactly on the last waypoint and switches itself
		// off.
		Assert.Equal(new Vector3(110, 0, 10), once.transform.position);
		Assert.False(once.enabled);
	}

	[Fact]
	public void AWaypointFanPlatformRunsOneLegPerTagInOrder()
	{
		WaypointFanPlatform fan = null;
		Host.Build(() => fan = Waypoints<WaypointFanPlatform>(0));
		Host.Frame();
		On(2, fan);
		Host.Seconds(1f);
		// Tag 2 before tag 1 does nothing, so the platform stays at the origin.
		Assert.Equal(Vector3.zero, fan.transform.position);

		On(1, fan);
		Host.Seconds(0.5f);
		On(2, fan);
		Host.Seconds(0.6f);
		// Tag 2 sent while the first leg is still running leaves the platform at the first
		// waypoint, and DiffOver is logged.
		Assert.Equal(new Vector3(0, 0, 10), fan.transform.position);
		Assert.Contains("DiffOver", Host.log);
		On(1, fan);
		On(2, fan);
		Host.Seconds(1.1f);
		// Sending tags 1 and 2 in the same frame runs the second leg to (10, 0, 10).
		Assert.Equal(new Vector3(10, 0, 10), fan.transform.position);
	}

	[Fact]
	public void BobbingPlatformsFollowTheClockAndSpinnersTurn()
	{
		BobbingSpinningPlatform bob = null; BobbingSpinningPlatformSync sync = null; AddSpinToPlatform spin = null; ABDoubleStopSpinningPlatform twoStop = null;
		Host.Build(() => {
			bob = New<BobbingSpinningPlatform>("Bob");
			bob.bobVector = Vector3.up;
			bob.rotation = new Vector3(0, 50, 0);
			sync = New<BobbingSpinningPlatformSync>("Sync");
			sync.bobVector = Vector3.up;
			sync.duration = 4;
			spin = New<AddSpinToPlatform>("Spinner", typeof(Rigidbody));
			spin.rotation = new Vector3(0, 0, 100);
			twoStop = AB<ABDoubleStopSpinningPlatform>(10);
			twoStop.rotation = new Vector3(0, 50, 0);
			twoStop.enabled = true;
		});
		Host.Seconds(0.5f);
		// At 0.5 s, bob's height is sin 1 + 0.5, and sync with a 4 s duration is at √0.5. The
		// two-stop spinner, enabled at build, is halfway along its trip at z = 5.
		Assert.Equal(Mathf.Sin(1f) + 0.5f, bob.transform.position.y, 3);
		Assert.Equal(Mathf.Sqrt(0.5f), sync.transform.position.y, 3);
		Assert.Equal(5f, Z(twoStop), 1);
		// Expected angular velocities in order: bob, sync, spinner, two-stop.
		Assert.Equal(new[] { Vector3.up, Vector3.up * Mathf.PI / 2, new Vector3(0, 0, 2), Vector3.up },
			new Component[] { bob, sync, spin, twoStop }.Select(c => c.rigidbody.angularVelocity));
	}
}
