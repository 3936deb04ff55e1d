/*
 * Exercises sound and visual effect components in a simulated scene: trigger and toggle sounds,
 * collision clanks, spinning clouds, UV tiling, particle bursts and rings, star materials and
 * light volumes. Each test builds its objects inside Host.Build and advances at least one frame so
 * their start-up code runs. It then drives them with trigger entries, toggles, collisions or
 * elapsed time and checks the sources, transforms, meshes and particles that result.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SetPiece;

public class SoundAndEffectTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this reset gives each test an empty host.
	/// </summary>
	public SoundAndEffectTests() { Host.Reset(); }

	[Fact]
	public void ATriggerSoundPlaysForThePlayerNotOverItselfAndOnceIfSet()
	{
		AudioSource again = null, once = null; GameObject player = null;
		Host.Build(() => {
			player = Hero();
			GameManager();
			again = New<PlaySoundInTrigger>("Again").audio;
			once = New<PlaySoundInTrigger>("Once").audio;
			once.GetComponent<PlaySoundInTrigger>().onlyOnce = true;
			again.clip = once.clip = new AudioClip("jingle", 1f);
		});
		Host.Frame();
		// A collider that is not the player entering the trigger must not start the sound.
		Enter(New<BoxCollider>("Crate").gameObject, again);
		Assert.False(again.isPlaying);
		Enter(player, again);
		Enter(player, once);
		Host.Seconds(0.5f);
		// Half-way through the one-second clip, a second entry must not restart it, so its time is
		// still 0.5 below.
		Enter(player, again);
		Assert.True(once.isPlaying);
		Assert.Equal(0.5f, again.time, 3);
		Host.Seconds(0.6f);
		// At 1.1 s both clips have ended; the repeating source plays again but the once-only
		// source stays silent.
		Enter(player, again);
		Enter(player, once);
		Assert.True(again.isPlaying);
		Assert.False(once.isPlaying);
	}

	[Fact]
	public void ToggledSoundsPlayOnOrBothWaysAndAStopperSilencesItsSource()
	{
		PlaySound once = null, both = null; StopAudioSource stopper = null;
		Host.Build(() => {
			once = New<PlaySound>("Once");
			once.sound = new AudioCrumb { clip = new AudioClip("ding", 1f) };
			both = New<PlaySound>("Both");
			both.sound = new AudioCrumb { clip = new AudioClip("dong", 1f) };
			both.alsoPlayWhenTurningOff = true;
			stopper = New<StopAudioSource>("Radio", typeof(AudioSource));
			stopper.audio.clip = new AudioClip("music", 60f);
		});
		Host.Frame();
		stopper.audio.Play();

		// Turning on plays both clips and stops the radio, which was playing before.
		On(once, both, stopper);
		Assert.True(Playing("ding") && Playing("dong"));
		Assert.False(stopper.audio.isPlaying);
		Host.Seconds(1.1f);
		// After 1.1 s the one-second clips are over, so only the clip set to also play when
		// turning off is heard again.
		Off(once, both, stopper);
		Assert.True(!Playing("ding") && Playing("dong"));
	}

	[Fact]
	public void AHardHitPlaysLouderThanASoftOneAtARandomPitch()
	{
		AudioSource clank = null; Rigidbody ball = null;
		Host.Build(() => {
			clank = Make<AudioSource>("Can");
			clank.gameObject.AddComponent<PlayOneShotOnCollision>();
			clank.clip = new AudioClip("clank", 1f);
			ball = Make<Rigidbody>("Ball");
			ball.isKinematic = true;
		});
		Host.Frame();
		ball.velocity = new Vector3(15, 0, 0);
		Host.Collide("OnCollisionEnter", ball.collider, clank.collider, Vector3.zero, Vector3.up);
		Assert.True(clank.isPlaying);
		// A speed of 15 is expected to give half volume, and the later speed of 45 full volume.
		Assert.Equal(0.5f, clank.volume, 4);
		Assert.InRange(clank.pitch, 0.5f, 1.5f);
		ball.velocity = new Vector3(0, -45, 0);
		Host.Collide("OnCollisionEnter", ball.collider, clank.collider, Vector3.zero, Vector3.up);
		Assert.Equal(1f, clank.volume);
	}

	[Fact]
	public void CloudsSpinAtTheirRateAndAResetChildKeepsItsWorldRotation()
	{
		AnimateClouds cloud = null; Transform flag = null;
		Host.Build(() => {
			cloud = New<AnimateClouds>("Cloud");
			cloud.transform.position = new Vector3(0, 20, 0);
			cloud.rotationRange = new Rangef(30, 30);
			flag = New<LateResetRotation>("Flag").transform;
			flag.parent = new GameObject("Pole").transform;
		});
		Host.Frame();
		// The cloud's starting height may move by up to about one unit away from 20.
		Assert.InRange(cloud.transform.position.y, 18.9f, 21.1f);
		Host.Seconds(1f);
		flag.parent.rotation = Quaternion.Euler(0, 90, 0);
		Host.Frame();
		// The expected angle counts 52 steps of 0.02 s at the fixed rate of 30 per second, which
		// is 31.2 degrees.
		Assert.Equal(52 * 0.02f * 30, cloud.transform.eulerAngles.z, 2);
		// Turning the parent must not turn the child, so its forward stays world forward.
		Assert.True(Near(Vector3.forward, flag.forward));
	}

	[Fact]
	public void AScaledMeshGetsItsUVsTiledOnceAndTheScalerRemovesItself()
	{
		MeshFilter wall = null;
		Host.Build(() => {
			wall = New<MeshFilter>("Wall");
			wall.transform.localScale = new Vector3(20, 5, 1);
			wall.mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
			wall.mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
			wall.mesh.triangles = new[] { 0, 1, 2 };
			wall.gameObject.AddComponent<MeshUVScaler>();
		});
		Host.Frame();
		// A scale of (20, 5) is expected to multiply the UVs by 2 and 0.5, so (1, 1) becomes (2,
		// 0.5), while the triangles are left as they were.
		Assert.Equal(new[] { 0f, 0f, 2f, 0f, 2f, 0.5f }, wall.mesh.uv.SelectMany(u => new[] { u.x, u.y }));
		Assert.Equal(new[] { 0, 1, 2 }, wall.mesh.triangles);
		Assert.Null(wall.GetComponent<MeshUVScaler>());
	}

	[Fact]
	public void ABurstTakesItsColoursInTurnAndARingEmitsOnceAfterItsDelay()
	{
		ParticleEmitter burst = null; EmitRingOfExpandingParticles ring = null, repeating = null;
		Host.Build(() => {
			burst = New<ParticleEmitter>("Burst");
			burst.Emit(2);
			burst.gameObject.AddComponent<ColorizeParticleBurst>().colors = new[] { Color.red, Color.blue };
			ring = New<EmitRingOfExpandingParticles>("Ring");
			ring.transform.position = Vector3.up;
			ring.initialDelay = 0.5f;
			ring.amount = new Rangef(12, 12);
			repeating = New<EmitRingOfExpandingParticles>("Repeating");
			repeating.oneShot = false;
		});
		Host.Frame();
		// Two colours over three particles means the third wraps back to the first colour.
		Assert.Equal(new[] { Color.red, Color.blue, Color.red }, burst.particles.Select(p => p.color));

		Host.Seconds(0.4f);
		// Before the 0.5 s delay has passed, the ring has no emitter yet.
		Assert.Null(ring.particleEmitter);
		Host.Seconds(0.1f);
		var made = ring.particleEmitter;
		// The ring emits its 12 particles in one go, leaves emission off, and starts them all
		// within 0.011 of its own position.
		Assert.Equal(12, made.particleCount);
		Assert.False(made.emit);
		Assert.All(made.particles, p => Assert.True(Near(Vector3.up, p.position, 0.011f)));
		Host.Frame();
		// A one-shot ring is gone a frame after emitting.
		Assert.False(ring);
		// A repeating ring bursts every 0.4 to 0.5 s, and each burst's emitter goes after 0.65 s.
		Host.Seconds(5);
		Assert.InRange(repeating.GetComponents<ParticleEmitter>().Length, 1, 2);
	}

	[Fact]
	public void AStarTakesThePlayersMaterialAndALightVolumeFadesNearTheCamera()
	{
		OrbManager orbs = null; ParticleRenderer star = null; AlignLightVolume volume = null;
		Host.Build(() => {
			Hero();
			GameManager();
			orbs = New<OrbManager>("OrbManager");
			orbs.perryStarMaterial = new Material();
			orbs.ferbStarMaterial = orbs.musicMaterial = new Material();
			star = New<ParticleRenderer>("Star");
			star.gameObject.AddComponent<ChangeStarByPlayer>();
			volume = New<AlignLightVolume>("Volume", typeof(MeshFilter), typeof(MeshRenderer));
			volume.renderer.material.SetColor("_TintColor", Color.white);
		});
		Host.Frames(3);
		// With the default player the star takes perryStarMaterial.
		Assert.Same(orbs.perryStarMaterial, star.material);
		// The volume's mesh is expected to span half a unit on each axis.
		Assert.Equal(Vector3.one / 2, volume.GetComponent<MeshFilter>().mesh.bounds.size);

		volume.transform.position = Scenes.mainCamera.transform.position + new Vector3(2.5f, -3, 0);
		volume.gameObject.SendMessage("OnWillRenderObject");
		// At an offset of (2.5, -3, 0) from the camera, the tint is expected to drop to a quarter
		// of white, and the rotation comes from the camera controller.
		Assert.Equal(Color.white * 0.25f, volume.renderer.material.GetColor("_TintColor"));
		Assert.Equal(CameraController.i.lightVolumeRotation, volume.transform.rotation);
	}
}
