// The engine's part of loading a scene: builds each scene's objects in code, as its scene file
// would, with their public fields wired. Sprites are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each name is both the child object's name and its clip's name, and SoundManager looks
	/// sources up by object name, so PlayMusic and PlaySFX only accept these.
	/// </summary>
	public static readonly string[] sounds = { "music_00titlecard", "music_01intro", "music_03-01desert", "music_07credits", "player_walk" };

	// Makes the SoundManager with an AudioSource child for each sound and hands scene loads to Build.
	public static void Setup()
	{
		GameObject manager = new GameObject("SoundManager");
		foreach(string sound in sounds)
			Make(sound, 0, 0, manager).AddComponent<AudioSource>().clip = new AudioClip { name = sound };
		// Added after the children exist, so that the SoundManager's Awake finds their
		// AudioSources.
		manager.AddComponent<SoundManager>();
		SceneManager.sceneBuilder = Build;
	}

	public static void Build(string scene)
	{
		if(scene == "Title")
		{
			Make("Title", 0, 0).AddComponent<TitleScreen>();
		}
		else if(scene == "IntroSequence")
		{
			IntroSequence intro = Make("Intro", 0, 0).AddComponent<IntroSequence>();
			intro.images = Sprites("intro", 4);
			intro.image = Slide(intro.images);
		}
		else if(scene == "OutroSequence")
		{
			OutroSequence outro = Make("Credits", 0, 0).AddComponent<OutroSequence>();
			outro.images = Sprites("credits", 4);
			outro.image = Slide(outro.images);
		}
		else if(scene == "Sandbox")
		{
			Sandbox();
		}
	}

	static void Sandbox()
	{
		// Updates run in the order objects were made: the join listener sees a pad's Command press
		// before the Player's own controller check takes that pad.
		MultiplayerJoinListener join = Make("Join", 0, 0).AddComponent<MultiplayerJoinListener>();
		join.princessPrefab = Princess("Princess", true).GetComponent<Princess>();
		// Spawn points sit at x = 100, 200, 300 and 400, all at y = 32.
		join.spawnPoints = Enumerable.Range(0, 4).Select(i => Make("Spawn" + i, 100 + 100 * i, 32)).ToArray();
		join.playerIcons = Sprites("icon", 4);
		join.pressStartLabels = Enumerable.Range(0, 4).Select(i => Make("PressStart" + i, 0, 0).AddComponent<Text>()).ToArray();
		join.healthSliders = Enumerable.Range(0, 4).Select(i => Make("HealthBar" + i, 0, 0).AddComponent<Slider>()).ToArray();

		// Box centres the collider on the object: the ground spans x from -200 to 3800 with its
		// top at y = 0, and the wall covers x from -175 to -125 and y from 0 to 400.
		Box(Make("Ground", 1800, -50), 4000, 100);
		Box(Make("Wall", -150, 200), 50, 400);

		GameObject fx = Make("FX", 0, 0);
		FXGenerator generator = fx.AddComponent<FXGenerator>();
		generator.lightning = fx.AddComponent<Lightning>();
		generator.lightning.lightningPrefab = Prefab("Bolt");
		generator.lightning.lightningPrefab.AddComponent<LineRenderer>();
		generator.quakePrefab = Prefab("Quake");
		generator.fireballPrefab = Prefab("Fireball");
		// GenerateFireball sets the velocity of a copy's Rigidbody2D, so the prefab must carry
		// one.
		generator.fireballPrefab.AddComponent<Rigidbody2D>();
		generator.energizationPrefab = Prefab("Energize");

		GameObject player = Princess("Player", false);
		// Her 64-high box is centred on y = 32, so her feet rest on the ground's top at y = 0.
		player.transform.position = new Vector3(0, 32);
		GameObject camera = Make("Main Camera", 0, 0, player);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject spider = Make("Spider", 800, 100);
		// Spider.Kill looks the model up by the child name "Spider", and its Update plays
		// animations on the Animator it finds in children.
		Make("Spider", 0, 0, spider).AddComponent<Animator>();
		spider.AddComponent<Spider>();

		GameObject wiggler = Make("Wiggler", 1000, 16);
		GameObject model = Make("Wiggler", 0, 0, wiggler);
		model.AddComponent<Animator>();
		// WigglerModel sits beside the Animator so that the attack animation's event reaches it
		// and is passed up to Wiggler.
		model.AddComponent<WigglerModel>();
		Wiggler wigglerScript = wiggler.AddComponent<Wiggler>();
		wigglerScript.head = Make("Head", 0, 40, model);
		wigglerScript.shotPrefab = Prefab("Shot");
		// Wiggler.Attack pushes each shot's Rigidbody2D, so the prefab must carry one.
		wigglerScript.shotPrefab.AddComponent<Rigidbody2D>();

		Make("GunPickup", 300, 32).AddComponent<GunPickup>();
		Make("PowerPickup", 500, 32).AddComponent<PowerPickup>();
		Make("Level1End", 1500, 0).AddComponent<Level1End>();
		Make("Hand", 200, 200).AddComponent<HandWave>();
		Make("Background", 0, 0).AddComponent<ParallaxScroller>().scrollRate = 0.5f;

	}

	// Her collider is a trigger: others pass through her, and swords still find her.
	static GameObject Princess(string name, bool prefab)
	{
		GameObject root = prefab ? Prefab(name) : Make(name, 0, 0);
		root.tag = "Princess";
		Box(root, 32, 64).isTrigger = true;
		// PrincessSprite reads the Princess from its parent, so this sprite must be a direct child
		// of root.
		GameObject sprite = Make("Sprite", 0, 0, root);
		Animator animator = sprite.AddComponent<Animator>();
		sprite.AddComponent<PrincessSprite>();
		GameObject sword = Make("Sword", 24, 0, root);
		// Sword reads the BoxCollider2D on its own object, so the box goes on the sword, not the
		// root.
		Box(sword, 40, 40).isTrigger = true;

		Hittable hittable = root.AddComponent<Hittable>();
		hittable.animator = animator;
		// The root's box is what CharacterController2D.move sweeps with.
		hittable.characterController = root.AddComponent<CharacterController2D>();
		hittable.recoveryTime = 0.5f;
		root.AddComponent<Health>().maxHealth = 3;

		Princess princess = root.AddComponent<Princess>();
		princess.animator = animator;
		princess.sword = sword.AddComponent<Sword>();
		princess.playerIcon = Make("Icon", 0, 48, root).AddComponent<SpriteRenderer>();
		princess.deathEffect = Prefab("DeathEffect");
		princess.canAttack = princess.canDash = princess.canBlock = princess.canRoll = true;
		return root;
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// With no parent the object stays at the scene root and x, y become world coordinates.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

	static BoxCollider2D Box(GameObject go, float width, float height)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		return box;
	}

	static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

	static Image Slide(Sprite[] images)
	{
		Image image = Make("Slide", 0, 0).AddComponent<Image>();
		image.sprite = images[0];
		return image;
	}
}
