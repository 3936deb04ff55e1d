/*
 * Drives the Tutorial level to its goal and checks what finishing does. The game pauses and the
 * results panel shows the time, orbs and thresholds. The results and score are saved to
 * PlayerPrefs under Tutorial_ keys, and the Done and Retry buttons lead on from there. The
 * constructor resets the host and loads the Tutorial. Started must run again after every reload
 * because the scene, and with it the GameManager, is rebuilt. Finish sets the elapsed time just
 * before the player enters the goal collider, so the saved time and the trophies follow that value
 * rather than the frames actually run.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class LevelCompleteTests
{
	/// <summary>
	/// Refreshed by Started after each load, so a reload without Started would leave tests writing
	/// to the previous level's manager.
	/// </summary>
	GameManager gm;

	public LevelCompleteTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
		Started();
	}

	void Started()
	{
		gm = Scenes.gameManager.GetComponent<GameManager>();
		Scenes.Frames(2);
	}

	void Retry()
	{
		Click("Retry");
		Started();
	}

	void Finish(float elapsed)
	{
		// Overwriting the clock right before touching the goal is what lets each test pick the
		// exact finishing time the results are judged on.
		gm.elapsedGameTime = elapsed;
		Enter(Scenes.player, Scenes.goal.GetComponent<Collider>());
		Scenes.Frames(1);
	}

	void CollectOrbAndSong()
	{
		Scenes.Frames(50);
		// The orb is picked up by moving the player onto it and letting two frames pass. The song
		// has no such proximity pickup here, so its collider entry is raised directly.
		Scenes.player.transform.position = Scenes.orb.transform.position;
		Scenes.Frames(2);
		Enter(Scenes.player, Scenes.song.GetComponent<Collider>());
	}

	static bool Drawn(string texture)
	{
		// Checks the drawn GUI controls for a texture by name, which is how the trophy colours are
		// observed.
		return Host.Controls.Exists(c => c.kind == "Texture" && c.texture == texture);
	}

	[Fact]
	public void TheGoalPausesTheGameShowsTheResultsSavesThemAndDoneGoesToTheMapUnpaused()
	{
		gm.bonusTime = 40.1f;
		Scenes.Frames(73);
		Enter(Scenes.player, Scenes.goal.GetComponent<Collider>());
		Scenes.Frames(1);
		// The goal's effect starts the crumb sound at once, while the pause and panel only appear
		// after further frames.
		Assert.True(GameObject.Find("AudioCrumb").GetComponent<AudioSource>().isPlaying);
		Scenes.Frames(100);
		// Done must later put the timescale back to 1, which the end of this test checks.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Shows("Good Work Agent P!"));
		Assert.True(Host.Controls.Exists(c => c.style == "stat" && c.text == "00:01"));
		Assert.True(Host.Controls.Exists(c => c.style == "stat" && c.text == "0 / 1"));
		Assert.True(Host.Shows("00:40:10") && Host.Shows("01:30:00"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_beaten"));
		// The saved time comes from the frames actually run, about 1.5 s, since this test does not
		// go through Finish; the 3-decimal tolerance absorbs frame rounding.
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("Tutorial_time"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial_orbs"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_totalOrbs"));

		Host.Click("Done");
		Scenes.Frames(2);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Host.Shows("Choose a Level..."));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RetryReloadsTheLevelWithTheClockRunningFromZero()
	{
		Scenes.Frames(100);
		Finish(gm.elapsedGameTime);
		int built = Scenes.built;
		Retry();
		// Retry loads the scene again rather than resetting it in place, so the build count rises
		// by exactly one.
		Assert.Equal(built + 1, Scenes.built);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Host.Shows("00:00"));
		Assert.False(Host.Shows("Good Work Agent P!"));

		// With the loading window up (the editor's debug load), the paused level still goes.
		Host.isEditor = true;
		// In debug mode the loader fakes a loading window for about three seconds.
		// Host.Seconds(3.1f) must still complete it even though the finished level holds the
		// timescale at 0.
		LoadManager.i.debug = true;
		Finish(gm.elapsedGameTime);
		Click("Retry");
		Host.Seconds(3.1f);
		Assert.Equal(built + 2, Scenes.built);
	}

	[Fact]
	public void TheScoreIs200And300ForTheSongAnd100AnOrbAndAWholeSecondUnderTheGoldTime()
	{
		CollectOrbAndSong();
		Finish(42.7f);
		// With a 60 s gold time (the HUD's gold 01:00), 42.7 s is 17 whole seconds under. That
		// gives 200 + 300 for the song + 100 for the orb + 17 × 100 = 2300.
		Assert.Equal(2300, PlayerPrefs.GetInt("Tutorial_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_gotMusic"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_orbs"));
	}

	[Fact]
	public void TrophiesGoGoldSilverOrGrayWithASecondOfSlackOnTheTime()
	{
		CollectOrbAndSong();
		// 61 s is one second over the 60 s gold time and still earns gold, which is the slack.
		Finish(61f);
		Assert.True(Drawn("goldTrophyBadge") && Drawn("goldTrophyMusic") && Drawn("goldTrophyTime"));

		Retry();
		// After Retry the orb and song are not collected, so those trophies go gray. 91 s is one
		// second over the 90 s silver threshold and still silver.
		Finish(91f);
		Assert.True(Drawn("grayTrophyBadge") && Drawn("grayTrophyMusic") && Drawn("silverTrophyTime"));

		Retry();
		// A tenth of a second past the slack, 91.1 s earns no time trophy.
		Finish(91.1f);
		Assert.True(Drawn("grayTrophyTime"));
	}

	[Fact]
	public void OnlyThePlayerFinishesAndOnlyOnce()
	{
		GameObject crate = null;
		Host.Build(() => crate = new GameObject("Crate", typeof(BoxCollider)));
		Enter(crate, Scenes.goal.GetComponent<Collider>());
		Scenes.Frames(1);
		// A non-player object entering the goal must not save anything, so no beaten key exists
		// yet.
		Assert.False(PlayerPrefs.HasKey("Tutorial_beaten"));

		Finish(10f);
		Finish(5f);
		Assert.Equal(0f, Time.timeScale);
		// The second Finish after pausing is ignored, so the first time of 10 s stays saved.
		Assert.Equal(10f, PlayerPrefs.GetFloat("Tutorial_time"));
	}

	string DoneWithSpecialLevel(bool endsWave1)
	{
		// Runs one finish-and-Done with the special last level set, then reloads the Tutorial so
		// the next call starts from a fresh level. Returns the scene that Done led to.
		gm.specialLastLevel = "Ferb_EndLevel";
		gm.specialLastLevelOfWave1 = endsWave1;
		Finish(10f);
		Host.Click("Done");
		Scenes.Frames(2);
		string loaded = Application.loadedLevelName;
		Application.LoadLevel("Tutorial");
		Host.Frame();
		Started();
		return loaded;
	}

	[Fact]
	public void DoneGoesOnToTheSpecialLevelUnlessItEndsAWaveNotYetFinished()
	{
		Assert.Equal("Ferb_EndLevel", DoneWithSpecialLevel(false));
		Assert.Equal("Main Menu", DoneWithSpecialLevel(true));
		// Saves levels 1 to 6 as beaten, with time 50 under gold, so that wave 1 counts as
		// finished and Done goes on to the special level.
		for (int i = 1; i < 7; i++) PersistantData.SetForLevel(Scenes.levelNames[i], false, 50, 90, 60, 0, 1, 200);
		Assert.Equal("Ferb_EndLevel", DoneWithSpecialLevel(true));
	}
}
