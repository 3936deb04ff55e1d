using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PersistantDataTests
{
	public PersistantDataTests() { Host.Reset(); }

	[Fact]
	public void KeepsTheBestTimeOrbsAndScoreAndTheLatestThresholds()
	{
		PersistantData.SetForLevel("Tutorial", false, 80f, 90f, 60f, 3, 10, 500);
		PersistantData.SetForLevel("Tutorial", false, 95f, 100f, 70f, 2, 12, 400);

		var d = PersistantData.GetForLevel("Tutorial");
		Assert.Equal(80f, d.time);
		Assert.Equal(3, d.orbs);
		Assert.Equal(500, d.score);
		Assert.Equal(100f, d.silverTime);
		Assert.Equal(70f, d.goldTime);
		Assert.Equal(12, d.totalOrbs);
		Assert.Null(PersistantData.GetForLevel("Ferb_W1_L1"));
	}
}
