/*
 * Checks the Tutorial's HUD clock and its gold and silver thresholds. The clock freezes while
 * paused or while clockPaused is set, shows minutes past 59 without rolling into hours, and ticks
 * an audio warning in the seconds before gold. Tests either run real frames or write
 * elapsedGameTime directly and render one frame.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class LevelTimerTests
{
	public LevelTimerTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
	}

	[Fact]
	public void TheClockRunsStopsWhilePausedAndTheHudTurnsFromGoldToSilver()
	{
		TextMesh counter = null;
		// The Clock object is built inside the level so its TextMesh can be read alongside the GUI
		// text.
		Host.Build(() => counter = new GameObject("Clock", typeof(TimeCounter)).GetComponent<TextMesh>());
		Scenes.Frames(51);
		Assert.True(Host.Shows("00:01"));
		Assert.Equal("00:01", counter.text);
		Assert.True(Host.Shows("gold 01:00"));

		GameManager.i.TogglePause();
		Assert.Equal(0f, Time.timeScale);
		// 250 paused frames leave the clock at 00:01, since the timescale is 0.
		Scenes.Frames(250);
		Assert.True(Host.Shows("00:01"));

		GameManager.i.TogglePause();
		// 3000 frames move the clock by one minute, from 00:01 to 01:01. That passes the 60 s gold
		// time, so the HUD switches to the silver threshold.
		Scenes.Frames(3000);
		Assert.True(Host.Shows("01:01"));
		Assert.True(Host.Shows("silver 01:30"));
		Assert.False(Host.Shows("gold 01:00"));
	}

	[Fact]
	public void TheHudShowsWholeMinutesAndSecondsWithoutWrappingIntoHours()
	{
		Scenes.Frames(2);
		// Stops the clock from advancing so the written times are shown exactly.
		GameManager.i.clockPaused = true;
		// 615.7 s floors to 10:15. 3700 s is 61 minutes 40 seconds, shown as 61:40 rather than
		// with an hour field.
		foreach (var (elapsed, shown) in new[] { (615.7f, "10:15"), (3700f, "61:40") }) {
			GameManager.i.elapsedGameTime = elapsed;
			Scenes.Frames(1);
			Assert.True(Host.Shows(shown), shown);
		}
	}

	[Fact]
	public void TheClockTicksInTheLastSecondsBeforeGoldAndStopsOnceGoldIsMissed()
	{
		Scenes.Frames(1);
		AudioSource ticking = Scenes.gameManager.GetComponent<AudioSource>();
		// At 54 s, six seconds before gold, there is no ticking yet. At 55.5 s it ticks, and at
		// 60.5 s gold is missed and the ticking stops.
		GameManager.i.elapsedGameTime = 54f;
		Scenes.Frames(1);
		Assert.False(ticking.isPlaying);
		GameManager.i.elapsedGameTime = 55.5f;
		Scenes.Frames(1);
		Assert.True(ticking.isPlaying);
		GameManager.i.elapsedGameTime = 60.5f;
		Scenes.Frames(1);
		Assert.False(ticking.isPlaying);
	}
}
