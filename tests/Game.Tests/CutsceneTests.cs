/*
 * Runs cutscenes in the Tutorial scene. Each shot is a GameObject whose Animation clip sets its
 * length; its Camera and AudioListener must take over from the main camera while the player's
 * input is locked and the game clock is paused. Tests set CutsceneManager.targetsWithAnimations
 * before the first frame. They then start cutscenes by startup, key, toggle sources or LookAtMe,
 * and check the hand-over with Playing and Restored.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class CutsceneTests
{
	CutsceneManager cuts;

	public CutsceneTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
		// The manager is looked up once per test, after Tutorial has built the scene.
		cuts = Scenes.Find("CutsceneManager").GetComponent<CutsceneManager>();
	}

	/// <summary>
	/// Camera and listener start disabled, so Playing can only pass if the cutscene switched them
	/// on.
	/// </summary>
	static GameObject Shot(string name, float length)
	{
		GameObject shot = new GameObject(name, typeof(Animation), typeof(Camera), typeof(AudioListener));
		shot.GetComponent<Animation>().AddClip(new AnimationClip(name, length), name);
		shot.GetComponent<Camera>().enabled = false;
		shot.GetComponent<AudioListener>().enabled = false;
		return shot;
	}

	static bool Playing(GameObject shot)
	{
		// All four conditions must hold together: the shot renders and listens instead of the main
		// camera, input is locked and the clock is paused.
		return shot.GetComponent<Camera>().enabled && shot.GetComponent<AudioListener>().enabled
			&& !Scenes.mainCamera.GetComponent<Camera>().enabled && !Scenes.mainCamera.GetComponent<AudioListener>().enabled
			&& PlayerController.i.inputLocked && GameManager.i.clockPaused;
	}

	static bool Restored(GameObject shot)
	{
		return !shot.GetComponent<Camera>().enabled && !shot.GetComponent<AudioListener>().enabled
			&& Scenes.mainCamera.GetComponent<Camera>().enabled && Scenes.mainCamera.GetComponent<AudioListener>().enabled
			&& !PlayerController.i.inputLocked && !GameManager.i.clockPaused;
	}

	[Fact]
	public void TheOpeningCutsceneLocksInputAndHoldsTheClockUntilItsClipEnds()
	{
		GameObject flyby = Shot("flyby", 3);
		cuts.targetsWithAnimations = new[] { flyby.transform };
		// Assigning slot 0 before the first frame makes it the cutscene that plays at start.
		Scenes.Frames(1);
		Assert.True(Playing(flyby));
		Assert.True(flyby.GetComponent<Animation>().IsPlaying("flyby"));
		Scenes.Frames(145);
		Assert.True(Playing(flyby));
		// The clock still reads 00:00 near the end of the 3 s clip, showing it stayed paused
		// throughout.
		Assert.True(Host.Shows("00:00"));
		Scenes.Frames(10);
		Assert.True(Restored(flyby));
		// Once the shot is restored, the clock runs again and reaches one second.
		Scenes.Frames(50);
		Assert.True(Host.Shows("00:01"));
	}

	[Fact]
	public void AKeyEndsItEarlyUnlessSkippingIsBlocked()
	{
		GameObject flyby = Shot("flyby", 3);
		cuts.targetsWithAnimations = new[] { flyby.transform };
		Scenes.Frames(10);
		Host.PressKey("space");
		Scenes.Frames(1);
		Assert.True(Restored(flyby));

		// With skipping blocked, the same key no longer ends a restarted cutscene.
		cuts.blockClickToSkip = true;
		cuts.PlayCutscene(0);
		Host.PressKey("space");
		Scenes.Frames(1);
		Assert.True(Playing(flyby));
	}

	[Fact]
	public void ToggleSourcesStartCutscenesByTheirTagOrAFixedNumber()
	{
		GameObject intro = Shot("intro", 3), reveal = Shot("reveal", 3);
		// Slot 0 is null, so nothing plays at start, and tag 1 and id 2 pick intro and reveal by
		// index.
		cuts.targetsWithAnimations = new Transform[] { null, intro.transform, reveal.transform };
		AreaEnterToggle area = Scenes.switchArea.GetComponent<AreaEnterToggle>();
		area.toggleTag = 1;
		area.toggleables = Ts(new GameObject("ByTag", typeof(StartCutscene)).GetComponent<StartCutscene>());
		Scenes.Frames(1);
		Assert.False(PlayerController.i.inputLocked);
		Enter(Scenes.player, area);
		Assert.True(Playing(intro));
		Scenes.Frames(200);

		StartCutsceneByNumber byNumber = new GameObject("ByNumber", typeof(StartCutsceneByNumber)).GetComponent<StartCutsceneByNumber>();
		byNumber.cutsceneId = 2;
		area.toggleables = Ts(byNumber);
		Enter(Scenes.player, area);
		Enter(Scenes.player, area);
		Assert.True(Playing(reveal));
		Scenes.Frames(200);

		// Id 3 is past the end of the three slots, so nothing starts and the reveal shot stays
		// restored.
		byNumber.cutsceneId = 3;
		Enter(Scenes.player, area);
		Enter(Scenes.player, area);
		Assert.True(Restored(reveal));
	}

	[Fact]
	public void ATargetWithoutAnAnimationIsReportedAndNotPlayed()
	{
		cuts.targetsWithAnimations = new[] { new GameObject("Prop").transform };
		Scenes.Frames(1);
		// A target without an Animation is reported with this exact message, and it neither locks
		// input nor pauses the clock.
		Assert.Contains("Error: You were missing an animation on one of the cutscene items you put in there.", Host.log);
		Assert.False(PlayerController.i.inputLocked);
		Assert.False(GameManager.i.clockPaused);
	}

	[Fact]
	public void LookAtMeTurnsTheCameraAndHoldsTheClockForItsDuration()
	{
		LookAtMe sign = new GameObject("Sign", typeof(LookAtMe)).GetComponent<LookAtMe>();
		sign.lookDuration = 2;
		Scenes.switchArea.GetComponent<AreaEnterToggle>().toggleables = Ts(sign);
		Scenes.Frames(1);
		Enter(Scenes.player, Scenes.switchArea.GetComponent<Collider>());
		// Entering the area hands the sign to the camera as its look target and pauses the clock.
		Assert.Same(sign.transform, CameraController.i.lookAt);
		Assert.True(GameManager.i.clockPaused);
		// lookDuration is 2: the clock is still paused after 100 frames and free after two more.
		Scenes.Frames(100);
		Assert.True(GameManager.i.clockPaused);
		Scenes.Frames(2);
		Assert.False(GameManager.i.clockPaused);
	}
}
