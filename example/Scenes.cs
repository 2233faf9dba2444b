/*
 * Builds each scene from code when the engine asks for it. Register sets the fixed step and maps
 * indexes 0 to 3 to builder methods. EndOfFrame runs the builder of the level just loaded, then
 * puts in play every built object whose root is not a prefab. Every object here comes from Make,
 * so each one is parented and recorded as built. The level wires its parts by direct references:
 * two players pointing at each other, a shared HUD and hit effect, and a level controller holding
 * spawn points and a totem prefab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scenes that the scripts load by index: 0 the menu, 1 the level, 2 and 3 the end
/// screens.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Spawn points are paired by index. Level sizes spanPoints and ids from spawnX.Length and
	/// reads spawnY with the same index, so both arrays must keep the same length.
	/// </summary>
	static readonly float[] spawnX = { -2, 0, 2, -2, 2 };
	static readonly float[] spawnY = { 2, 3, 2, -2, -2 };

	public static void Register()
	{
		// At 0.02 seconds a step, 50 frames make one second of game time, the clock that Invoke
		// delays count against.
		Time.deltaTime = 0.02f;
		Application.scenes[0] = Menu;
		Application.scenes[1] = Level;
		// Both end screens share one builder, which names its object from the level being loaded.
		Application.scenes[2] = End;
		Application.scenes[3] = End;
	}

	/// <summary>
	/// The constructor links the object under parent and adds it to the built list. localPosition
	/// is relative to the parent and is stretched by the parents' scale when read back as position.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y)
	{
		GameObject g = new GameObject(name, parent);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static void Menu()
	{
		GameObject menu = Make("Menu", null, 0, 0);
		menu.AddComponent<LoadLevel>().index = 1;
		menu.AddComponent<Quit>();
	}

	static void End()
	{
		// EndOfFrame sets loadedLevel before it calls the builder, so scene 2 gives Player2Wins
		// and scene 3 gives Player1Wins.
		GameObject end = Make(Application.loadedLevel == 2 ? "Player2Wins" : "Player1Wins", null, 0, 0);
		end.AddComponent<autoLoadLevel>();
		end.AddComponent<Quit>();
	}

	static void Level()
	{
		GameObject camera = Make("Main Camera", null, 0, 0);
		// The camera tests expect z to stay at -10 while the camera follows the players in x and
		// y.
		camera.transform.localPosition = new Vector3(0, 1, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<CameraController>();

		GameObject hud = Make("InfoTotem", null, 0, 0);
		Image totemBar = hud.AddComponent<Image>();
		InfoTotem info = hud.AddComponent<InfoTotem>();
		// One hit effect prefab serves both players.
		GameObject effect = HitEffect();
		PlayerController player1 = Player("Player1", PlayerController.Type.Player1, -5, info, effect);
		PlayerController player2 = Player("Player2", PlayerController.Type.Player2, 5, info, effect);
		// Each player refers to the other, and the tests expect points taken from one to go to its
		// opponent.
		player1.mPlayerCont = player2;
		player2.mPlayerCont = player1;

		GameObject level = Make("LevelController", null, 0, 0);
		LevelController levelController = level.AddComponent<LevelController>();
		// Spawn points are children of the LevelController at the origin, so each world position
		// equals its spawnX, spawnY pair. ids holds one flag per point, marking it taken.
		levelController.spanPoints = new Transform[spawnX.Length];
		for (int i = 0; i < spawnX.Length; i++)
			levelController.spanPoints[i] = Make("Spawn" + i, level, spawnX[i], spawnY[i]).transform;
		levelController.ids = new bool[spawnX.Length];
		// The array holds the prefab, which never enters play itself.
		levelController.totems = new GameObject[] { Totem() };
		levelController.energyProgresbar = totemBar;

		GameObject game = Make("GameController", null, 0, 0);
		game.AddComponent<GameController>();
		game.AddComponent<Quit>();
	}

	static PlayerController Player(string name, PlayerController.Type type, float x, InfoTotem info, GameObject effect)
	{
		GameObject player = Make(name, null, x, 0);
		// The tag matches the name, Player1 or Player2.
		player.tag = name;
		player.AddComponent<Rigidbody2D>();
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.playerType = type;
		controller.speed = 2;
		controller.info = info;
		controller.hitTotem = effect;
		controller.Sound = player.AddComponent<AudioSource>();
		controller.hitSound = new AudioClip { name = "hit" };
		// The sprite child carries the animator and the layout, and the hit and kick points hang
		// under it. When its localScale.x is -1 the points mirror to the left, so a player at x
		// facing left kicks at x - 1.
		GameObject sprite = Make(name + "Sprite", player, 0, 0);
		controller.mSpriteRenderer = sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		sprite.AddComponent<Layout>();
		// A punch lands just in front of the player, a kick further out.
		controller.hitPoint = Make(name + "HitPoint", sprite, 0.5f, 0);
		controller.kickPoint = Make(name + "KickPoint", sprite, 1, 0);
		// Each player's bar is a root object of its own, not a child of the player.
		controller.energyProgresbar = Make(name + "Bar", null, 0, 0).AddComponent<Image>();
		return controller;
	}

	// The totem, with its explosion and its ruin, guarded by an NPC.
	static GameObject Totem()
	{
		GameObject totem = Make("Totem", null, 0, 0);
		// With prefab set, the totem and every child whose Root is the totem stay out of play.
		// Instantiate copies them and repoints fields such as cod, the animators and mToten at the
		// copies.
		totem.prefab = true;
		totem.tag = "Toten";
		TotenController toten = totem.AddComponent<TotenController>();
		toten.cod = totem.AddComponent<Collider2D>();
		toten.cod.radius = 0.3f;
		toten.animatorToten = totem.AddComponent<Animator>();
		totem.AddComponent<Layout>();
		GameObject explode = Make("Explode", totem, 0, 0.5f);
		explode.AddComponent<SpriteRenderer>();
		toten.animatorExplode = explode.AddComponent<Animator>();
		GameObject crash = Make("Crash", totem, 0, 0);
		SpriteRenderer ruin = crash.AddComponent<SpriteRenderer>();
		// The ruin stays hidden until the explosion swaps it in.
		ruin.enabled = false;
		toten.animatorCrash = crash.AddComponent<Animator>();
		// At the end of the explosion the ruin shows and its animation starts.
		explode.AddComponent<AutoSwapSpriteRendererAnimator>().swapObject = ruin;
		explode.AddComponent<AutoEnableAnimation>().animator = toten.animatorCrash;

		// The NPC stands 1 to the right of its totem and 0.5 below it.
		GameObject npc = Make("Npc", totem, 1, -0.5f);
		npc.tag = "Npc";
		npc.AddComponent<Rigidbody2D>();
		npc.AddComponent<Collider2D>().radius = 0.3f;
		GameObject look = Make("NpcSprite", npc, 0, 0);
		NpcController controller = npc.AddComponent<NpcController>();
		controller.mSpriteRenderer = look.AddComponent<SpriteRenderer>();
		look.AddComponent<Animator>();
		StateMachine machine = npc.AddComponent<StateMachine>();
		NpcIdle idle = npc.AddComponent<NpcIdle>();
		idle.spriteRenderer = controller.mSpriteRenderer;
		idle.mToten = totem;
		NpcRun run = npc.AddComponent<NpcRun>();
		run.spriteRenderer = controller.mSpriteRenderer;
		run.mToten = totem;
		// Squared, as NpcRun compares them: it chases within about 1.7 units and strikes within 1.
		run.distanceAttack = 1;
		machine.currentState = idle;
		// Animation events sent to the NPC's sprite reach the run state through this, as the test
		// does when it sends Call.
		look.AddComponent<AnimationFunctionCall>().obs = run;
		return totem;
	}

	// The effect of a strike, removed by its own animation or by its spark's.
	static GameObject HitEffect()
	{
		GameObject effect = Make("HitEffect", null, 0, 0);
		effect.prefab = true;
		effect.AddComponent<SpriteRenderer>();
		effect.AddComponent<Animator>();
		effect.AddComponent<AutoDeleteAnimation>();
		Make("Spark", effect, 0, 0).AddComponent<AutoDeleteParentAnimation>();
		return effect;
	}
}
