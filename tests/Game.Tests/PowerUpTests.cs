/*
 * Loads the Tutorial level and sets the GameManager's power-up durations, magnet range and effect
 * prefabs. It then drops pickups beside the player and checks the flags, effects, messages, saved
 * prefs and songs they turn on, and when they turn off. Collect places a pickup 1 up and 2 ahead
 * of the player and runs frames until the pickup is gone. Sparks finds an effect's clone under the
 * player by name and reads its child emitter.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class PowerUpTests
{
	GameManager gm;

	public PowerUpTests()
	{
		Host.Reset();
		Host.quiet = true;
		Tutorial();
		gm = Scenes.gameManager.GetComponent<GameManager>();
		// Magnet lasts 2, time stop 3 and invincibility 4, and the frame counts in the tests are
		// chosen to fall on either side of these ends.
		gm.extraSuckTime = 2;
		gm.extraSuckDistance = 5;
		gm.stopTimeTime = 3;
		gm.invincTime = 4;
		gm.magnetPowerupEffect = Effect("Magnetism");
		gm.timeStopPowerupEffect = Effect("Frost");
		gm.invincPowerupEffect = Effect("Glow");
	}

	static GameObject Effect(string name)
	{
		GameObject fx = Host.Prefab(name);
		// Each effect prefab has a GenericEffectConcluder and a child Sparks emitter, which the
		// tests read to see whether the effect is still running.
		fx.AddComponent<GenericEffectConcluder>();
		new GameObject("Sparks", typeof(ParticleEmitter)).transform.parent = fx.transform;
		return fx;
	}

	static void Collect<T>() where T : OrbPickup
	{
		GameObject pickup = null;
		Host.Build(() => {
			pickup = new GameObject(typeof(T).Name, typeof(T));
			pickup.transform.position = Scenes.player.transform.position + new Vector3(0, 1, 2);
		});
		// Runs up to 200 frames and stops as soon as the pickup is destroyed. The assertion fails
		// if it never is.
		for (int i = 0; i < 200 && pickup; i++) Scenes.Frames(1);
		Assert.False(pickup);
	}

	static ParticleEmitter Sparks(string effect)
	{
		// The effect clone must be a direct child of the player, named after the prefab with
		// "(Clone)".
		return Scenes.player.transform.Find(effect + "(Clone)").Find("Sparks").GetComponent<ParticleEmitter>();
	}

	[Fact]
	public void EachPowerUpSwitchesItsFlagAndEffectOnForItsTimeWithItsMessageAndSong()
	{
		Collect<SuperOrbMagnetPickup>();
		Assert.True(gm.extraSuckingPower);
		Assert.True(Host.Shows(Localize.Get("MagnetPowerupText")));
		Assert.Equal(1, PlayerPrefs.GetInt("hasSeenMagnet"));
		Assert.Equal("magnetPowerupSong", Saying());
		// The magnet's sparks still emit at 95 frames, and by 105 frames the flag and sparks are
		// off, so the end lies between the two. Time stop is checked at 155 frames and
		// invincibility at 205.
		Scenes.Frames(95);
		Assert.True(Sparks("Magnetism").emit);
		Scenes.Frames(10);
		Assert.False(gm.extraSuckingPower);
		Assert.False(Sparks("Magnetism").emit);

		Collect<TimeStopPickup>();
		Assert.True(gm.timeStopped);
		Assert.True(Host.Shows(Localize.Get("TimeStopPowerupText")));
		Assert.Equal(1, PlayerPrefs.GetInt("hasSeenTimeStop"));
		Scenes.Frames(155);
		Assert.False(gm.timeStopped);
		Assert.False(Sparks("Frost").emit);

		Collect<InvincPickup>();
		Assert.True(gm.invincible);
		Assert.True(Host.Shows(Localize.Get("InvincPowerupText")));
		Assert.Equal(1, PlayerPrefs.GetInt("hasSeenInvinc"));
		Assert.Equal("invinciblePowerupSongPerry", Saying());
		Scenes.Frames(205);
		Assert.False(gm.invincible);
		Assert.False(Sparks("Glow").emit);
	}

	[Fact]
	public void AMessageSeenBeforeStaysHiddenAndAnotherPickupRestartsTheFullTime()
	{
		// The saved hasSeenMagnet keeps the message hidden. The second pickup comes right after
		// the first, with the magnet time set to 3. The flag is still on 145 frames after the
		// second pickup and off 10 frames later, so the timer restarts at its full length.
		PlayerPrefs.SetInt("hasSeenMagnet", 1);
		gm.extraSuckTime = 3;
		Collect<SuperOrbMagnetPickup>();
		Assert.False(Host.Shows(Localize.Get("MagnetPowerupText")));
		Collect<SuperOrbMagnetPickup>();
		Scenes.Frames(145);
		Assert.True(gm.extraSuckingPower);
		Scenes.Frames(10);
		Assert.False(gm.extraSuckingPower);
	}

	[Fact]
	public void TheMagnetDrawsInOrbsFromFartherAway()
	{
		// An orb 7 behind the player is not drawn in over 100 frames. After the magnet pickup it
		// disappears within 30 frames, and the counter text reads "1 / 2".
		GameObject far = null;
		Host.Build(() => {
			far = new GameObject("FarOrb", typeof(OrbPickup));
			far.transform.position = new Vector3(0, 1, -7);
		});
		Scenes.Frames(100);
		Assert.True(far);
		Collect<SuperOrbMagnetPickup>();
		Scenes.Frames(30);
		Assert.False(far);
		Assert.True(Host.Shows("1 / 2"));
	}

	[Fact]
	public void AHeldClockHoldsThePowerUpAndDeathEndsIt()
	{
		// With the clock paused, invincibility outlasts its time of 4 over 300 frames. Once the
		// clock runs again and the player enters the pit, invincibility ends on the next frame and
		// the Glow sparks stop.
		Collect<InvincPickup>();
		gm.clockPaused = true;
		Scenes.Frames(300);
		Assert.True(gm.invincible);
		gm.clockPaused = false;
		Enter(Scenes.player, Scenes.pit.GetComponent<Collider>());
		Assert.True(gm.invincible);
		Scenes.Frames(1);
		Assert.False(gm.invincible);
		Assert.False(Sparks("Glow").emit);
	}
}
