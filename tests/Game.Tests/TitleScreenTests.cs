using UnityEngine;
using Xunit;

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

		Host.Click("Play");
		Host.Frame();
		Assert.Equal("Cut Scenes", Application.loadedLevelName);
	}

	[Fact]
	public void TheCornerButtonsOpenTheirPopUpsOverTheTitleWhichThenTakesNoClicks()
	{
		Host.Frame();
		Host.Click("options");
		Host.Frame();
		Assert.True(Host.Shows("Options"));
		Assert.True(Host.Shows("Play"));
		Assert.Contains("Loading options screen", Host.log);

		Host.Click("Play");
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);

		Host.Click("music");
		Host.Frame();
		Assert.True(Host.Shows("Bonus Music Player"));
		Assert.False(Host.Shows("Options"));

		Host.Click("music");
		Host.Frame();
		Assert.False(Host.Shows("Bonus Music Player"));
		Assert.True(Host.Shows("Play"));
	}
}
