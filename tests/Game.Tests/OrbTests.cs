/*
 * Checks orb collection in the Tutorial. An orb near the player is seized and flies to him, and it
 * counts once even when several physics steps run in one frame. The total includes orbs that
 * crates will throw, weighted by orbValue. The HUD counter fades while orbs are missing and stays
 * up once all are found, and a SuckUpable is drawn in after a delay.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class OrbTests
{
	public OrbTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
	}

	[Fact]
	public void AnOrbNearThePlayerFliesToHimAndTheCounterStaysUpOnceAllAreFound()
	{
		Scenes.Frames(1);
		Assert.True(Host.Shows("0 / 1"));
		Assert.True(Host.Shows("badges collected"));
		Scenes.Frames(60);
		// z = 14.5 puts the player close enough for the orb to be seized, and two frames later it
		// has moved toward him, so its z has dropped.
		Scenes.player.transform.position = new Vector3(0, 0, 14.5f);
		Scenes.Frames(1);
		Vector3 seized = Scenes.orb.transform.position;
		Scenes.Frames(2);
		Assert.True(Scenes.orb.transform.position.z < seized.z);
		Scenes.player.transform.position = new Vector3(0, 0, 2);
		// At a low frame rate several physics steps run in a frame; the orb still counts once.
		Host.step = 0.1f;
		Scenes.Frames(8);
		Assert.False(Scenes.orb);
		Assert.True(Host.Shows("1 / 1"));
		// Once all orbs are found the counter does not fade: it still shows after 400 frames.
		Scenes.Frames(400);
		Assert.True(Host.Shows("1 / 1"));
	}

	[Fact]
	public void TheTotalCountsTheOrbsExplosionsWillThrowAndTheCounterFadesWhileSomeAreMissing()
	{
		Host.Build(() => {
			GameObject gear = Host.Prefab("Gear");
			gear.AddComponent<Rigidbody>();
			gear.AddComponent<OrbPickup>().orbValue = 2;
			OrbExplosion crate = new GameObject("Crate", typeof(OrbExplosion)).GetComponent<OrbExplosion>();
			crate.goodiePrefab = gear;
			crate.count = 3;
		});
		Scenes.Frames(1);
		// The crate will throw 3 gears worth 2 each, so the total counts 6 plus the level's single
		// orb, giving 7.
		Assert.True(Host.Shows("0 / 7"));
		Scenes.Frames(150);
		// While orbs are missing the counter fades within 150 frames, and it fades again after the
		// next pickup.
		Assert.False(Host.Shows("0 / 7"));

		Scenes.player.transform.position = new Vector3(0, 0, 17);
		Scenes.Frames(20);
		Assert.True(Host.Shows("1 / 7"));
		Scenes.Frames(150);
		Assert.False(Host.Shows("1 / 7"));
	}

	[Fact]
	public void ASuckUpableIsLeftAloneForASecondThenDrawnInAndCounted()
	{
		GameObject bolt = null;
		Host.Build(() => {
			bolt = new GameObject("Bolt", typeof(SuckUpable));
			bolt.transform.position = new Vector3(0, 0, 3);
		});
		Scenes.Frames(45);
		// For the first 45 frames the bolt is untouched at z = 3. Ten frames later it has started
		// moving in.
		Assert.Equal(3f, bolt.transform.position.z);
		Scenes.Frames(10);
		Assert.True(bolt.transform.position.z < 3f);
		Scenes.Frames(200);
		// After being drawn in, the bolt is destroyed and counted on the HUD.
		Assert.False(bolt);
		Assert.True(Host.Shows("1 / 1"));
	}
}
