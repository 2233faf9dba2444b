/*
 * Drives the level the same way the host does. Load resets the static state a previous test left
 * behind, asks for a scene and runs EndOfFrame, so the scene is built and in play before any
 * frame. Step runs frames with the given buttons pressed on the first one only. Objects are looked
 * up by name in play order, so a prefab, which never enters play, is never found; Find returns its
 * first clone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test per job of the jobs list, each loading the example's scenes and stepping frames as the host
/// does, then the rules that the jobs rest on. The engine is shared, so all stay in this one class.
/// </summary>
public class GameTests {

	/// <summary>
	/// LoadLevel only records the index. The EndOfFrame that follows removes every old object,
	/// clears pending invokes and builds the scene. Input.down is not cleared here because Step
	/// empties it after each frame.
	/// </summary>
	static void Load(int scene)
	{
		Scenes.Register();
		Input.axes.Clear();
		GameController.pause = false;
		Application.quitting = false;
		Application.LoadLevel(scene);
		Application.EndOfFrame();
	}

	static void Step(int frames, params string[] down)
	{
		// Axes stay held across frames until cleared, while buttons last one frame: they are added
		// before the first frame and cleared after each.
		Input.down.UnionWith(down);
		for (int i = 0; i < frames; i++)
		{
			Application.Frame();
			Input.down.Clear();
		}
	}

	static GameObject Find(string name)
	{
		// Throws if no object in play has the name.
		return Application.objects.First(g => g.name == name);
	}

	static T Get<T>(string name)
	{
		return Find(name).GetComponent<T>();
	}

	// A totem spawned in the level's first frame starts in the second.
	static TotenController FirstTotem()
	{
		return GameObject.FindGameObjectWithTag("Toten").GetComponent<TotenController>();
	}

	/// <summary>
	/// Enter on the menu loads the level. An end screen holds for 200 frames and returns to the
	/// menu in the 201st, and Escape on the menu quits.
	/// </summary>
	[Fact]
	public void SceneFlowLoadsOnAKeyReturnsFromAnEndScreenAndQuits()
	{
		Load(0);
		Step(1, "KeypadEnter");
		Assert.Equal(1, Application.loadedLevel);
		Load(2);
		Step(200);
		Assert.Equal(2, Application.loadedLevel);
		Step(1);
		Assert.Equal(0, Application.loadedLevel);
		Step(1, "Escape");
		Assert.True(Application.quitting);
	}

	/// <summary>
	/// At speed 2 and 0.02 seconds a frame, a player moves 0.04 a frame. Ten frames take Player1
	/// from x -5 to -5.4 and Player2 from y 0 to 0.4. The sprite keeps facing left after the axis
	/// is released, while Run clears.
	/// </summary>
	[Fact]
	public void PlayersMoveByTheirOwnAxesAndFaceTheirWay()
	{
		Load(1);
		Input.axes["Horizontal"] = -1;
		Input.axes["Vertical2"] = 1;
		Step(10);
		Assert.Equal(-5.4f, Find("Player1").transform.position.x, 0.001f);
		Assert.Equal(0.4f, Find("Player2").transform.position.y, 0.001f);
		Assert.Equal(-1f, Find("Player1Sprite").transform.localScale.x);
		Assert.True(Get<Animator>("Player1Sprite").GetBool("Run"));
		Input.axes.Clear();
		Step(1);
		Assert.False(Get<Animator>("Player1Sprite").GetBool("Run"));
		Assert.Equal(-1f, Find("Player1Sprite").transform.localScale.x);
	}

	/// <summary>
	/// With the animator in the kick1 state, a held axis neither moves the player nor sets Run.
	/// </summary>
	[Fact]
	public void PlayerStandsStillWhileStriking()
	{
		Load(1);
		Get<Animator>("Player1Sprite").Play("kick1");
		Input.axes["Horizontal"] = 1;
		Step(5);
		Assert.Equal(-5f, Find("Player1").transform.position.x);
		Assert.False(Get<Animator>("Player1Sprite").GetBool("Run"));
	}

	/// <summary>
	/// Axes and buttons given while paused leave the player in place and set no trigger.
	/// </summary>
	[Fact]
	public void NothingIsReadWhilePaused()
	{
		Load(1);
		GameController.pause = true;
		Input.axes["Horizontal2"] = 1;
		Step(5, "Hit2");
		GameController.pause = false;
		Assert.Equal(5f, Find("Player2").transform.position.x);
		Assert.Equal("", Get<Animator>("Player2Sprite").trigger);
	}

	/// <summary>
	/// Moving left for one frame mirrors the sprite. The player is then placed 1 to the right of
	/// the totem, so the punch point sits 0.5 from it and the kick point on it. A kick is refused
	/// while kick1 plays and lands once Play("") clears the state, taking 50 from 100. The hit
	/// effect appears at the totem, mirrored like the striker.
	/// </summary>
	[Fact]
	public void AKickStrikesATotemWithinReachOfTheKickPointOnly()
	{
		Load(1);
		Input.axes["Horizontal"] = -1;
		Step(1);
		Input.axes.Clear();
		PlayerController player = Get<PlayerController>("Player1");
		TotenController totem = FirstTotem();
		// Facing left, the kick point lies on the totem and the punch point short of it.
		player.transform.position = totem.transform.position + new Vector3(1, 0, 0);
		Step(1, "Hit");
		Assert.Equal(100f, totem.mEnergy, 0.1f);
		Get<Animator>("Player1Sprite").Play("kick1");
		Step(1, "Kick");
		Assert.Equal(100f, totem.mEnergy, 0.1f);
		Get<Animator>("Player1Sprite").Play("");
		Step(1, "Kick");
		Assert.Equal(50f, totem.mEnergy, 0.1f);
		Assert.Same(player, totem.last);
		Assert.Same(totem, player.info.currenTotem);
		Transform effect = Find("HitEffect").transform;
		Assert.Equal(totem.transform.position.x, effect.position.x, 0.001f);
		Assert.Equal(-1f, effect.localScale.x);
	}

	/// <summary>
	/// Facing right by default, a player 0.5 to the left of the NPC has its punch point on it. One
	/// punch takes 25 from 100 and sets the Damage trigger.
	/// </summary>
	[Fact]
	public void APunchHurtsAnNpc()
	{
		Load(1);
		Step(1);
		NpcController npc = Get<NpcController>("Npc");
		Find("Player1").transform.position = npc.transform.position - new Vector3(0.5f, 0, 0);
		Step(1, "Hit");
		Assert.Equal(75f, npc.energy);
		Assert.Equal("Damage", Get<Animator>("NpcSprite").trigger);
	}

	/// <summary>
	/// Player2 gaining 100 leaves Player1 at 0. The level switches to scene 2 only in the 51st
	/// frame, one second of game time after the first.
	/// </summary>
	[Fact]
	public void EnergyPassesBetweenPlayersAndALoserEndsTheLevel()
	{
		Load(1);
		PlayerController player1 = Get<PlayerController>("Player1");
		PlayerController player2 = Get<PlayerController>("Player2");
		player2.Add(100);
		Step(1);
		Assert.Equal(0f, player1.mEnergy);
		Assert.Equal(100f, player2.mEnergy);
		Assert.Equal(0.96f, player1.energyProgresbar.fillAmount, 0.001f);
		Step(49);
		Assert.Equal(1, Application.loadedLevel);
		Step(1);
		Assert.Equal(2, Application.loadedLevel);
	}

	/// <summary>
	/// Damage moves the points to the opponent: Player1 at 100 loses 30 and drops to 70, and
	/// Player2 at 50 gains them and rises to 80.
	/// </summary>
	[Fact]
	public void DamageGivesThePointsTakenToTheOpponent()
	{
		Load(1);
		PlayerController player1 = Get<PlayerController>("Player1");
		PlayerController player2 = Get<PlayerController>("Player2");
		player2.mEnergy = 50;
		player1.damage(30);
		Assert.Equal(70f, player1.mEnergy);
		Assert.Equal(80f, player2.mEnergy);
	}

	/// <summary>
	/// A lethal blow disables the collider, sets Dead on all three animators and drops Player2 to
	/// 75. Later damage and cure change neither the last striker, the energy nor Player2, so the
	/// reward is paid once. The object lives 74 more frames, after which the spawn flags and the
	/// totems in play agree in number.
	/// </summary>
	[Fact]
	public void ADeadTotemRewardsItsLastStrikerOnceAndMakesRoom()
	{
		Load(1);
		Step(2);
		PlayerController player1 = Get<PlayerController>("Player1");
		PlayerController player2 = Get<PlayerController>("Player2");
		LevelController level = Get<LevelController>("LevelController");
		TotenController totem = FirstTotem();
		GameObject totemObject = totem.gameObject;
		totem.damage(200, player1);
		Step(1);
		Assert.False(totem.cod.enabled);
		Assert.All(new[] { totem.animatorToten, totem.animatorExplode, totem.animatorCrash }, a => Assert.Equal("Dead", a.trigger));
		Assert.Equal(75f, player2.mEnergy);
		totem.damage(10, player2);
		totem.cure(50);
		Step(1);
		Assert.Same(player1, totem.last);
		Assert.Equal(0f, totem.mEnergy);
		Assert.Equal(75f, player2.mEnergy);
		Step(73);
		Assert.True(totemObject);
		Step(1);
		Assert.False(totemObject);
		Assert.Equal(level.count, level.ids.Count(taken => taken));
		Assert.Equal(level.count, Application.objects.Count(g => g.tag == "Toten"));
	}

	/// <summary>
	/// Two totems stand after 200 frames, a third appears in the 201st and the count then stays at
	/// 3. Each totem sits on its own spawn point and shares the level's HUD bar.
	/// </summary>
	[Fact]
	public void TotemsSpawnAtFreePointsUntilMinStand()
	{
		Load(1);
		LevelController level = Get<LevelController>("LevelController");
		Step(200);
		Assert.Equal(2, level.count);
		Step(1);
		Assert.Equal(3, level.count);
		Step(100);
		Assert.Equal(3, level.count);
		TotenController[] totems = Application.objects.Select(g => g.GetComponent<TotenController>()).Where(t => t).ToArray();
		Assert.Equal(3, totems.Select(t => t._id).Distinct().Count());
		foreach (TotenController t in totems)
		{
			Assert.Equal(level.spanPoints[t._id].position, t.transform.position);
			Assert.Same(level, t.levelController);
			Assert.Same(level.energyProgresbar, t.energyProgresbar);
		}
	}

	[Fact]
	public void SpawningTakesTheOnlyFreeSlot()
	{
		Load(1);
		Step(1);
		LevelController level = Get<LevelController>("LevelController");
		// All flags but one are set, so SpawnTotem has a single choice.
		int free = Array.IndexOf(level.ids, false);
		for (int i = 0; i < level.ids.Length; i++)
			level.ids[i] = i != free;
		level.SpawnTotem();
		Assert.All(level.ids, Assert.True);
		// Instantiate puts the clone in play at once, so it is the last Toten in the list.
		Assert.Equal(level.spanPoints[free].position, Application.objects.Last(g => g.tag == "Toten").transform.position);
	}

	/// <summary>
	/// After 10 damage, the NPC heals its totem to 92 in 50 frames. A player 0.8 away is noticed in
	/// the 46th frame. With the player 1.2 to the right, the sprite flips and the Hit trigger
	/// follows. The Call event then moves 5 points from Player1 to Player2. Moved 3 from its totem
	/// with no player near, the NPC turns back and is idle within 40 frames.
	/// </summary>
	[Fact]
	public void NpcHealsItsTotemChasesStrikesAndWalksBack()
	{
		Load(1);
		Step(2);
		TotenController totem = FirstTotem();
		NpcController npc = Get<NpcController>("Npc");
		StateMachine machine = npc.GetComponent<StateMachine>();
		PlayerController player1 = Get<PlayerController>("Player1");
		PlayerController player2 = Get<PlayerController>("Player2");
		player2.transform.position = new Vector3(9, -9, 0);
		totem.damage(10, player1);
		Step(50);
		Assert.Equal(92f, totem.mEnergy, 0.1f);

		player1.transform.position = npc.transform.position - new Vector3(0.8f, 0, 0);
		Step(45);
		Assert.IsType<NpcIdle>(machine.CurrentState);
		Step(1);
		Assert.IsType<NpcRun>(machine.CurrentState);

		player1.transform.position = npc.transform.position + new Vector3(1.2f, 0, 0);
		Step(2);
		Assert.True(npc.mSpriteRenderer.flipX);
		Step(10);
		Assert.Equal("Hit", Get<Animator>("NpcSprite").trigger);
		Find("NpcSprite").SendMessage("Call");
		Assert.Equal(95f, player1.mEnergy);
		Assert.Equal(105f, player2.mEnergy);
		Assert.Equal("Damage", Get<Animator>("Player1Sprite").trigger);

		player1.transform.position = new Vector3(-9, -9, 0);
		npc.transform.position = totem.transform.position + new Vector3(3, 0, 0);
		Step(2);
		Assert.False(npc.mSpriteRenderer.flipX);
		Assert.IsType<NpcRun>(machine.CurrentState);
		Step(40);
		Assert.IsType<NpcIdle>(machine.CurrentState);
	}

	/// <summary>
	/// Zero energy sets the Dead trigger, makes the body kinematic, and disables the collider, the
	/// state machine and its current state.
	/// </summary>
	[Fact]
	public void AnNpcAtZeroEnergyDiesAndItsStateStops()
	{
		Load(1);
		Step(1);
		NpcController npc = Get<NpcController>("Npc");
		npc.energy = 0;
		Step(1);
		Assert.Equal("Dead", Get<Animator>("NpcSprite").trigger);
		Assert.True(npc.GetComponent<Rigidbody2D>().isKinematic);
		Assert.False(npc.GetComponent<Collider2D>().enabled);
		Assert.False(npc.GetComponent<StateMachine>().enabled);
		Assert.False(npc.GetComponent<NpcIdle>().enabled);
	}

	/// <summary>
	/// setState to the state already current still returns true and re-enters it, replacing the
	/// Damage trigger with Idle. Disabling and enabling the machine does the same to its current
	/// state only.
	/// </summary>
	[Fact]
	public void StateMachineReentersAStateAndPausesItWithItself()
	{
		Load(1);
		Step(2);
		StateMachine machine = Get<StateMachine>("Npc");
		Animator animator = Get<Animator>("NpcSprite");
		animator.SetTrigger("Damage");
		Assert.True(machine.setState<NpcIdle>());
		Assert.Equal("Idle", animator.trigger);
		Assert.True(machine.CurrentState.enabled);
		machine.enabled = false;
		Assert.False(machine.CurrentState.enabled);
		machine.enabled = true;
		Assert.True(machine.CurrentState.enabled);
		Assert.False(machine.GetComponent<NpcRun>().enabled);
	}

	/// <summary>
	/// Players at x -12 and 12 centre the camera at x 0. Once Player2 is inactive, the camera
	/// follows Player1 alone and returns to size 5.
	/// </summary>
	[Fact]
	public void CameraKeepsBothPlayersInViewAndFollowsTheOneLeft()
	{
		Load(1);
		Transform camera = Find("Main Camera").transform;
		Find("Player1").transform.position = new Vector3(-12, 0, 0);
		Find("Player2").transform.position = new Vector3(12, 2, 0);
		Step(300);
		Assert.Equal(0f, camera.position.x, 0.01f);
		Assert.Equal(2f, camera.position.y, 0.01f);
		Assert.Equal(-10f, camera.position.z, 0.01f);
		// A gap of 24 against 10 times 16:9 asks for 24 * 5 / 17.78.
		Assert.Equal(6.75f, Get<Camera>("Main Camera").orthographicSize, 0.01f);
		Find("Player2").SetActive(false);
		Step(300);
		Assert.Equal(-12f, camera.position.x, 0.01f);
		Assert.Equal(5f, Get<Camera>("Main Camera").orthographicSize, 0.01f);
	}

	/// <summary>
	/// With no totem chosen, the fill keeps whatever it holds. Once a totem is chosen, the fill
	/// moves toward that totem's share of its full energy.
	/// </summary>
	[Fact]
	public void TotemHudFillsWithTheChosenTotemsEnergy()
	{
		Load(1);
		Step(1);
		Image image = Get<Image>("InfoTotem");
		image.fillAmount = 0.3f;
		Step(5);
		Assert.Equal(0.3f, image.fillAmount);
		TotenController totem = FirstTotem();
		totem.damage(50, null);
		Get<InfoTotem>("InfoTotem").currenTotem = totem;
		Step(200);
		Assert.Equal(totem.mEnergy / totem.energy, image.fillAmount, 0.01f);
	}

	/// <summary>
	/// The sorting order is short.MaxValue minus ten times the distance from y 0: at y -2.5 that is
	/// 32767 - 25, below Player2 at y 0. With invert set, the order is the distance term itself,
	/// 25.
	/// </summary>
	[Fact]
	public void SpritesFurtherFromTheAxisSortFurtherBack()
	{
		Load(1);
		Find("Player1").transform.position = new Vector3(-5, -2.5f, 0);
		Step(2);
		SpriteRenderer far = Get<SpriteRenderer>("Player1Sprite");
		Assert.Equal(short.MaxValue - 25, far.sortingOrder);
		Assert.True(far.sortingOrder < Get<SpriteRenderer>("Player2Sprite").sortingOrder);
		TotenController totem = FirstTotem();
		Assert.Equal(short.MaxValue - (int)(Math.Abs(totem.transform.position.y) * 10), totem.animatorExplode.GetComponent<SpriteRenderer>().sortingOrder);
		Get<Layout>("Player1Sprite").invert = true;
		Step(1);
		Assert.Equal(25, far.sortingOrder);
	}

	[Fact]
	public void AnimationEventsRemoveEnableAndSwapTheirParts()
	{
		Load(1);
		Step(1);
		PlayerController player = Get<PlayerController>("Player1");
		// Two strikes make two effects; the first is removed by its own event, the second by its
		// spark's.
		player.HitTotem(player.hitPoint.transform);
		player.HitTotem(player.hitPoint.transform);
		GameObject[] effects = Application.objects.Where(g => g.name == "HitEffect").ToArray();
		effects[0].SendMessage("DeleteObject");
		Application.objects.Last(g => g.name == "Spark").SendMessage("DeleteObjectParent");
		// Destroy only queues the objects, and they leave play at the end of the next frame.
		Step(1);
		Assert.False(effects[0]);
		Assert.False(effects[1]);

		GameObject explode = Find("Explode");
		Animator crash = Get<Animator>("Crash");
		explode.SendMessage("AnimatorDisabled");
		Assert.False(crash.enabled);
		explode.SendMessage("AnimatorEnabled");
		Assert.True(crash.enabled);
		// With no animator set, the event changes nothing.
		explode.GetComponent<AutoEnableAnimation>().animator = null;
		explode.SendMessage("AnimatorDisabled");
		Assert.True(crash.enabled);

		// Swapping hides and deactivates the explosion and shows the ruin.
		explode.SendMessage("SwapObject");
		Assert.False(explode.activeInHierarchy);
		Assert.False(explode.GetComponent<SpriteRenderer>().enabled);
		Assert.True(Get<SpriteRenderer>("Crash").enabled);
	}
}
