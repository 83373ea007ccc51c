using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, in the scenes as the example builds them.
public class GameplayTests
{
	/// <summary>
	/// Space leaves selectedDevice null, while the pad's Command stores World.pad itself, which
	/// Assert.Same checks by reference.
	/// </summary>
	[Fact]
	public void TitlePicksKeyboardOrPadAndLoadsIntro()
	{
		World.Load("Title");
		Assert.True(World.Sound("music_00titlecard").isPlaying);
		World.Run(1, KeyCode.Space);
		Assert.Equal("IntroSequence", World.scene);
		Assert.Null(TitleScreen.selectedDevice);

		World.Load("Title");
		World.Run(1, InputControlType.Command);
		Assert.Equal("IntroSequence", World.scene);
		Assert.Same(World.pad, TitleScreen.selectedDevice);
	}

	/// <summary>
	/// Each sprite change is recorded with Time.time, plus one entry on the frame the scene
	/// changes. The Image is destroyed by then, but its last sprite is still read, so the names end
	/// 0, 1, 2, 3, 3. The first gap is one half-second slide. The last gap runs from the final
	/// slide to the load (2 s for the intro, 5 s for the credits), with room for one frame.
	/// </summary>
	[Theory]
	[InlineData("IntroSequence", "music_01intro", "intro", 2f)]
	[InlineData("OutroSequence", "music_07credits", "credits", 5f)]
	public void SlideshowChangesEveryHalfSecondHoldsTheLastThenLoadsSandbox(string scene, string music, string images, float lastHold)
	{
		World.Load(scene);
		Assert.True(World.Sound(music).isPlaying);
		Image slide = GameObject.Find("Slide").GetComponent<Image>();
		List<string> shown = new List<string> { slide.sprite.name };
		List<float> changes = new List<float>();
		for(int frame = 0; frame < 1000 && World.scene == scene; frame++)
		{
			World.Run(1);
			if(World.scene != scene || slide.sprite.name != shown.Last())
			{
				shown.Add(slide.sprite.name);
				changes.Add(Time.time);
			}
		}
		Assert.Equal("Sandbox", World.scene);
		Assert.Equal(new[] { 0, 1, 2, 3, 3 }.Select(i => images + i), shown);
		Assert.InRange(changes[1] - changes[0], 0.49f, 0.52f);
		Assert.InRange(changes[3] - changes[2], lastHold - 0.01f, lastHold + 0.02f);
	}

	/// <summary>
	/// A second track must stop the first, and PlaySFX must play the source's own clip as a
	/// one-shot. After a load, the same SoundManager is expected to play the title track, and any
	/// unknown name throws.
	/// </summary>
	[Fact]
	public void OneTrackAtATimeOneShotsSurviveLoadsAndUnknownNamesThrow()
	{
		World.Load("Level2");
		SoundManager sound = SoundManager.instance;
		sound.PlayMusic("music_01intro");
		sound.PlayMusic("music_07credits");
		Assert.False(World.Sound("music_01intro").isPlaying);
		Assert.True(World.Sound("music_07credits").isPlaying);
		sound.PlaySFX("player_walk");
		Assert.Same(World.Sound("player_walk").clip, World.Sound("player_walk").lastOneShot);

		World.Load("Title");
		Assert.Same(sound, SoundManager.instance);
		Assert.True(World.Sound("music_00titlecard").isPlaying);
		Assert.False(World.Sound("music_07credits").isPlaying);
		Assert.Throws<KeyNotFoundException>(() => sound.PlayMusic("music_99"));
		Assert.Throws<KeyNotFoundException>(() => sound.PlaySFX("music_99"));
	}

