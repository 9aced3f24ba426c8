/*
 * Drives the horse scene (scene 4) with held keys, axis values, jump clicks and set velocities,
 * then reads the horse's animator Speed, rigidbody and colliders after fixed waits. Both shortcut
 * properties look the horse up again on every read, so they stay valid after each reload.
 */
using UnityEngine;
using Xunit;

public class HorseTests : Play {

	static float Speed => Get<Animator> ("Horse1").GetFloat ("Speed");
	static Rigidbody Body => Obj ("Horse1").rigidbody;

	[Fact]
	public void RunningRampsTheSpeedUpInASecondAndDownOnRelease ()
	{
		Assert.Contains ("horserun plays", Run ("load 4", "wait 0.02", "hold H", "wait 0.5"));
		// Speed climbs by 1 per second: 0.5 after half a second of holding H, then 1 after a full
		// second. On release it falls at the same rate, back to 0.5 after half a second.
		Assert.Equal (0.5f, Speed, 2);
		Run ("wait 0.5");
		Assert.Equal (1f, Speed, 3);
		Assert.True (Body.velocity.z > 0 && Obj ("Horse1").transform.position.z > 0);
		Run ("release H", "wait 0.5");
		Assert.Equal (0.5f, Speed, 2);
		Assert.False (Get<AudioSource> ("horserun").isPlaying);
		Run ("wait 0.5", "axis Vertical 1", "wait 0.1");
		Assert.True (Speed > 0);
	}

	[Fact]
	public void BackWalksAndTurnsNeedTheHorseMoving ()
	{
		Run ("load 4", "wait 0.02", "hold N", "axis Horizontal 1", "hold V", "wait 0.1");
		// While V is held, the horizontal axis does not turn the horse: its forward stays exactly
		// +z as it walks back into negative z.
		Assert.Equal (Vector3.forward, Obj ("Horse1").transform.forward);
		Assert.True (Obj ("Horse1").transform.position.z < 0);
		Assert.Equal (true, Get<Animator> ("Horse1").parameters ["WalkBack"]);
		Run ("release V", "hold H", "wait 0.2");
		Assert.True (Obj ("Horse1").transform.forward.x > 0);
		// The right-turn rate is kept so that holding B with a negative axis can be shown to lower
		// the angular velocity below it.
		float right = Body.angularVelocity.y;
		Run ("release N", "hold B", "axis Horizontal -1", "wait 0.1");
		Assert.True (Body.angularVelocity.y < right);
	}

	[Fact]
	public void SpeedPast9Point5IsSetBackTo9 ()
	{
		Run ("load 4", "wait 0.02");
		// A horizontal component larger than 9.5 in size becomes 9 with its sign kept, and y is
		// not touched. (10, 3, -12) becomes (9, 3, -9), and in (-9.6, 0, 9.4) only x changes.
		Body.velocity = new Vector3 (10f, 3f, -12f);
		Run ("wait 0.02");
		Assert.Equal (new Vector3 (9f, 3f, -9f), Body.velocity);
		Body.velocity = new Vector3 (-9.6f, 0f, 9.4f);
		Run ("wait 0.02");
		Assert.Equal (new Vector3 (-9f, 0f, 9.4f), Body.velocity);
	}

	[Fact]
	public void AJumpLiftsTheCollidersForASecondOnlyWhileMoving ()
	{
		Run ("load 4", "wait 0.02", "hold Space", "click HorseLevelManager JumpBtnPressed", "wait 0.02", "release Space");
		Assert.Equal (0f, Get<CapsuleCollider> ("Horse1").center.y);
		Run ("hold H", "wait 0.1", "hold Space", "wait 0.02", "release Space");
		Assert.Equal (1.5f, Get<CapsuleCollider> ("Horse1").center.y);
		Assert.Equal (1.5f, Get<BoxCollider> ("Horse1").center.y);
		Assert.False (Body.useGravity);
		Run ("wait 0.98");
		Assert.Equal (1.5f, Get<BoxCollider> ("Horse1").center.y);
		// The lift ends one second after the jump. A press at that moment leaves the colliders
		// down, but a press half a second later raises them again.
		Run ("wait 0.02", "click HorseLevelManager JumpBtnPressed", "wait 0.02");
		Assert.Equal (0f, Get<BoxCollider> ("Horse1").center.y);
		Assert.True (Body.useGravity);
		Run ("wait 0.5", "click HorseLevelManager JumpBtnPressed", "wait 0.02");
		Assert.Equal (1.5f, Get<BoxCollider> ("Horse1").center.y);
	}
}
