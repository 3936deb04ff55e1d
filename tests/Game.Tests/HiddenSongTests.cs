/*
 * Loads Tutorial from the registered scenes and checks the hidden-song pickup. Only the player
 * collects it, the win is saved in PlayerPrefs, and pressing return within a window after the
 * message opens the Bonus Music Player. Tests wait 200 frames to stay inside that window and 230
 * to pass it.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class HiddenSongTests : System.IDisposable
{
	const string GotIt = "You got the song from this level! Press enter to open the Bonus Music Player!";

	public HiddenSongTests()
	{
		Host.Reset();
		Host.quiet = true;
		// autoMode is set here and again in Dispose, which xUnit calls after each test, so every
		// test starts with it true.
		Mp3PlayerDelegate.autoMode = true;
		Scenes.RegisterAll();
	}

	public void Dispose() { Mp3PlayerDelegate.autoMode = true; }

	[Fact]
	public void TheSongIsSavedOnPickupAndEnterWithinTheWindowPlaysItInTheMusicPlayer()
	{
		Host.LoadFirstScene("Tutorial");
		Scenes.Frames(2);
		Enter(Scenes.player, Scenes.song.GetComponent<Collider>());
		Scenes.Frames(1);
		Assert.False(Scenes.song);
		// The pickup is saved under the level name as soon as it is collected.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_gotMusic"));
		Assert.True(Host.Shows(GotIt));

		Scenes.Frames(200);
		Host.PressKey("return");
		Scenes.Frames(25);
		Assert.True(Song("file:///music/ferb00").isPlaying);
		Assert.True(Host.Shows("songFerb00"));
		Assert.True(Host.Shows("Bonus Music Player"));
		// The music player pauses the game clock while it is open.
		Assert.True(GameManager.i.clockPaused);
	}

	[Fact]
	public void OnlyThePlayerCollectsItAndEnterAfterTheWindowOpensNothing()
	{
		Host.LoadFirstScene("Tutorial");
		Scenes.Frames(2);
		GameObject crate = null;
		Host.Build(() => crate = new GameObject("Crate", typeof(BoxCollider)));
		Enter(crate, Scenes.song.GetComponent<Collider>());
		Scenes.Frames(1);
		Assert.True(Scenes.song);
		// A crate's entry neither collects the song nor writes the saved key.
		Assert.False(PlayerPrefs.HasKey("Tutorial_gotMusic"));

		Enter(Scenes.player, Scenes.song.GetComponent<Collider>());
		Scenes.Frames(230);
		Assert.False(Host.Shows(GotIt));
		Host.PressKey("return");
		Scenes.Frames(25);
		Assert.False(Playing("file:///music/ferb00"));
		Assert.False(Host.Shows("Bonus Music Player"));
	}

	[Fact]
	public void ASongAlreadyWonShowsAsAGhostAndSaysSo()
	{
		// Marking the level in saved data before loading makes the pickup show its ghost material
		// and a different message.
		PersistantData.SetForLevel("Tutorial", true, 80, 90, 60, 1, 1, 900);
		Host.LoadFirstScene("Tutorial");
		MajorCollectable song = Scenes.song.GetComponent<MajorCollectable>();
		Scenes.Frames(2);
		Assert.Same(song.ghostMat, song.partRenderer.sharedMaterial);
		Enter(Scenes.player, Scenes.song.GetComponent<Collider>());
		Scenes.Frames(1);
		Assert.True(Host.Shows("You already had this song, but press enter to open the Bonus Music Player!"));
	}
}