	/// <summary>
	/// Thirty frames right must end between x 45 and 51, grounded at y 32. One frame of LeftArrow
	/// then flips localScale.x to -1.
	/// </summary>
	[Fact]
	public void PrincessRunsFacesStandsJumpsAndSlidesDownAWall()
	{
		GameObject player = World.Load("Sandbox");
		CharacterController2D body = player.GetComponent<CharacterController2D>();
		World.Run(30, KeyCode.RightArrow);
		Assert.InRange(player.transform.position.x, 45f, 51f);
		Assert.Equal(32f, player.transform.position.y, 2);
		Assert.True(body.isGrounded);
		Assert.Equal("Run", World.State(player));
		World.Run(1, KeyCode.LeftArrow);
		Assert.Equal(-1f, player.transform.localScale.x);

		// Against the wall at x -109, holding left starts a wall slide. She then sinks between 0.1
		// and 5 units in 30 frames and faces away with scale 1.
		player.transform.position = new Vector3(-109, 200);
		World.Run(5, KeyCode.LeftArrow);
		Assert.Equal("WallSlideBegin", World.State(player));
		World.Run(30, KeyCode.LeftArrow);
		Assert.InRange(player.transform.position.y, 195f, 199.9f);
		Assert.Equal(1f, player.transform.localScale.x);

		player = World.Load("Sandbox");
		World.Run(10, KeyCode.Space);
		Assert.Equal("Jump", World.State(player));
		Assert.True(player.transform.position.y > 80f);
	}

	/// <summary>
	/// A ground dash sets vx to 175, and OnDashFinished is sent by hand.
	/// </summary>
	[Fact]
	public void DashIsFasterLevelAndOncePerAirtime()
	{
		GameObject player = World.Load("Sandbox");
		CharacterController2D body = player.GetComponent<CharacterController2D>();
		World.Run(1, KeyCode.LeftShift);
		Assert.Equal("Dash", World.State(player));
		Assert.Equal(175f, body.velocity.x, 1);
		World.Send("Sprite", "OnDashFinished");

		// An air dash keeps vy at 0. A second press in the same airtime must do nothing, leaving
		// vx 0 and vy falling.
		World.Run(10, KeyCode.Space);
		World.Run(5, KeyCode.LeftShift);
		Assert.Equal(175f, body.velocity.x, 1);
		Assert.Equal(0f, body.velocity.y, 3);
		World.Send("Sprite", "OnDashFinished");
		World.Run(1);
		World.Run(1, KeyCode.LeftShift);
		Assert.Equal(0f, body.velocity.x, 1);
		Assert.True(body.velocity.y < 0f);
	}

	/// <summary>
	/// A second Action3 after a release frame sets AttackContinued instead of playing a new state.
	/// </summary>
	[Fact]
	public void CombosReachTheAnimatorStrikesLaunchAndALandingDownstrikeQuakes()
	{
		GameObject player = World.Load("Sandbox");
		World.Run(1, KeyCode.A);
		Assert.Equal("AttackCombo1", World.State(player));

		player = World.Load("Sandbox", World.pad);
		Animator animator = player.GetComponentInChildren<Animator>();
		CharacterController2D body = player.GetComponent<CharacterController2D>();
		World.Run(1, InputControlType.Action3);
		Assert.Equal("AttackCombo1", animator.currentState);
		World.Run(1);
		World.Run(1, InputControlType.Action3);
		Assert.True(animator.GetBool("AttackContinued"));
		World.Send("Sprite", "OnAttackFinished", 1);

		// Up with attack plays AttackCombo4, and its start event launches her above 300 upward.
		// After a finish event, she can launch again in the air.
		World.Run(1);
		World.Run(1, InputControlType.LeftStickUp, InputControlType.Action3);
		Assert.Equal("AttackCombo4", animator.currentState);
		World.Send("Sprite", "OnAttackAnimationStarted", 4);
		World.Run(1);
		Assert.True(body.velocity.y > 300f);

		World.Run(30);
		World.Send("Sprite", "OnAttackFinished", 1);
		World.Run(1, InputControlType.LeftStickUp, InputControlType.Action3);
		Assert.True(body.velocity.y > 300f);

		// Down with attack plays AttackCombo5, and Quake(Clone) must appear only once she lands.
		World.Send("Sprite", "OnAttackFinished", 1);
		World.Run(1);
		World.Run(1, InputControlType.LeftStickDown, InputControlType.Action3);
		Assert.Equal("AttackCombo5", animator.currentState);
		Assert.Null(GameObject.Find("Quake(Clone)"));
		World.Run(300, InputControlType.LeftStickDown);
		Assert.True(body.isGrounded);
		Assert.NotNull(GameObject.Find("Quake(Clone)"));
	}

