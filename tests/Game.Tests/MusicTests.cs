/*
 * Checks the bonus music player and MusicManager. The player lists only songs from levels where
 * music was found and streams the chosen one from a file URL. Its playback modes are next,
 * previous, repeat and shuffle, and it can be turned off back to auto mode. The tests also cover
 * what plays when a level loads, the cross-fade between clips, ducking, and the preloaded
 * fallback. autoMode is a static that the constructor sets on, and choosing a song turns it off.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class MusicTests
{
	public MusicTests()
	{
		Host.Reset();
		Host.quiet = true;
		Mp3PlayerDelegate.autoMode = true;
		Scenes.RegisterAll();
	}

	static string Picked()
	{
		// Returns the latest logged song pick; tests check its last digit for the chosen index.
		return Host.log.Last(line => line.StartsWith("Selected song to start playing is index: "));
	}

	[Fact]
	public void ThePlayerListsSongsOfLevelsWhereTheyWereFoundAndStreamsTheChosenOne()
	{
		PersistantData.SetJustMusicForLevel("Tutorial", true);
		PersistantData.SetJustMusicForLevel("Ferb_W1_L2", true);
		Host.LoadFirstScene("Main Menu");
		Host.Frames(2);
		Click("music", 2);
		// Only the two levels flagged with music contribute songs, listed in level order.
		Assert.Equal(new[] { "songFerb00", "songFerb02" }, Host.Controls.Where(c => c.kind == "SelectionGrid").Select(c => c.text));

		Click("songFerb02", 2);
		// A chosen song shows a loading label until its stream arrives.
		Assert.True(Host.Shows("[LOADING]"));
		Host.Seconds(0.4f);
		AudioSource song = Song("file:///music/ferb02");
		Assert.True(song.isPlaying);
		Assert.Contains(Host.Controls, c => c.texture == "isPlaying");
		Assert.False(Mp3PlayerDelegate.autoMode);

		Click("play", 2);
		Assert.False(song.isPlaying);
		Click("play", 2);
		Assert.True(song.isPlaying);

		// A song whose download fails isn't left loading.
		Host.missingUrls.Add("file:///music/ferb00");
		Click("next", 2);
		Assert.EndsWith("0", Picked());
		Host.Seconds(1);
		Assert.False(MusicManager.Song.anySongIsLoading);
		Assert.DoesNotContain(Host.Controls, c => c.texture == "isLoading");
		Click("previous", 2);
		Assert.EndsWith("1", Picked());

		// Counts picks so far. With repeat on, next picks index 1 again, and with shuffle it picks
		// once more, so two picks are added.
		int picks = Host.log.Count(line => line.StartsWith("Selected song"));
		Click("repeat", 2);
		Click("next", 2);
		Assert.Contains("    doing a repeat one.", Host.log);
		Assert.EndsWith("1", Picked());
		Click("repeat", 2);
		Click("shuffle", 2);
		Click("next", 2);
		Assert.Contains("    doing a shuffle.", Host.log);
		Assert.Equal(picks + 2, Host.log.Count(line => line.StartsWith("Selected song")));

		// Turning the player off returns to auto mode and the menu song, and turning it on leaves
		// auto mode again.
		Click("OFF", 5);
		Assert.True(Mp3PlayerDelegate.autoMode);
		Assert.True(Song("menuSong").isPlaying);
		Click("ON", 5);
		Assert.False(Mp3PlayerDelegate.autoMode);
		Click("close", 2);
		Assert.False(Host.Shows("Bonus Music Player"));
	}

	[Fact]
	public void AChosenSongEndingPlaysTheNextOrOnRepeatItselfAndWithNoSongsNextReturnsToTheDefault()
	{
		PersistantData.SetJustMusicForLevel("Tutorial", true);
		PersistantData.SetJustMusicForLevel("Perry_W1_L1", true);
		Host.LoadFirstScene("Main Menu");
		Host.Frames(2);
		Click("music", 2);
		Click("songPerry01", 2);
		// After 120 s the chosen song has ended and the player has moved on to the other listed
		// song.
		Host.Seconds(120);
		Assert.True(Song("file:///music/ferb00").isPlaying);
		Click("repeat", 2);
		Host.Seconds(120);
		Assert.Contains("    doing a repeat one.", Host.log);
		// With repeat on, the same clip restarts when it ends, so its playback time is back under
		// 2 s.
		Assert.Contains(MusicManager.i.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "file:///music/ferb00" && a.time < 2);

		// With all saved data cleared, the refreshed listing has no songs, so next falls back to
		// the menu song.
		PlayerPrefs.DeleteAll();
		MusicManager.i.UpdateTrackListing();
		Click("next", 2);
		Assert.True(Song("menuSong").isPlaying);
	}

	[Fact]
	public void TheLevelSongPlaysOnArrivalFromTheMapAndANewSongCrossFadesAndDuckingLowersBoth()
	{
		Host.LoadFirstScene("Main Menu");
		Host.Frames(2);
		Assert.True(Song("menuSong").isPlaying);
		OpenMap();
		Click("Tutorial");
		Scenes.Frames(2);
		AudioSource level = Song("defaultSong");
		Assert.True(level.isPlaying);
		Assert.True(level.loop);
		Host.Seconds(2);
		// The level song loops and has reached its full volume of 0.5 two seconds after arrival.
		Assert.Equal(0.5f, level.volume, 3);

		MusicManager.i.Play(new AudioClip("boss", 60));
		AudioSource boss = Song("boss");
		Host.Seconds(0.75f);
		// Halfway through the 1.5 s cross-fade, the new clip and the old one are both at 0.25. At
		// the end they are at 0.5 and 0.
		Assert.Equal(0.25f, boss.volume, 2);
		Assert.Equal(0.25f, level.volume, 2);
		Host.Seconds(0.75f);
		Assert.Equal(0.5f, boss.volume, 3);
		Assert.Equal(0f, level.volume, 3);
		float at = boss.time;
		// Playing the clip that is already on does not restart it, so its time keeps growing.
		MusicManager.i.Play(boss.clip);
		Host.Frame();
		Assert.True(boss.time > at);

		MusicManager.i.DuckFor(2);
		Host.Seconds(0.2f);
		// Ducking drops the ceiling from 0.5 toward 0.025. At 0.2 s it is at 0.2625, the midpoint
		// of the two. By 1.2 s it is 0.025 for both sources, and by 2.2 s it is back at 0.5.
		Assert.Equal(0.2625f, boss.maxVolume, 2);
		Host.Seconds(1);
		Assert.Equal(0.025f, boss.maxVolume, 3);
		Assert.Equal(0.025f, level.maxVolume, 3);
		Host.Seconds(1);
		Assert.Equal(0.5f, boss.maxVolume, 3);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ALevelWithNoSongOfItsOwnPlaysThePreloadedMusicUnlessMutedInTheEditor(bool mutedEditor)
	{
		Host.isEditor = mutedEditor;
		Host.LoadFirstScene("Tutorial");
		Scenes.gameManager.GetComponent<GameManager>().defaultSong = null;
		MusicManager.i.muteInEditor = true;
		Scenes.Frames(2);
		// With no level song, the preloaded clip plays once without looping. The exception is the
		// editor with muteInEditor set, where nothing plays.
		Assert.Equal(!mutedEditor, MusicManager.i.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == "preLoadedMusic" && !a.loop));
	}
}
