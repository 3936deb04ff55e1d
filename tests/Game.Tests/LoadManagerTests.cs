/*
 * Checks how LoadManager switches scenes. A fully streamed level loads within one frame and shows
 * no window. A level still streaming shows a [LOADING] window with its percentage until it is in.
 * In the editor's debug mode, a loading window fakes a three-second load. Each test registers a
 * Start scene that creates the loader and a bare Tutorial scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadManagerTests
{
	LoadManager loader;

	public LoadManagerTests()
	{
		Host.Reset();
		Host.RegisterScene("Start", () => loader = new GameObject("Managers").AddComponent<LoadManager>());
		Host.RegisterScene("Tutorial", () => new GameObject("Level"));
	}

	string LoadingText()
	{
		// Returns the text of the first Label starting with [LOADING], or null when no loading
		// window is drawn.
		var window = Host.Controls.FirstOrDefault(c => c.kind == "Label" && c.text.StartsWith("[LOADING]"));
		return window == null ? null : window.text;
	}

	[Fact]
	public void AStreamedLevelLoadsAtOnceWithNoWindow()
	{
		Host.LoadFirstScene("Start");
		Host.Frame();
		loader.Load("Tutorial");
		Host.Frame();
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Null(LoadingText());
	}

	[Fact]
	public void InTheEditorsDebugModeTheWindowFakesAThreeSecondLoad()
	{
		Host.isEditor = true;
		Host.LoadFirstScene("Start");
		loader.debug = true;
		Host.Frame();
		Assert.Null(LoadingText());

		loader.Load("Tutorial");
		Host.Seconds(1.5f);
		// Spaces are stripped because only the percentage matters. Halfway through the three
		// seconds the window reads 50%, and the old scene is still loaded.
		Assert.Equal("[LOADING]\n50%", LoadingText().Replace(" ", ""));
		Assert.Equal("Start", Application.loadedLevelName);
		// 1.5 + 1.6 = 3.1 s passes the three-second fake load, so the level has switched and the
		// window is gone.
		Host.Seconds(1.6f);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Null(LoadingText());
	}

	[Fact]
	public void ALevelStillStreamingShowsTheWindowUntilItIsIn()
	{
		Host.SetStreamProgress("Tutorial", 0.25f);
		Host.LoadFirstScene("Start");
		Host.Frame();
		loader.Load("Tutorial");
		Host.Frames(10);
		// A stream progress of 0.25 is shown as 25%, and ten frames do not finish the load while
		// streaming is incomplete.
		Assert.Equal("[LOADING]\n25%", LoadingText().Replace(" ", ""));
		Host.SetStreamProgress("Tutorial", 1f);
		Host.Frames(2);
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}
}
