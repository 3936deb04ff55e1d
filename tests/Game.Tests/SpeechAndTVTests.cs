/*
 * Checks the speech queue and a TV cut-in in the Tutorial scene. The constructor loads the
 * tutorial with logging quieted, keeps its SpeechManager and runs one frame. The tests then play
 * clips through Play, PriorityPlay and PlayFor, advance frames and read what is being said.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class SpeechAndTVTests
{
	SpeechManager speech;

	public SpeechAndTVTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
		speech = Scenes.Find("SpeechManager").GetComponent<SpeechManager>();
		Scenes.Frames(1);
	}

	[Fact]
	public void AClipAskedForMidLineFollowsItPriorityCutsInAndPlayForStopsOnTime()
	{
		speech.Play(new AudioClip("warning", 2));
		speech.Play(new AudioClip("joke", 1));
		// A clip played while another is speaking is queued, not started.
		Assert.Contains("Queued clip: joke for playback later", Host.log);
		Scenes.Frames(150);
		// At 150 frames the warning has ended but the queued joke has not yet begun; by 210 frames
		// it has.
		Assert.Null(Saying());
		Scenes.Frames(60);
		Assert.Equal("joke", Saying());

		// PriorityPlay cuts in at once instead of queueing.
		speech.PriorityPlay(new AudioClip("alarm", 2));
		Assert.Equal("alarm", Saying());

		speech.PlayFor(new AudioClip("theme", 10), 3, false);
		// PlayFor's 3 s limit falls between the checks at 145 and 155 frames.
		Scenes.Frames(145);
		Assert.Equal("theme", Saying());
		Scenes.Frames(10);
		Assert.Null(Saying());
	}

	[Fact]
	public void ALineStartedAfterPlayForIsNotCutAtItsTime()
	{
		speech.PlayFor(new AudioClip("theme", 10), 3, false);
		Scenes.Frames(50);
		// The priority line replaces the theme, so the earlier PlayFor limit no longer stops what
		// is playing.
		speech.PriorityPlay(new AudioClip("speech", 5));
		Scenes.Frames(150);
		Assert.Equal("speech", Saying());
	}

	[Fact]
	public void ARandomLinePlaysEveryTwentySecondsButNotDuringAPowerUp()
	{
		speech.perryRandomTimedClips = new[] { new AudioClip("quip", 1) };
		// Just over twenty seconds of frames lets the random line fire once.
		Scenes.Frames(1010);
		Assert.Equal("quip", Saying());
		GameManager.i.invincTime = 30;
		// During the invincibility power-up, the power-up song holds the source instead of a
		// random line.
		GameManager.i.GetInvinc();
		Scenes.Frames(1000);
		Assert.Equal("invinciblePowerupSongPerry", speech.GetSource().clip.name);
	}

	[Fact]
	public void ATVPlaysItsMessageWithTheClockHeldThenSwitchesItsTargetsAndCanBeReplayed()
	{
		PlayTV tv = null;
		Material still = new Material(), picture = new Material();
		Host.Build(() => {
			tv = Make<PlayTV>("TV", new Vector3(0, 0, 5));
			tv.clip = new AudioClip("doofMessage", 3);
			tv.subtitles = "Curse you, Perry the Platypus!";
			tv.forceStopPlayer = true;
			tv.tvScreen = new GameObject("Screen", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			tv.staticMat = still;
			tv.screens = new[] { new PlayTV.MaterialChange { m = picture, duration = 1 } };
			tv.triggerAfterTV = Ts(Scenes.door.GetComponent<EnableGameObject>());
		});
		Scenes.Frames(1);
		Enter(Scenes.player, tv);
		Scenes.Frames(1);
		Assert.Equal("doofMessage", Saying());
		Assert.True(Host.Shows("Curse you, Perry the Platypus!"));
		Assert.True(GameManager.i.clockPaused);
		Assert.Same(tv.transform, CameraController.i.lookAt);
		Assert.Same(picture, tv.tvScreen.material);
		// After the one-second picture the screen goes back to the static material, and the door
		// is still active.
		Scenes.Frames(60);
		Assert.Same(still, tv.tvScreen.material);
		Assert.True(Scenes.door.active);

		// Once the three-second message is over, the door is switched, the clock runs again and
		// the subtitle gives way to a replay prompt.
		Scenes.Frames(100);
		Assert.False(Scenes.door.active);
		Assert.False(GameManager.i.clockPaused);
		Assert.False(Host.Shows("Curse you, Perry the Platypus!"));
		Assert.True(Host.Shows("Press return to hear the message again."));

		Enter(Scenes.player, tv);
		Scenes.Frames(1);
		// Entering again does not replay the message by itself; the return key does.
		Assert.Null(Saying());
		Host.PressKey("return");
		Scenes.Frames(1);
		Assert.Equal("doofMessage", Saying());

		Scenes.Frames(200);
		// Leaving the trigger hides the prompt, and after that the key no longer replays.
		Exit(Scenes.player, tv);
		Scenes.Frames(1);
		Assert.False(Host.Shows("Press return to hear the message again."));
		Host.PressKey("return");
		Scenes.Frames(1);
		Assert.Null(Saying());
	}
}
