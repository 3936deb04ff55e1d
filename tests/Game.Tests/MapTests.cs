/*
 * Checks the level map on the main menu. It covers the icon state for each level, the graph of
 * which beaten levels unlock which, the best-results panel shown on hover, and the page arrows
 * that slide between groups of levels. Progress is written through PersistantData before the map
 * is opened or recalculated, and each icon's state is read back as one letter.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class MapTests
{
	public MapTests()
	{
		Host.Reset();
		Host.quiet = true;
		Scenes.RegisterAll();
		Host.LoadFirstScene("Main Menu");
	}

	static void Beat(params int[] levels)
	{
		// Each level is saved as beaten with time 100 over both thresholds, 0 of 10 orbs and score
		// 0, so it is unlocked but earns no gold.
		foreach (int i in levels) PersistantData.SetForLevel(Scenes.levelNames[i], false, 100, 90, 60, 0, 10, 0);
	}

	static string States()
	{
		// Maps each icon's state value to the letter at that position in LUPS, giving one
		// character per icon in map order.
		return string.Concat(LevelIconFactory.i.icons.Select(icon => "LUPS"[(int)icon.state]));
	}

	static void Hover(int column)
	{
		// Converts a column on a 1500-wide layout to a 1024-wide screen. Column 1 gives (180 +
		// 190) / 1500 × 1024 ≈ 252.6, at a height of 384.
		Host.mousePosition = new Vector3((180 + column * 190) / 1500f * 1024, 384, 0);
		Host.Frame();
	}

	[Fact]
	public void IconsShowSavedProgressOnlyPlayableOnesLoadAndAPlayedOneShowsItsBest()
	{
		PersistantData.SetForLevel("Tutorial", true, 50, 90, 60, 10, 10, 900);
		PersistantData.SetForLevel("Ferb_W1_L1", false, 80.5f, 90, 60, 3, 10, 500);
		OpenMap();
		// Nineteen icons: the Tutorial (music, all orbs, 50 s under gold) is S, the played
		// Ferb_W1_L1 is P, the next two are unlocked but unplayed, and the remaining fifteen are
		// locked.
		Assert.Equal("SPUULLL" + new string('L', 12), States());
		Assert.Contains(Host.Controls, c => c.texture == "Tutorial" && c.style == "levelIconStarred");
		Assert.Contains(Host.Controls, c => c.texture == "Perry_W1_L2" && c.style == "levelIconLocked");
		Assert.True(Host.Shows("Select a Level"));

		Hover(1);
		foreach (string text in new[] { "Your Best:", "Gears Collected", "3/10", "01:20", "01:30:00", "01:00:00" })
			Assert.True(Host.Shows(text), text);
		foreach (string art in new[] { "grayTrophyGear", "grayTrophyMusic", "silverTrophyTime" })
			Assert.Contains(Host.Controls, c => c.texture == art);

		Hover(2);
		Assert.True(Host.Shows("Click to Play!"));
		Assert.True(Host.Shows("You have not yet completed this level."));

		Click("Perry_W1_L2");
		// Clicking a locked icon only plays the deny sound, and a frame later the menu is still
		// loaded.
		Assert.True(Playing("mapDenyClick"));
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Click("Perry_W1_L1");
		Assert.Equal("Perry_W1_L1", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("0", "0 1 2")]
	[InlineData("0 2 4", "0 1 2 4 6")]
	[InlineData("1 2 3 4 5 6", "0")]
	[InlineData("0 1 2 3 4 5 6", "0 1 2 3 4 5 6 7 8 13 14")]
	[InlineData("0 1 2 3 4 5 6 7 8 9 10", "0 1 2 3 4 5 6 7 8 9 10 11 12 13 14")]
	[InlineData("0 1 2 3 4 5 6 13 15 17", "0 1 2 3 4 5 6 7 8 13 14 15 17 18")]
	public void LevelsUnlockAlongTheGraph(string beaten, string open)
	{
		// A frame lets the map and its icon factory exist before the recalculation below.
		Host.Frame();
		Beat(beaten.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray());
		MapDelegate.calculateCompletedLevels(null);
		var icons = LevelIconFactory.i.icons;
		// Lists the indices of every icon that is not locked. For example, beating only 0 opens 0,
		// 1 and 2, while beating 1 to 6 without 0 leaves only 0 open.
		Assert.Equal(open, string.Join(" ", Enumerable.Range(0, icons.Length).Where(i => icons[i].state != LevelIcon.State.locked)));
	}

	[Fact]
	public void UnlockAllOpensEveryLevelAsUnplayed()
	{
		Scenes.menu.GetComponent<MapDelegate>().unlockAllLevels = true;
		Host.Frame();
		// The unlock-all flag opens all 19 levels without marking any as played.
		Assert.Equal(new string('U', 19), States());
	}

	[Fact]
	public void TheMapOpensOnTheNextLevelsPageAndIconsTakeNoClicksWhileItSlides()
	{
		Beat(0, 1, 2, 3, 4, 5, 6);
		OpenMap();
		// With 0 to 6 beaten, level 7 is next, so the map opens on a later page. There the left
		// arrow is a button and the right one is a disabled box.
		Assert.Contains("Level index of next level is: 7", Host.log);
		Assert.Contains(Host.Controls, c => c.kind == "Button" && c.style == "leftLevelSelect");
		Assert.Contains(Host.Controls, c => c.kind == "Box" && c.style == "rightLevelSelectDisabled");

		Click("leftLevelSelect");
		// Clicking an icon while the page is sliding does nothing, so the menu stays loaded.
		Host.Click("Tutorial");
		Host.Frames(2);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Host.Frames(100);
		// After the slide back to the first page, the arrows swap: a right button appears and the
		// left arrow is gone.
		Assert.Contains(Host.Controls, c => c.kind == "Button" && c.style == "rightLevelSelect");
		Assert.DoesNotContain(Host.Controls, c => c.style == "leftLevelSelect");

		Beat(7, 8, 9, 10, 11, 12);
		OpenMap();
		Assert.Contains("Level index of next level is: 13", Host.log);
		// Once level 13 is next, no right arrow is drawn in either form.
		Assert.DoesNotContain(Host.Controls, c => c.style != null && c.style.StartsWith("rightLevelSelect"));
		Click("Ferb_W3_L1");
		Assert.Equal("Ferb_W3_L1", Application.loadedLevelName);
	}
}