	/// <summary>
	/// While blocking, a hit of 99 leaves health at 3. After 40 frames held, right rolls at vx 100
	/// and left at -100, while she keeps facing right.
	/// </summary>
	[Fact]
	public void BlockStopsDamageAndTheStickRollsForwardOrBackward()
	{
		GameObject player = World.Load("Sandbox");
		CharacterController2D body = player.GetComponent<CharacterController2D>();
		World.Run(1, KeyCode.RightShift);
		Assert.Equal("Block", World.State(player));
		player.GetComponent<Hittable>().Hit(99, GameObject.Find("Spawn0").transform);
		Assert.Equal(3, player.GetComponent<Health>().health);

		World.Run(40, KeyCode.RightShift);
		World.Run(1, KeyCode.RightShift, KeyCode.RightArrow);
		Assert.Equal("RollForward", World.State(player));
		Assert.Equal(100f, body.velocity.x, 1);
		World.Send("Sprite", "OnRollFinished");
		World.Run(1, KeyCode.RightShift);
		World.Run(1, KeyCode.RightShift, KeyCode.LeftArrow);
		Assert.Equal("RollBackward", World.State(player));
		Assert.Equal(-100f, body.velocity.x, 1);
		Assert.Equal(1f, player.transform.localScale.x);
	}

	/// <summary>
	/// She faces left first, so the fireball starts at her position plus (-40, 32), with the x
	/// offset mirrored. It then travels over 60 units left in 10 frames with scale -1.
	/// </summary>
	[Fact]
	public void ShieldPunchSendsAFireballFromHerFrontTheWaySheFaces()
	{
		GameObject player = World.Load("Sandbox");
		player.GetComponent<Princess>().canShootFire = true;
		World.Run(1, KeyCode.LeftArrow);
		World.Run(1, KeyCode.F);
		Assert.Equal("ShieldPunch", World.State(player));
		World.Send("Sprite", "OnShieldPunchExtended");
		GameObject fireball = GameObject.Find("Fireball(Clone)");
		Assert.Equal(player.transform.position + new Vector3(-40, 32), fireball.transform.position);
		World.Run(10);
		Assert.True(fireball.transform.position.x < player.transform.position.x - 60f);
		Assert.Equal(-1f, fireball.transform.localScale.x);
	}

	[Theory]
	[InlineData(KeyCode.E, "Energize", "OnEnergizeBegin", "OnEnergizeEnd")]
	[InlineData(KeyCode.R, "SwordRaise", "OnSwordRaised", "OnSwordRaiseFinished")]
	public void TheEnergizeEffectRisesAThousandAndIsDestroyed(KeyCode key, string state, string begin, string end)
	{
		GameObject player = World.Load("Sandbox");
		World.Run(1, key);
		Assert.Equal(state, World.State(player));
		World.Send("Sprite", begin);
		GameObject effect = GameObject.Find("Princess1Energize");
		float start = effect.transform.position.y;
		World.Send("Sprite", end);
		World.Run(30);
		Assert.InRange(effect.transform.position.y - start, 480f, 520f);
		World.Run(31);
		Assert.True(effect == null);
	}

	/// <summary>
	/// A hit of 1 leaves 2 of 3 health, shown as 2/3 on the slider, and pushes her at vx -0.75 the
	/// next frame. Two more hits kill her, and one frame later Sandbox has reloaded with a fresh
	/// Player at 3 health.
	/// </summary>
	[Fact]
	public void HitsCostHealthShowOnTheSliderKnockBackAndDeathReloads()
	{
		World.Load("Sandbox");
		World.Run(1, KeyCode.P);
		World.Run(2);
		GameObject joined = GameObject.Find("Princess(Clone)");
		Health health = joined.GetComponent<Health>();
		Hittable hittable = joined.GetComponent<Hittable>();
		hittable.Hit(1, GameObject.Find("Spawn1").transform);
		Assert.Equal(2, health.health);
		Assert.Equal(2f / 3f, health.healthSlider.value, 3);
		World.Run(1);
		Assert.Equal(-0.75f, joined.GetComponent<CharacterController2D>().velocity.x, 2);

		hittable.Hit(2, GameObject.Find("Spawn1").transform);
		hittable.Hit(3, GameObject.Find("Spawn1").transform);
		World.Run(1);
		Assert.Equal("Sandbox", World.scene);
		Assert.True(joined == null);
		Assert.Equal(3, GameObject.Find("Player").GetComponent<Health>().health);
	}

