/*
 * Runs conveyor, collapsing-block and ice-block components through simulated frames and checks
 * where they move, how they tint and which targets they flip. Each test builds its objects inside
 * Host.Build and spends one Host.Frame so they start. It then drives them with On/Off, trigger
 * entries or collisions and advances Host.Seconds before asserting.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

// Conveyors, collapsing blocks and ice blocks.
public class BlockTests
{
	/// <summary>
	/// xUnit creates a fresh instance for every Fact, so Host.Reset runs before each test and no
	/// objects or time carry over between tests.
	/// </summary>
	public BlockTests() { Host.Reset(); }

	[Fact]
	public void ABeltRunsAtItsTaggedSpeedWrapsBackAndStopsWhenOff()
	{
		// The test keeps its own reference to shared so it can later show that scrolling changes
		// the belt's own material and leaves this one at zero offset.
		ConveyorController belt = null; ConveyorChild piece = null; Material shared = new Material();
		Host.Build(() => {
			belt = New<ConveyorController>("Belt", typeof(MeshRenderer));
			belt.velocities = new float[] { 1, 4 };
			belt.distance = 2;
			belt.scrollMesh = belt.GetComponent<MeshRenderer>();
			belt.scrollMesh.material = shared;
			belt.enabled = false;
			piece = New<ConveyorChild>("Piece");
			piece.transform.rotation = Quaternion.Euler(0, 90, 0);
			piece.controller = belt;
		});
		// One frame lets the child copy the controller's velocities and take on its disabled
		// state.
		Host.Frame();
		Assert.False(piece.enabled);
		Assert.Equal(belt.velocities, piece.velocities);

		// Tag 1 selects velocities[1] = 4, so after 0.4 s the belt is expected at 4 × 0.4 = 1.6
		// along x, and the child, turned 90 degrees, at 1.6 along −z.
		On(1, belt, piece);
		Host.Seconds(0.4f);
		Assert.True(Near(new Vector3(1.6f, 0, 0), belt.transform.position));
		Assert.True(Near(new Vector3(0, 0, -1.6f), piece.transform.position));
		Assert.Equal(-Time.time * 4 * 0.296f, belt.scrollMesh.material.mainTextureOffset.y, 4);
		Assert.Equal(0f, shared.mainTextureOffset.y);
		// Another 0.2 s would carry them to 2.4, past distance 2, so both are expected to have
		// wrapped back into the first unit (2.4 − 2 = 0.4).
		Host.Seconds(0.2f);
		Assert.InRange(belt.transform.position.x, 0f, 1f);
		Assert.InRange(piece.transform.position.z, -1f, 0f);

		// Switching off is expected to freeze the belt where it stands and zero the child's body
		// velocity.
		Off(belt, piece);
		Vector3 at = belt.transform.position;
		Host.Seconds(0.2f);
		Assert.Equal(at, belt.transform.position);
		Assert.Equal(Vector3.zero, piece.rigidbody.velocity);
		Assert.False(belt.enabled || piece.enabled);
	}

	[Fact]
	public void AToggledBlockShakesFallsThenGlidesBackAndRests()
	{
		CollapsingBlock block = null; var home = new Vector3(0, 5, 0);
		Host.Build(() => {
			block = Make<CollapsingBlock>("Block", home);
			block.shakeTime = block.fallTime = block.recoverTime = 1;
			block.shakingSound = new AudioCrumb { clip = new AudioClip("rumble", 5f) };
			block.enabled = false;
		});
		Host.Frame();
		// The rumble has to start as soon as the block is toggled, before any time passes.
		On(block);
		Assert.True(Playing("rumble"));

		Host.Seconds(0.5f);
		Assert.Equal(home, block.transform.position);
		Assert.NotEqual(Quaternion.identity, block.transform.rotation);
		// Toggling off mid-shake does not cancel the sequence. With each phase lasting 1 s, the
		// checks at 2.0, 2.5 and 3.1 s fall at the end of the drop, midway through the glide back,
		// and after the block has come to rest.
		Off(block);
		Host.Seconds(1.5f);
		Assert.True(block.transform.position.y < 1f);
		Host.Seconds(0.5f);
		Assert.InRange(block.transform.position.y, 2f, 3.5f);
		Host.Seconds(0.6f);
		Assert.Equal(home, block.transform.position);
		Assert.Equal(Quaternion.identity, block.transform.rotation);
		Assert.False(block.enabled || block.rigidbody.useGravity);
	}

	[Fact]
	public void EachIceBlockEntryFlipsTheTargetsAndTintsTheBlock()
	{
		GameObject player = null; ToggleColorChange ice = null, lamp = null; EnableGameObject door = null; IceBlockAreaTrigger area = null;
		Host.Build(() => {
			player = Player();
			ice = Make<ToggleColorChange>("Ice");
			ice.gameObject.AddComponent<MeshRenderer>();
			ice.gameObject.AddComponent<IceBlock>();
			ice.gameObject.tag = "IceBlock";
			ice.c = Color.green;
			lamp = New<ToggleColorChange>("Lamp", typeof(MeshRenderer));
			lamp.c = Color.red;
			lamp.fadeDuration = 2;
			area = Make<IceBlockAreaTrigger>("Socket");
			area.toggleables = Ts(door = New<EnableGameObject>("Door"), lamp);
		});
		Host.Frame();

		// Only the object tagged IceBlock flips the targets; the player's entry leaves the door as
		// it was.
		Enter(player, area);
		Assert.True(Shown(door));
		Enter(ice.gameObject, area);
		Host.Seconds(1f);
		Assert.False(Shown(door));
		Assert.Equal(Color.green, ice.renderer.material.color);
		// The lamp's fadeDuration is 2, so 1 s in it is expected halfway between red and white,
		// while the block takes its own colour c.
		Assert.Equal(Color.Lerp(Color.red, Color.white, 0.5f), lamp.renderer.material.color);

		// A collision from the block counts as a new entry: it flips the door back and fades both
		// colours toward white.
		Host.Collide("OnCollisionEnter", ice.collider, area.collider, Vector3.zero, Vector3.up);
		Host.Frame();
		Assert.True(Shown(door));
		Assert.Equal(Color.white, lamp.renderer.material.color);
		Assert.True(ice.renderer.material.color.r > 0.95f);
	}
}
