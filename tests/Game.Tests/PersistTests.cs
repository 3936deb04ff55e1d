/*
 * Checks the persistent managers and ProgressManager's level tracking. The manager object is
 * created once at the root as +Managers and survives scene loads. Started inside a level, it
 * identifies the level from the scene name, applies the saved mute and can replay the level. A
 * Level steps through its scene names with wraparound in both directions.
 */
using UnityEngine;
using Xunit;

public class PersistTests
{
	public PersistTests()
	{
		Host.Reset();
		Host.quiet = true;
		Scenes.RegisterAll();
	}

	[Fact]
	public void TheManagersAreMadeOnceAsPlusNameAndOutliveALoad()
	{
		Host.LoadFirstScene("Main Menu");
		Host.Frame();
		GameObject made = GameObject.Find("/+Managers");
		Assert.NotNull(made);

		LoadManager.i.Load("Tutorial");
		Host.Frames(2);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Same(made, GameObject.Find("/+Managers"));
		Assert.Single(Object.FindObjectsOfType(typeof(ProgressManager)));
		// Starting from the menu, no level is identified, and loading a level through the loader
		// adds no identification line.
		Assert.DoesNotContain(Host.log, line => line.StartsWith("Current level identified"));
	}

	[Fact]
	public void MadeInALevelTheyFindItFromTheSceneNameReplayItAndApplyTheSavedMute()
	{
		PlayerPrefs.SetInt("PreferenceMute", 1);
		Host.LoadFirstScene("Ferb_W1_L2");
		Host.Frame();
		Assert.Contains("Current level identified as Ferb_W1_L2 with puzzle scene: Ferb_W1_L2", Host.log);
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);

		int built = Scenes.built;
		ProgressManager.i.Replay();
		Host.Frame();
		Assert.Contains("replaying level: Ferb_W1_L2", Host.log);
		// Replay reloads the current scene, so the build count rises by one.
		Assert.Equal(built + 1, Scenes.built);
	}

	[Fact]
	public void ALevelsScenesWrapBothWaysFromTheOneItWasFoundIn()
	{
		var lab = new Level { name = "Lab", sceneNames = new[] { "Lab_A", "Lab_B", "Lab_C" } };
		// A scene named Lab_B builds its own ProgressManager holding only the Lab level, so
		// identification must find Lab_B inside it.
		Host.RegisterScene("Lab_B", () => new GameObject("Managers").AddComponent<ProgressManager>().levels = new[] { lab });
		Host.LoadFirstScene("Lab_B");
		Assert.Contains("Identified Lab_B as Lab_B inside level Lab", Host.log);
		Assert.Equal("Lab_B", lab.CurrentScene());
		Assert.Equal("Lab_C", lab.GetNextScene());
		// From Lab_C, the last scene, next wraps to Lab_A, and previous from Lab_A wraps to Lab_C.
		Assert.Equal("Lab_A", lab.GetNextScene());
		Assert.Equal("Lab_C", lab.GetPreviousScene());

		lab.setCurrent("Elsewhere");
		// A name not in the list leaves no valid current scene. Next then starts from Lab_A, and
		// asking for the current scene throws IndexOutOfRangeException.
		Assert.Equal("Lab_A", lab.GetNextScene());
		lab.setCurrent("Elsewhere");
		Assert.Throws<System.IndexOutOfRangeException>(() => lab.CurrentScene());
	}
}
