/*
 * Checks the follow camera in a scene staged by SetPiece.Stage: it settles behind a running or
 * turning player, a timed LookAt holds the player still, walls pull it closer and falls zoom it
 * out. Behind gives the expected resting offset, and Yaw turns a direction into a heading for
 * comparison.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class CameraTests
{
	public CameraTests() { Host.Reset(); Host.quiet = true; }

	// Where the camera settles behind a player facing `yaw`.
	static Vector3 Behind(float yaw, float distance = 10) { return Quaternion.Euler(25, yaw, 0) * new Vector3(0, 0, -distance); }

	/// <summary>
	/// Heading in degrees, measured from +z toward +x; (10, 0, 10) gives 45.
	/// </summary>
	static float Yaw(Vector3 v) { return (float)System.Math.Atan2(v.x, v.z) * Mathf.Rad2Deg; }

	[Fact]
	public void FollowsBehindTheRunningPlayerAndALookAtHoldsHimForItsTime()
	{
		var pc = Stage();
		Transform cam = Scenes.mainCamera.transform, player = pc.transform;
		Host.SetAxis("Vertical", 1);
		Scenes.Frames(20);
		Assert.True(player.position.z > 3);
		Assert.True(Near(cam.position, player.position + Behind(0), 0.7f));

		Host.SetAxis("Vertical", 0);
		Scenes.Frames(20);
		var sign = new GameObject("Sign").transform;
		sign.position = player.position + new Vector3(10, 0, 10);
		// The sign lies 10 across and 10 ahead, a heading of 45 degrees, and the look lasts 1 s.
		CameraController.i.LookAt(sign, 1);
		Host.SetAxis("Vertical", 1);
		Vector3 held = player.position;
		Scenes.Frames(25);
		// Input is locked during the look, so held forward input should not move the player.
		Assert.True(Near(held, player.position, 0.05f));
		Assert.Equal(45f, Yaw(cam.forward), 0);
		Scenes.Frames(26);
		Assert.False(pc.inputLocked);
		Scenes.Frames(10);
		// Once the lock ends, forward input follows the camera's new 45-degree heading.
		Assert.Equal(45f, Yaw(player.position - held), 0);
	}

	[Fact]
	public void TheHorizontalAxisTurnsCameraAndHeadingFasterTheLongerItIsHeld()
	{
		var pc = Stage();
		Host.SetAxis("Horizontal", 1);
		Scenes.Frames(50);
		Host.SetAxis("Horizontal", 0);
		Scenes.Frames(10);
		float yaw = pc.transform.eulerAngles.y;
		// This works out to 2.4 × (4.5 + 20.7 + 5) = 72.48 degrees. The term 0.02 × 45 × 46 / 2 is
		// the sum of 0.02 × k for k from 1 to 45, so the turn rate grows with each held step.
		Assert.Equal(2.4f * (45 * 0.1f + 0.02f * 45 * 46 / 2 + 5), yaw, 0);
		Assert.Equal(Vector3.zero, pc.transform.position);
		Assert.True(Near(Scenes.mainCamera.transform.position, Behind(yaw)));
	}

	[Fact]
	public void AWallBetweenPlayerAndCameraPullsTheCameraInFrontOfIt()
	{
		Stage();
		var wall = new GameObject("Wall", typeof(BoxCollider));
		wall.transform.position = new Vector3(0, 2, -4);
		wall.GetComponent<BoxCollider>().size = new Vector3(20, 4, 1);
		Scenes.Frames(20);
		Vector3 at = Scenes.mainCamera.transform.position;
		// The wall's near face is at z = −3.5, so the camera is expected just in front of it on
		// the player's side, still on the same line from the player.
		Assert.InRange(at.z, -3.5f, -3f);
		Assert.True(Near(at.normalized, Behind(0).normalized));
		Object.Destroy(wall);
		Scenes.Frames(20);
		Assert.True(Near(Scenes.mainCamera.transform.position, Behind(0)));
	}

	[Fact]
	public void AFallZoomsTheCameraOutAndLandingBringsItBack()
	{
		var pc = Stage();
		pc.rigidbody.position = new Vector3(0, 40, 0);
		Scenes.Frames(50);
		// While falling from height 40, the camera is expected to sit about 13.5 to 15.5 away
		// instead of the usual 10.
		Assert.InRange((Scenes.mainCamera.transform.position - pc.transform.position).magnitude, 13.5f, 15.5f);
		Scenes.Frames(200);
		Assert.Equal(0f, pc.transform.position.y);
		Assert.True(Near(Scenes.mainCamera.transform.position, Behind(0), 0.05f));
	}
}
