/*
 * Checks how PersistantData merges repeated saves for a level. It keeps the best time, orbs and
 * score, takes the latest thresholds and orb total, and treats -1 as no time. The music flag can
 * only be raised. Trophies are derived from the saved time, orbs and music. Each test starts from
 * a reset host, so no earlier prefs affect the merges.
 */
using UnityEngine;
using Xunit;

public class PersistantDataTests
{
	public PersistantDataTests() { Host.Reset(); }

	[Fact]
	public void KeepsTheBestTimeOrbsAndScoreAndTheLatestThresholds()
	{
		PersistantData.SetForLevel("Tutorial", false, 80f, 90f, 60f, 3, 10, 500);
		PersistantData.SetForLevel("Tutorial", false, 95f, 100f, 70f, 2, 12, 400);

		var d = PersistantData.GetForLevel("Tutorial");
		// Of 80 and 95 s the lower time stays. Of 3 and 2 orbs, and of scores 500 and 400, the
		// higher stays. The thresholds 100 and 70 and the total of 12 come from the later call.
		Assert.Equal(80f, d.time);
		Assert.Equal(3, d.orbs);
		Assert.Equal(500, d.score);
		Assert.Equal(100f, d.silverTime);
		Assert.Equal(70f, d.goldTime);
		Assert.Equal(12, d.totalOrbs);
		// A level never saved gives null rather than an empty record.
		Assert.Null(PersistantData.GetForLevel("Ferb_W1_L1"));

		// -1 is a time not gotten: any real time replaces it, and it replaces none.
		PersistantData.SetForLevel("Perry_W1_L1", false, -1f, 90f, 60f, 0, 10, 0);
		PersistantData.SetForLevel("Perry_W1_L1", false, 70f, 90f, 60f, 0, 10, 0);
		PersistantData.SetForLevel("Perry_W1_L1", false, -1f, 90f, 60f, 0, 10, 0);
		Assert.Equal(70f, PersistantData.GetForLevel("Perry_W1_L1").time);
	}

	[Fact]
	public void TheMusicFlagOnlyRisesAndAloneDoesNotMarkTheLevelPlayed()
	{
		PersistantData.SetJustMusicForLevel("Tutorial", true);
		Assert.True(PersistantData.MusicForLevel("Tutorial"));
		// Setting only the music flag does not create a played-level record.
		Assert.Null(PersistantData.GetForLevel("Tutorial"));

		PersistantData.SetForLevel("Tutorial", false, 80f, 90f, 60f, 3, 10, 500);
		Assert.False(PersistantData.GetForLevel("Tutorial").gotMusic);
		PersistantData.SetForLevel("Tutorial", true, 80f, 90f, 60f, 3, 10, 500);
		PersistantData.SetForLevel("Tutorial", false, 80f, 90f, 60f, 3, 10, 500);
		PersistantData.SetJustMusicForLevel("Tutorial", false);
		// Once set, the flag survives both a later save with music false and a direct attempt to
		// clear it.
		Assert.True(PersistantData.GetForLevel("Tutorial").gotMusic);
	}

	[Theory]
	[InlineData(61f, 10, 10, true, "Gold", "Gold", true)]
	[InlineData(61.5f, 0, 0, true, "Silver", "Gold", false)]
	[InlineData(91f, 8, 10, true, "Silver", "Silver", false)]
	[InlineData(91.5f, 7, 10, true, "None", "None", false)]
	[InlineData(30f, 10, 10, false, "Gold", "Gold", false)]
	public void TrophiesFollowTheSavedTimeOrbsAndMusic(float time, int orbs, int total, bool music, string timeTrophy, string orbTrophy, bool all)
	{
		PersistantData.SetForLevel("Ferb_W1_L1", music, time, 90f, 60f, orbs, total, 0);
		var d = PersistantData.GetForLevel("Ferb_W1_L1");
		Assert.Equal(timeTrophy, d.timeTrophy.ToString());
		Assert.Equal(orbTrophy, d.orbTrophy.ToString());
		Assert.Equal(all, d.allTrophies);
	}
}
