/*
 * Checks AnimateDoor driven by a pad or by walking through it, and checks EnableForceField fading,
 * disappearing and flashing. Door progress is read from the normalized time of a 1 s "open" clip,
 * so values above 1 or below 0 mean the clip ran past an end.
 */
using UnityEngine;
using Xunit;
using static SetPiece;

public class DoorTests
{
	public DoorTests() { Host.Reset(); }

	AnimateDoor door;

	/// <summary>
	/// more runs inside the same Build, so the extra objects exist before the first frame starts
	/// the door.
	/// </summary>
	void BuildDoor(System.Action more)
	{
		Host.Build(() => {
			door = Make<AnimateDoor>("Door");
			door.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("open", 1f), "open");
			door.soundEffect = new AudioCrumb { clip = new AudioClip("creak", 3f) };
			more();
		});
		Host.Frame();
	}

	float Opened() { return door.animation["open"].normalizedTime; }

	[Fact]
	public void ADoorOpensWhileThePlayerIsOnItsPadAndClosesBackwardWhenHeLeaves()
	{
		GameObject player = null; AreaButton pad = null;
		BuildDoor(() => {
			player = Player();
			pad = Make<AreaButton>("Pad");
			pad.toggleables = Ts(door);
		});

		Enter(player, pad);
		Assert.True(Playing("creak"));
		Host.Seconds(1.5f);
		// Holding the pad for 1.5 s carries the clip past its end to 1.5.
		Assert.Equal(1.5f, Opened(), 3);

		Exit(player, pad);
		Host.Seconds(0.5f);
		// Leaving plays the clip backward from 1, not from 1.5: 0.5 s later it reads 0.5, and
		// another 1 s takes it to −0.5.
		Assert.Equal(0.5f, Opened(), 3);
		Host.Seconds(1f);
		Assert.Equal(-0.5f, Opened(), 3);

		Enter(player, pad);
		Host.Seconds(0.5f);
		// Re-entering restarts forward from 0, so 0.5 s gives 0.5 rather than 0.
		Assert.Equal(0.5f, Opened(), 3);
	}

	[Fact]
	public void ASupermarketDoorOpensForThePlayerWalkingThrough()
	{
		GameObject hero = null;
		BuildDoor(() => {
			hero = Hero();
			GameManager();
			door.supermarketMode = true;
		});
		// In supermarket mode the door itself is the trigger the hero enters and leaves.
		Enter(hero, door);
		Host.Seconds(0.5f);
		Assert.Equal(0.5f, Opened(), 3);
		Exit(hero, door);
		Host.Seconds(0.5f);
		Assert.Equal(0f, Opened(), 3);
	}

	[Fact]
	public void AForceFieldFadesOutWithItsHumThenGoesAndAHitFlashesIt()
	{
		EnableForceField field = null, silent = null; AudioSource hum = null;
		Host.Build(() => {
			hum = New<AudioSource>("Field");
			field = New<EnableForceField>("Shield", typeof(MeshRenderer), typeof(BoxCollider));
			field.transform.parent = hum.transform;
			field.renderer.material.color = Color.blue;
			silent = New<EnableForceField>("Quiet Shield", typeof(MeshRenderer));
			silent.transform.parent = new GameObject("Quiet Field").transform;
		});
		Host.Frame();

		On(field, silent);
		// The hum fades along with the alpha because its AudioSource is on the field's parent; the
		// field without one is still expected to fade.
		Host.Seconds(1f);
		Assert.Equal(0.5f, field.renderer.material.color.a, 2);
		Assert.Equal(0.5f, hum.volume, 2);
		Assert.Equal(0.5f, silent.renderer.material.color.a, 2);
		// Toggling off mid-fade brings the field back fully opaque in its original blue.
		Off(field);
		Host.Seconds(2f);
		Assert.True(Shown(field));
		Assert.Equal(Color.blue, field.renderer.material.color);

		On(field);
		Host.Seconds(2f);
		Assert.False(Shown(field));
		// Toggling off after the fade has finished restores the field within one frame and brings
		// the hum back to full volume.
		Off(field);
		Host.Frame();
		Assert.True(Shown(field));
		Assert.Equal(1f, hum.volume);

		Host.Collide("OnCollisionEnter", new GameObject("Ball", typeof(BoxCollider)).GetComponent<Collider>(), field.collider, Vector3.zero, Vector3.up);
		Host.Frame();
		// A hit flashes the colour toward red, and it returns to blue within 0.5 s.
		Assert.True(field.renderer.material.color.r > 0.9f);
		Host.Seconds(0.5f);
		Assert.Equal(Color.blue, field.renderer.material.color);
	}
}