	/// <summary>
	/// At x 355 the gun is collected and removed. The power pickup is out of reach at 455 and
	/// collected at 465.
	/// </summary>
	[Fact]
	public void PickupsGrantWithinTheirRangeAndVanish()
	{
		GameObject player = World.Load("Sandbox");
		Princess princess = player.GetComponent<Princess>();
		player.transform.position = new Vector3(355, 32);
		World.Run(1);
		Assert.True(princess.canShootFire);
		Assert.Null(GameObject.Find("GunPickup"));
		player.transform.position = new Vector3(455, 32);
		World.Run(1);
		Assert.False(princess.canDoubleJump);
		player.transform.position = new Vector3(465, 32);
		World.Run(1);
		Assert.True(princess.canDoubleJump);
		Assert.Null(GameObject.Find("PowerPickup"));
	}

	/// <summary>
	/// From (800, 80) the spider costs her one health in one frame. low and high start at 100, so
	/// only travel beyond it counts: over 600 frames the spider must reach exactly 0 and 200, and
	/// only Idle and Walk are seen.
	/// </summary>
	[Fact]
	public void SpiderIdlesPatrolsAHundredEachWayAndHitsANearPlayer()
	{
		GameObject player = World.Load("Sandbox");
		GameObject spider = GameObject.Find("Spider");
		Assert.Equal("Idle", World.State(spider));
		player.transform.position = new Vector3(800, 80);
		World.Run(1);
		Assert.Equal(2, player.GetComponent<Health>().health);

		player.transform.position = new Vector3(0, 32);
		float low = 100f, high = 100f;
		HashSet<string> states = new HashSet<string>();
		for(int i = 0; i < 600; i++)
		{
			World.Run(1);
			low = System.Math.Min(low, spider.transform.position.y);
			high = System.Math.Max(high, spider.transform.position.y);
			states.Add(World.State(spider));
		}
		Assert.Equal(0f, low, 3);
		Assert.Equal(200f, high, 3);
		Assert.Equal(new[] { "Idle", "Walk" }, states.OrderBy(s => s));
	}

	/// <summary>
	/// Kill scales the inner model to between 48 and 51.26 after 6 frames, then to between 1 and 40
	/// after 3 more. The enemy is destroyed 6 frames later.
	/// </summary>
	[Theory]
	[InlineData("Spider")]
	[InlineData("Wiggler")]
	public void KillGrowsThenShrinksAndDestroys(string name)
	{
		World.Load("Sandbox");
		GameObject enemy = GameObject.Find(name);
		Transform model = enemy.transform.FindChild(name);
		World.Send(name, "Kill");
		World.Run(6);
		Assert.InRange(model.localScale.x, 48f, 51.26f);
		World.Run(3);
		Assert.InRange(model.localScale.x, 1f, 40f);
		World.Run(6);
		Assert.True(enemy == null);
	}

	/// <summary>
	/// With its scale flipped to -1, OnAttackReady sent to the inner Wiggler must place Shot(Clone)
	/// at the head, aimed left and up.
	/// </summary>
	[Fact]
	public void WigglerAttacksAtRandomAndShootsFromItsHeadToItsSideAndUp()
	{
		World.Load("Sandbox");
		GameObject wiggler = GameObject.Find("Wiggler");
		World.Run(120);
		Assert.Equal("Attack", World.State(wiggler));
		wiggler.transform.localScale = new Vector3(-1, 1, 1);
		World.Send("Wiggler/Wiggler", "OnAttackReady");
		GameObject shot = GameObject.Find("Shot(Clone)");
		Assert.Equal(GameObject.Find("Wiggler/Wiggler/Head").transform.position, shot.transform.position);
		Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
		Assert.True(velocity.x < 0f && velocity.y > 0f);
	}

	/// <summary>
	/// Space, a new active device's Command and three presses of P are more presses than the four
	/// spawn points. FindGameObjectsWithTag keeps creation order, so the clones' x values of 100,
	/// 200, 300 and 400 follow the join order.
	/// </summary>
	[Fact]
	public void JoinsFillTheFourSpawnPointsAndAFifthIsIgnored()
	{
		World.Load("Sandbox", World.pad);
		MultiplayerJoinListener join = GameObject.Find("Join").GetComponent<MultiplayerJoinListener>();
		World.Run(1, KeyCode.Space);
		World.Run(1);
		InputManager.ActiveDevice = new InputDevice();
		InputManager.ActiveDevice.Hold(new[] { InputControlType.Command });
		World.Run(1);
		for(int i = 0; i < 3; i++)
		{
			World.Run(1, KeyCode.P);
			World.Run(1);
		}
		Princess[] joined = GameObject.FindGameObjectsWithTag("Princess").Select(go => go.GetComponent<Princess>()).Where(p => p.name == "Princess(Clone)").ToArray();
		Assert.Equal(new[] { 100f, 200f, 300f, 400f }, joined.Select(p => p.transform.position.x));
		Assert.Equal(join.playerIcons, joined.Select(p => p.playerIcon.sprite));
		Assert.All(join.healthSliders, s => Assert.True(s.gameObject.activeSelf));
		Assert.All(join.pressStartLabels, t => Assert.False(t.gameObject.activeSelf));
	}

