/*
 * Runs a hockey arena with a hero, a puck and a net whose targets include a door. Checks which net
 * exits count as goals and that a puck leaving the arena is reset.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class HockeyTests
{
	public HockeyTests() { Host.Reset(); }

	[Fact]
	public void APuckThePlayerWhipsIntoTheNetScoresOnceAndAStrayPuckComesBack()
	{
		GameObject player = null; EnableGameObject door = null; HockeyPuck puck = null; HockeyNet net = null; HockeyArena arena = null;
		Host.Build(() => {
			player = Hero();
			GameManager();
			puck = Make<HockeyPuck>("Puck", Vector3.up);
			puck.gameObject.AddComponent<Rigidbody>().useGravity = false;
			net = Make<HockeyNet>("Net", new Vector3(10, 1, 0));
			net.toggleables = Ts(door = New<EnableGameObject>("Door"));
			arena = Make<HockeyArena>("Arena");
			arena.puck = puck.gameObject;
		});
		Host.Frame();
		Vector3 v = puck.rigidbody.velocity;
		// The arena is expected to launch the puck flat, at a speed above 0 and no more than 20.
		Assert.True(v.z == 0 && v.magnitude > 0 && v.magnitude <= 20);

		Host.Trigger("OnTriggerStay", puck.collider, net.collider);
		Assert.Equal(new Vector3(20, 0, 0), puck.rigidbody.velocity);
		Host.Trigger("OnTriggerExit", puck.collider, net.collider);
		// An unswept puck leaving the net leaves the door as it was, so no goal is scored.
		Assert.True(Shown(door));

		puck.gameObject.SendMessage("TailSwept");
		Host.Trigger("OnTriggerStay", puck.collider, net.collider);
		// After TailSwept, the puck takes the hero's forward direction at speed 10.
		Assert.Equal(player.transform.forward * 10, puck.rigidbody.velocity);
		Host.Trigger("OnTriggerExit", puck.collider, net.collider);
		Host.Trigger("OnTriggerExit", puck.collider, net.collider);
		Assert.False(Shown(door));
		// Two exits after one sweep score a single goal, flipping the door once.
		Assert.Single(Host.log, "Goal");

		Host.Frames(10);
		Host.Trigger("OnTriggerExit", puck.collider, arena.collider);
		// A puck leaving the arena returns to its start with no z speed.
		Assert.Equal(Vector3.up, puck.transform.position);
		Assert.Equal(0f, puck.rigidbody.velocity.z);
	}
}
