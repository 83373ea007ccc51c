/*
 * Checks four gameplay rules by loading a scene through World, stepping 60 fps frames with keys
 * held, and then reading component fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the gameplay rests on.
public class RuleTests
{
	[Fact]
	public void HittableCountsEachAttackIdOnceAndClearsIsHitAfterItsRecovery()
	{
		GameObject player = World.Load("Sandbox");
		Hittable hittable = player.GetComponent<Hittable>();
		hittable.Hit(7, GameObject.Find("Spawn0").transform);
		hittable.Hit(7, GameObject.Find("Spawn0").transform);
		// Health 2 after both calls shows that the repeated id 7 was counted once.
		Assert.Equal(2, player.GetComponent<Health>().health);
		World.Run(29);
		Assert.True(hittable.isHit);
		// isHit still holds after 29 frames (about 0.48 s) and is gone by frame 32 (about 0.53 s),
		// which brackets the recovery time.
		World.Run(3);
		Assert.False(hittable.isHit);
	}

	[Fact]
	public void HealthSetBeforeStartIsKeptAndTheSliderShowsItsFraction()
	{
		World.Load("Level2");
		Health health = new GameObject("Hero").AddComponent<Health>();
		health.maxHealth = 4;
		health.healthSlider = new GameObject("Bar").AddComponent<Slider>();
		health.health = 1;
		World.Run(1);
		Assert.Equal(1, health.health);
		// One point out of maxHealth 4 gives the 0.25 fraction.
		Assert.Equal(0.25f, health.healthSlider.value);
	}

	[Fact]
	public void DoubleJumpNeedsTheGrantAndWorksOncePerAirtime()
	{
		GameObject player = World.Load("Sandbox");
		CharacterController2D body = player.GetComponent<CharacterController2D>();
		World.Run(20, KeyCode.Space);
		float rising = body.velocity.y;
		// A frame without Space releases the key, so the next hold counts as a fresh press.
		World.Run(1);
		World.Run(1, KeyCode.Space);
		Assert.True(body.velocity.y < rising);

		player.GetComponent<Princess>().canDoubleJump = true;
		World.Run(1);
		World.Run(1, KeyCode.Space);
		float jumped = body.velocity.y;
		Assert.True(jumped > rising);
		World.Run(1);
		World.Run(1, KeyCode.Space);
		// Another press in the same airtime must not raise the speed again.
		Assert.True(body.velocity.y < jumped);
	}

	[Fact]
	public void SwordStrikesTheFirstOtherHittableOncePerAttackIdAndNeverItsOwner()
	{
		GameObject player = World.Load("Sandbox");
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(40, 32);
		target.AddComponent<BoxCollider2D>();
		List<string> hits = new List<string>();
		target.AddComponent<Hittable>().hit += (id, hitter, direction, tag) => hits.Add(id + " " + hitter.name + " " + tag);
		World.Run(10);
		World.Send("Sprite", "OnAttackAnimationStarted", 4);
		World.Run(10);
		Assert.Equal(new[] { "0 Sword ", "1 Sword vertical" }, hits);
		// The Player ends at health 3, so its own sword did not strike it.
		Assert.Equal(3, player.GetComponent<Health>().health);
	}
}