	/// <summary>
	/// The level end lies between x 1490 and 1510. GetRootGameObjects leaves out objects kept
	/// across loads, so Level2 must show no others.
	/// </summary>
	[Fact]
	public void PassingTheLevelEndLoadsLevel2()
	{
		GameObject player = World.Load("Sandbox");
		Assert.True(World.Sound("music_03-01desert").isPlaying);
		player.transform.position = new Vector3(1490, 32);
		World.Run(1);
		Assert.Equal("Sandbox", World.scene);
		player.transform.position = new Vector3(1510, 32);
		World.Run(1);
		Assert.Equal("Level2", World.scene);
		Assert.Empty(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
	}

	/// <summary>
	/// Each of the three bolts has five points: fixed ends and inner points within 15 of x 30, 60
	/// and 90. Untagged is the default tag. The points move within 2 frames, and every bolt is gone
	/// after 20.
	/// </summary>
	[Fact]
	public void LightningBoltsAreJitteredSegmentsThatFlickerAndExpire()
	{
		World.Load("Sandbox");
		FXGenerator.generator.GenerateLightning(new Vector3(0, 0), new Vector3(100, 0));
		LineRenderer[] bolts = GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.name == "Bolt(Clone)").Select(go => go.GetComponent<LineRenderer>()).ToArray();
		Assert.Equal(3, bolts.Length);
		foreach(LineRenderer bolt in bolts)
		{
			Assert.Equal(5, bolt.positionCount);
			Assert.Equal(new Vector3(0, 0), bolt.GetPosition(0));
			Assert.Equal(new Vector3(100, 0), bolt.GetPosition(4));
			for(int i = 1; i < 4; i++)
				Assert.True(Vector3.Distance(new Vector3(30 * i, 0), bolt.GetPosition(i)) <= 15f);
			Assert.InRange(bolt.startColor.a, 0.2f, 1f);
		}
		Vector3 before = bolts[0].GetPosition(1);
		World.Run(2);
		Assert.NotEqual(before, bolts[0].GetPosition(1));
		World.Run(18);
		Assert.All(bolts, bolt => Assert.True(bolt == null));
	}

	/// <summary>
	/// Moving 100 right must move the layer 50, a rate of one half. Its y must be half the camera's
	/// height above 32.
	/// </summary>
	[Fact]
	public void ALayerMovesScrollRateTimesTheCamerasMove()
	{
		GameObject player = World.Load("Sandbox");
		Transform layer = GameObject.Find("Background").transform;
		player.transform.position += new Vector3(100, 40);
		World.Run(1);
		Assert.Equal(50f, layer.position.x, 3);
		Assert.Equal((Camera.main.transform.position.y - 32f) / 2f, layer.position.y, 3);
	}

	[Fact]
	public void TheHandWavesInOneChainAtATimeAndStopsWhenDestroyed()
	{
		World.Load("Sandbox");
		GameObject hand = GameObject.Find("Hand");
		for(int i = 0; i < 3000 && Go.tweensWithTarget(hand.transform).Count == 0; i++)
			World.Run(1);
		World.Run(60);
		Assert.Single(Go.tweensWithTarget(hand.transform));
		Assert.NotEqual(0f, hand.transform.localRotation.eulerAngles.z);
		for(int i = 0; i < 1000 && Go.tweensWithTarget(hand.transform).Count > 0; i++)
			World.Run(1);
		Assert.Equal(0f, hand.transform.localRotation.eulerAngles.z, 3);

		for(int i = 0; i < 3000 && Go.tweensWithTarget(hand.transform).Count == 0; i++)
			World.Run(1);
		Object.Destroy(hand);
		Assert.Empty(Go.tweensWithTarget(hand.transform));
	}
}
