/*
 * Checks the options screen from the main menu and from inside a level. The sound toggle saves the
 * mute preference and silences the listener, and the screen toggle switches full screen. In a
 * level, options pause the clock and lock input until Done, and Menu leaves for the map. Reset All
 * Data asks for confirmation, and only Delete empties the saved prefs and rebuilds the menu.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class OptionsTests
{
	public OptionsTests()
	{
		Host.Reset();
		Host.quiet = true;
		Scenes.RegisterAll();
	}

	[Fact]
	public void TheSoundToggleSavesTheMuteAndSilencesTheListenerAndDoneCloses()
	{
		Host.LoadFirstScene("Main Menu");
		Host.Frame();
		Click("options");
		// The second toggle is sound. Muting saves PreferenceMute as 1 and both pauses and zeroes
		// the listener.
		Click("toggleButton#2");
		Assert.Equal(1, Host.Prefs()["PreferenceMute"]);
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);

		Click("toggleButton#1");
		Assert.True(Screen.fullScreen);
		Assert.Contains("Full screen changed to: True", Host.log);

		// The main menu's options have no Menu button, since that only appears inside a level.
		Assert.DoesNotContain(Host.Controls, c => c.text == "Menu");
		Click("Done");
		Assert.False(Host.Shows("Options"));
		Assert.True(Host.Shows("Play"));
	}

	[Fact]
	public void InALevelOptionsPauseTheGameDoneResumesAndMenuGoesToTheMap()
	{
		Host.LoadFirstScene("Tutorial");
		Scenes.Frames(3);
		Click("options");
		// Opening options in a level freezes the clock and locks player input together, and Done
		// releases both.
		Assert.True(GameManager.i.clockPaused);
		Assert.True(PlayerController.i.inputLocked);
		Click("Done");
		Assert.False(GameManager.i.clockPaused);
		Assert.False(PlayerController.i.inputLocked);

		Click("options");
		Click("Menu");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Host.Frame();
		Assert.True(Host.Shows("Choose a Level..."));
	}

	[Fact]
	public void ResetCancelKeepsTheSavedDataAndDeleteClearsItAndReloadsTheMenu()
	{
		PersistantData.SetForLevel("Tutorial", true, 50, 90, 60, 10, 10, 900);
		Host.LoadFirstScene("Main Menu");
		Host.Frame();
		int built = Scenes.built;
		Click("options");
		Click("Reset All Data");
		Assert.True(Host.Shows("ARE YOU SURE? THIS WILL DELETE ALL OF YOUR PROGRESS."));
		// The confirmation replaces the options window rather than stacking over it.
		Assert.False(Host.Shows("Options"));
		Click("Cancel");
		Assert.False(Host.Shows("Cancel"));
		// Cancel leaves the saved progress in place.
		Assert.Equal(1, Host.Prefs()["Tutorial_beaten"]);

		Click("options");
		Click("Reset All Data");
		Click("Delete");
		Assert.Empty(Host.Prefs());
		// Delete empties every pref and reloads the menu, which counts as one more scene build.
		Assert.Equal(built + 1, Scenes.built);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}
}
