/*
 * Checks the title screen in the Main Menu scene: the Play button, the two corner buttons, and how
 * the options and music pop-ups block clicks on the title.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class TitleScreenTests
{
	public TitleScreenTests()
	{
		Host.Reset();
		Host.quiet = true;
		Scenes.RegisterAll();
		Host.LoadFirstScene("Main Menu");
	}

	[Fact]
	public void PlayShowsOnTheFirstFrameAndLoadsTheCutScenes()
	{
		Host.Frame();
		Assert.True(Host.Shows("Play"));
		Assert.Contains(Host.Controls, c => c.kind == "Button" && c.style == "options");
		Assert.Contains(Host.Controls, c => c.kind == "Button" && c.style == "music");

		Click("Play");
		Assert.Equal("Cut Scenes", Application.loadedLevelName);
	}

	[Fact]
	public void TheCornerButtonsOpenTheirPopUpsOverTheTitleWhichThenTakesNoClicks()
	{
		Host.Frame();
		Click("options");
		Assert.True(Host.Shows("Options"));
		Assert.True(Host.Shows("Play"));
		Assert.Contains("Loading options screen", Host.log);

		Click("Play");
		// While the options pop-up is open, clicking Play does not leave the menu.
		Assert.Equal("Main Menu", Application.loadedLevelName);

		// Opening the music pop-up replaces the options pop-up.
		Click("music");
		Assert.True(Host.Shows("Bonus Music Player"));
		Assert.False(Host.Shows("Options"));

		// A second click on music closes its pop-up and hands clicks back to the title.
		Click("music");
		Assert.False(Host.Shows("Bonus Music Player"));
		Assert.True(Host.Shows("Play"));
	}
}
