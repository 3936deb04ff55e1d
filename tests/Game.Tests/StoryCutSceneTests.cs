/*
 * Drives the cut-scene frames and their scene changes, with every scene registered and the music
 * player in auto mode. Tests load a first scene and then send messages to the current frame or to
 * an animation-utility object, press keys or click. They check the drawn controls, the loaded
 * level and the music state.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class StoryCutSceneTests
{
	public StoryCutSceneTests()
	{
		Host.Reset();
		Host.quiet = true;
		Mp3PlayerDelegate.autoMode = true;
		Scenes.RegisterAll();
	}

	[Fact]
	public void ASubtitleEventIsDrawnAndAKeyReturnsToTheMapOnce()
	{
		Host.LoadFirstScene("Cut Scenes");
		Host.Frame();
		Scenes.frame.SendMessage("Subtitle", "Where's Perry?");
		Host.Frame();
		// Subtitle and LargeSubtitle draw boxes in different styles.
		Assert.Contains(Host.Controls, c => c.kind == "Box" && c.text == "Where's Perry?" && c.style == "subtitles");
		Scenes.frame.SendMessage("LargeSubtitle", "Meanwhile...");
		Host.Frame();
		Assert.Contains(Host.Controls, c => c.text == "Meanwhile..." && c.style == "subtitlesLarge");

		Host.PressKey("space");
		Host.Frames(2);
		// Leaving the cut scenes lands on the level chooser rather than the title; only
		// ProgressManager.i.ToMenu brings back the Play button.
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Host.Shows("Choose a Level..."));
		Assert.False(Host.Shows("Play"));

		ProgressManager.i.ToMenu();
		Host.Frames(2);
		Assert.True(Host.Shows("Play"));
	}

	[Fact]
	public void AnEventPausesTheMusicAndTheTitleEventResumesItAndPlaysTheMenuSongOnTheTitle()
	{
		Host.LoadFirstScene("Main Menu");
		Host.Frames(2);
		Host.Click("Play");
		Host.Frames(10);
		GameObject intro = new GameObject("Intro", typeof(AnimationUtils));
		// With click-to-skip off, the space key below does not leave the cut scenes, so the level
		// stays put while the music is paused.
		Scenes.frame.GetComponent<Franimation>().ClickToSkip = false;

		intro.SendMessage("PauseMusic", "");
		Host.PressKey("space");
		Host.Frames(10);
		Assert.True(MusicManager.i.musicPaused);
		Assert.Equal("Cut Scenes", Application.loadedLevelName);

		intro.SendMessage("ToTitleScreen", "");
		Assert.False(MusicManager.i.musicPaused);
		Host.Frames(2);
		Assert.True(Song("menuSong").isPlaying);
		Assert.True(Host.Shows("Play"));
	}

	[Fact]
	public void FramesChainAtTheFramePointAndTheLastDestroysOnlyItself()
	{
		Host.LoadFirstScene("Cut Scenes");
		Host.Frame();
		GameObject next = Host.Prefab("Frame2");
		next.AddComponent<Franimation>().ClickToSkip = false;
		next.transform.position = new Vector3(0, 5, 0);
		Franimation first = Scenes.frame.GetComponent<Franimation>();
		Scenes.frame.transform.position = new Vector3(-4, 0, 0);

		first.NextFrame(next);
		first.DestroyFrame(next);
		Host.Frame();
		GameObject copy = GameObject.Find("Frame2(Clone)");
		// The clone is expected at (15, 0, 0), not at the prefab's own (0, 5, 0) or the first
		// frame's (-4, 0, 0).
		Assert.Equal(new Vector3(15, 0, 0), copy.transform.position);
		Assert.False(Scenes.frame);
		// DestroyFrame removes the current frame but leaves the prefab it was given.
		Assert.True(next);
	}
}
