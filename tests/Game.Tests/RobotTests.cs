using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class RobotTests
{
	public RobotTests() { Host.Reset(); }

	GameManager gm;
	GameObject player;

	// An area of 10 x 5 x 10 from the origin, its bot at `at` facing +z.
	T Area<T>(Vector3 at, System.Type script) where T : BotArea
	{
		var area = New<T>("Area", typeof(AudioSource));
		area.width = area.depth = 10;
		area.bot = new GameObject("Bot", typeof(Rigidbody), typeof(BoxCollider), script);
		area.bot.transform.position = at;
		area._speed = 5;
		area._turnSpeed = 500;
		return area;
	}

	void StopTime()
	{
		New<SpeechManager>("Speech", typeof(AudioSource));
		gm.stopTimeTime = 10;
		gm.GetTimeStop();
	}

	/// <summary>
	/// Flat removes height and normalizes, so direction checks ignore vertical motion.
	/// </summary>
	static Vector3 Flat(Vector3 v) { v.y = 0; return v.normalized; }

	[Fact]
	public void AWanderBotRoamsFacingItsWayAndHoldsStillWhileTimeIsStopped()
	{
		WanderBotArea area = null;
		Host.Build(() => {
			gm = GameManager();
			area = Area<WanderBotArea>(new Vector3(5, 0.5f, 5), typeof(BotScript));
			// With speed cut to 1, after 3 the bot must have moved, but by no more than 3.1. It
			// should keep height 0.5, move at speed 1, and face along its velocity to a dot of
			// 0.99.
			area._speed = 1;
		});
		Host.Seconds(3f);
		var bot = area.bot.rigidbody;
		Assert.InRange((bot.position - new Vector3(5, 0.5f, 5)).magnitude, 0.01f, 3.1f);
		Assert.Equal(0.5f, bot.position.y, 4);
		Assert.Equal(1f, bot.velocity.magnitude, 3);
		Assert.True(Vector3.Dot(bot.transform.forward, bot.velocity) > 0.99f);

		// After the time stop and one frame, half a second must leave the position unchanged and
		// both velocities at zero.
		StopTime();
		Host.Frame();
		Vector3 at = bot.position;
		Host.Seconds(0.5f);
		Assert.Equal(at, bot.position);
		Assert.Equal(Vector3.zero, bot.velocity);
		Assert.Equal(Vector3.zero, bot.angularVelocity);
	}

	[Fact]
	public void ASecurityBotPatrolsItsWaypointsAndChargesAPlayerInSight()
	{
		SecurityBotArea area = null; GameObject light = null;
		Host.Build(() => {
			gm = GameManager();
			player = Player(new Vector3(50, 0, 50));
			// The bot starts at (1, 1) on the ground plane and patrols to (8, 1), then (8, 8),
			// while the player waits far outside at (50, 50).
			area = Area<SecurityBotArea>(new Vector3(1, 0.5f, 1), typeof(BotScript));
			area.waypoints = new[] { new Vector3(8, 0.5f, 1), new Vector3(8, 0.5f, 8) }
				.Select(p => { var w = new GameObject("Waypoint").transform; w.position = p; return w; }).ToArray();
			light = area.lightSpinner = new GameObject("Light", typeof(MeshRenderer));
			area.lightAngryColor = Color.yellow;
		});
		// After 2.2, the bot should be at x 8 heading toward the second waypoint, with the light
		// off and the area's audio silent.
		Host.Seconds(2.2f);
		var bot = area.bot.transform;
		Assert.Equal(8f, bot.position.x, 0);
		Assert.InRange(bot.position.z, 2f, 7f);
		Assert.False(light.active);
		Assert.Equal(0f, area.audio.volume);

		// With the player 1.5 ahead of the bot, one frame should turn the light on, tint it
		// yellow, set the volume to 1, and push the bot at 10, twice its speed of 5, toward the
		// player within a dot of 0.9.
		player.transform.position = bot.position + bot.forward * 1.5f;
		Host.Frame();
		Assert.True(light.active);
		Assert.Equal(Color.yellow, light.renderer.material.GetColor("_TintColor"));
		Assert.Equal(1f, area.audio.volume);
		Assert.Equal(10f, bot.rigidbody.velocity.magnitude, 3);
		Assert.True(Vector3.Dot(Flat(player.transform.position - bot.position), Flat(bot.rigidbody.velocity)) > 0.9f);
	}

	[Fact]
	public void AFlyBotDivesAtAPlayerItSpotsThenFliesBlind()
	{
		FlyBotArea area = null;
		Host.Build(() => {
			gm = GameManager();
			player = Player(new Vector3(5, 3, 8));
			area = Area<FlyBotArea>(new Vector3(5, 3, 1), typeof(FlyBotScript));
		});
		Host.Frame();
		// With the player straight ahead on z, the first frame gives a dive velocity of 5 × 2 ×
		// 0.7 = 7 along z. After the player moves away, 1.3 later the last log line is "Dive done"
		// and the velocity is 5 × 0.7 = 3.5, within 0.1.
		Assert.True(Near(new Vector3(0, 0, 5 * 2 * 0.7f), area.bot.rigidbody.velocity));
		player.transform.position = new Vector3(1, 1, 1);
		Host.Seconds(1.3f);
		Assert.Equal("Dive done", Host.log.Last());
		Assert.True(Near(new Vector3(0, 0, 5 * 0.7f), area.bot.rigidbody.velocity, 0.1f));
	}

	[Fact]
	public void WheelsRollWithTheBodyAndTheBroomSwingsUntilTheBotIsDown()
	{
		var bots = new Rigidbody[2]; Transform broom = null;
		Host.Build(() => {
			gm = GameManager();
			var kinds = new[] { typeof(SweeperBotScript), typeof(BigSweeper) };
			for (int i = 0; i < 2; i++) {
				bots[i] = New<Rigidbody>("Bot");
				bots[i].useGravity = false;
				bots[i].velocity = Vector3.forward;
				// dynamic lets one loop set the same-named wheel fields on either script type.
				// Only the sweeper gets the broom.
				dynamic s = bots[i].gameObject.AddComponent(kinds[i]);
				s.wheel1 = new GameObject("Wheel").transform;
				s.wheel2 = new GameObject("Wheel2").transform;
				s.wheel1.parent = s.wheel2.parent = bots[i].transform;
				if (i == 0) broom = s.broom = new GameObject("Broom").transform;
			}
		});
		Host.Seconds(1f);
		// The sweeper's second wheel faces the other way, so it turns the other way.
		float roll = 50 * 0.04f * Mathf.Rad2Deg;
		foreach (var b in bots)
			foreach (Transform wheel in b.transform)
				Assert.Equal(b == bots[0] && wheel == b.transform.Find("Wheel2") ? 360 - roll : roll, wheel.localRotation.eulerAngles.z, 1);
		// The broom should swing 40·sin(20·Time.time) degrees about x, matched exactly against the
		// current time.
		Assert.Equal(Quaternion.AngleAxis(40 * Mathf.Sin(Time.time * 20), Vector3.right), broom.localRotation);

		// Under time stop, three frames must leave the broom's rotation unchanged.
		StopTime();
		Quaternion held = broom.localRotation;
		Host.Frames(3);
		Assert.Equal(held, broom.localRotation);
	}

	[Fact]
	public void AWhipStunsABotForAWhileAndTheLastHitBreaksItIntoOrbs()
	{
		WanderBotArea area = null; Collider tail = null; BotScript bot = null;
		Host.Build(() => {
			Hero();
			gm = GameManager();
			// The tail collider hangs under the example's player. The bot has 2 hp, stays down for
			// 1, and is knocked back 5 and up 2 per hit. It bursts into 3 Orb clones when
			// destroyed.
			tail = New<TailSwipe>("Tail", typeof(BoxCollider)).collider;
			tail.transform.parent = Scenes.player.transform;
			area = Area<WanderBotArea>(new Vector3(5, 0.5f, 5), typeof(BotScript));
			bot = area.bot.GetComponent<BotScript>();
			bot.hp = 2;
			bot.disableTime = 1;
			bot.knockBackAmount = 5;
			bot.knockUpAmount = 2;
			var boom = area.bot.AddComponent<OrbExplosion>();
			boom.goodiePrefab = Host.Prefab("Orb");
			boom.goodiePrefab.AddComponent<Rigidbody>();
			boom.count = 3;
			boom.sounds = new AudioCrumb[0];
		});
		Host.Seconds(1f);
		Assert.NotEqual(new Vector3(5, 0.5f, 5), bot.transform.position);
		// Pressing x and running one frame starts the attack before the tail's trigger contacts
		// are sent.
		Host.PressKey("x");
		Host.Frame();
		System.Action whip = () => Host.Trigger("OnTriggerStay", bot.collider, tail);

		// Two whips in a row cost only 1 hp: the first knocks the bot out, and the second lands
		// while it is down. Its velocity must be 5 horizontally away from the player plus 2 up.
		whip();
		whip();
		Assert.Equal(1, bot.hp);
		Assert.False(bot.alive);
		Vector3 away = Flat(bot.transform.position - Scenes.player.transform.position) * 5 + Vector3.up * 2;
		Assert.True(Near(away, bot.rigidbody.velocity));
		// After 1.1, the bot is up again and marked as damaged. One more attack and whip at 1 hp
		// destroys it into 3 orbs.
		Host.PressKey("x");
		Host.Seconds(1.1f);
		Assert.True(bot.alive && bot.hasBeenDamaged);
		whip();
		Host.Frame();
		Assert.False(bot);
		Assert.Equal(3, Count("Orb(Clone)"));
	}

	[Fact]
	public void RunningIntoABotKnocksThePlayerBackButAStompOrAPlayersPuckDownsIt()
	{
		var bots = new BotScript[3]; HockeyPuck puck = null;
		Host.Build(() => {
			Hero();
			gm = GameManager();
			for (int i = 0; i < 3; i++) {
				// The three bots stand at x 3, 6 and 9. Each has a bonk knock-back sound and an
				// OrbExplosion that makes no orbs.
				bots[i] = Make<BotScript>("Bot", new Vector3(3 * i + 3, 0, 0));
				bots[i].gameObject.AddComponent<Rigidbody>();
				bots[i].knockBackSound = new AudioCrumb { clip = new AudioClip("bonk", 1) };
				var boom = bots[i].gameObject.AddComponent<OrbExplosion>();
				boom.count = 0;
				boom.sounds = new AudioCrumb[0];
			}
			puck = Make<HockeyPuck>("Puck");
			puck.gameObject.AddComponent<Rigidbody>();
			puck.gameObject.tag = "HockeyPuck";
		});
		Host.Frame();
		var me = Scenes.player.GetComponent<Collider>();
		// Hitting bot 0 with a +x normal stuns the player, pushes it toward −x, and plays bonk.
		// Hitting bot 1 with a downward normal is a stomp and must destroy it by the next frame.
		Host.Collide("OnCollisionEnter", me, bots[0].collider, Vector3.zero, Vector3.right);
		Assert.Equal(PlayerController.FallingState.Stunned, PlayerController.i.fallingState);
		Assert.True(Scenes.player.rigidbody.velocity.x < 0);
		Assert.True(Playing("bonk"));
		Host.Collide("OnCollisionEnter", me, bots[1].collider, Vector3.zero, Vector3.down);

		// The player strikes the puck, which then hits bot 2 twice. Only one hp is lost, taking it
		// from 3 to 2. Afterwards the puck no longer counts as hit by the player and moves at −20
		// on x.
		Host.Collide("OnCollisionEnter", me, puck.collider, Vector3.zero, Vector3.right);
		Host.Collide("OnCollisionEnter", puck.collider, bots[2].collider, Vector3.zero, Vector3.right);
		Host.Collide("OnCollisionEnter", puck.collider, bots[2].collider, Vector3.zero, Vector3.right);
		Host.Frame();
		Assert.Equal(new[] { 3, 2 }, new[] { bots[0].hp, bots[2].hp });
		Assert.False(bots[1]);
		Assert.False(puck.hitByPlayer);
		Assert.Equal(-20f, puck.rigidbody.velocity.x);
	}

	[Fact]
	public void TheBossChasesThePlayerAnywhereIgnoresHitsAndStopsWhenDisabled()
	{
		BossBotArea boss = null; GameObject ice = null, light = null;
		Host.Build(() => {
			gm = GameManager();
			player = Player(new Vector3(18, 0.5f, 2));
			boss = Area<BossBotArea>(new Vector3(2, 0.5f, 2), typeof(BossBotScript));
			// The area is widened to 20 × 20 with the player 16 away on x. After 5 frames, the ice
			// cube is hidden, the light is active and red, the volume is 1, and the bot moves at
			// (10, 0, 0) toward the player.
			boss.width = boss.depth = 20;
			ice = boss.iceCube = new GameObject("IceCube");
			var wheels = boss.bot.GetComponent<BossBotScript>();
			wheels.wheel1 = wheels.wheel2 = new GameObject("Wheel").transform;
			light = boss.lightSpinner = new GameObject("Light", typeof(MeshRenderer));
			boss.lightReallyAngryColor = Color.red;
		});
		Host.Frames(5);
		var bot = boss.bot.rigidbody;
		Assert.False(ice.active);
		Assert.True(light.active);
		Assert.Equal(Color.red, light.renderer.material.GetColor("_TintColor"));
		Assert.Equal(1f, boss.audio.volume);
		Assert.True(Near(new Vector3(10, 0, 0), bot.velocity));

		// A tail sweep leaves the boss's hp at 3. Toggling the DisableBossRobot on logs its
		// message. With the player moved to the +z side, the bot keeps its (10, 0, 0) velocity
		// instead of turning, and its audio falls silent.
		bot.gameObject.SendMessage("TailSwept");
		var off = New<DisableBossRobot>("Off");
		off.boss = boss;
		On(off);
		Assert.Equal(3, bot.GetComponent<BotScript>().hp);
		Assert.Equal("Disabling boss robot", Host.log.Last());
		player.transform.position = new Vector3(2, 0.5f, 18);
		Host.Frames(5);
		Assert.True(Near(new Vector3(10, 0, 0), bot.velocity));
		Assert.Equal(0f, boss.audio.volume);
	}
}
