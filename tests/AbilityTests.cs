/*
 * Checks the player's and the bots' abilities end to end. Each test builds creatures through
 * SceneBuilder from a list of ability types, sets public fields, advances the game with Host.Run
 * and asserts on poses, stat values and whether buttons are shown. The expected numbers rest on
 * what the asserts pin down: a full forward stick walks one unit per second, and stats a test
 * leaves alone read 100 and stay between 0 and 100. Abilities are switched by sources added as
 * activators or deactivators, and many tests check that the ability's button follows that state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
	/// <summary>
	/// Sets up the managers and a centred joystick, so the player stands still until a test pushes
	/// the stick.
	/// </summary>
	static Player Spawn(params System.Type[] abilities)
	{
		SceneBuilder.Managers();
		SceneBuilder.Joystick(0f, 0f);
		return SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, false, abilities);
	}

	/// <summary>
	/// The box is solid, not a trigger, and stays on the default layer 0, which the masks set to 1
	/// in the wall and grab tests select.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		var box = new GameObject(name).AddComponent<BoxCollider>();
		box.transform.position = position;
		box.size = size;
		return box.gameObject;
	}

	/// <summary>
	/// The 20 by 2 by 20 trigger centred at y −0.5 spans y −1.5 to 0.5. A player spawned at the
	/// origin therefore starts inside it, and the top at 0.5 is where a floating player should
	/// settle.
	/// </summary>
	static GameObject Water()
	{
		GameObject water = Box("Water", new Vector3(0f, -0.5f, 0f), new Vector3(20f, 2f, 20f));
		water.layer = LayerMask.NameToLayer("Water");
		water.GetComponent<BoxCollider>().isTrigger = true;
		return water;
	}

	#region Ability switching

	[Fact]
	public void ActivatorsAndDeactivatorsSwitchAnAbilityAndThePlayersButton()
	{
		EatAbility eat = Spawn(typeof(Health), typeof(Satiety), typeof(EatAbility)).GetAbility<EatAbility>();
		Host.Run(0.1f);
		// Right after spawning there is no activator, so the ability, its object and its button
		// are all off.
		Assert.False(eat.active || eat.gameObject.activeSelf || eat.button.gameObject.activeSelf);
		eat.AddActivator(eat.button);
		Assert.True(eat.active && eat.gameObject.activeSelf && eat.button.gameObject.activeSelf && eat.button.interactable);
		// One deactivator outweighs an activator: all three go off, and the button also stops
		// being interactable.
		eat.AddDeactivator(Player.Instance);
		Assert.False(eat.active || eat.gameObject.activeSelf || eat.button.gameObject.activeSelf || eat.button.interactable);
		eat.RemoveDeactivator(Player.Instance);
		Assert.True(eat.active && eat.button.gameObject.activeSelf && eat.button.interactable);
		// A player's ability without a button switches all the same.
		eat.AddDeactivator(Player.Instance);
		eat.button = null;
		eat.RemoveDeactivator(Player.Instance);
		Assert.True(eat.active);
	}

	[Fact]
	public void ADeactivatorCountsOnceAndAnActiveAbilityNeedsALiveActivator()
	{
		EatAbility eat = Spawn(typeof(Health), typeof(Satiety), typeof(EatAbility)).GetAbility<EatAbility>();
		var source = new GameObject("Source");
		Host.Run(0.1f);
		eat.AddActivator(source);
		// Adding the same deactivator twice and removing it once leaves none, because a source is
		// held once rather than counted. The ability therefore comes back on.
		eat.AddDeactivator(source);
		eat.AddDeactivator(source);
		eat.RemoveDeactivator(source);
		Assert.True(eat.active);
		// RemoveActivator reports true when the source was held; with no activator left, the
		// ability goes off.
		Assert.True(eat.RemoveActivator(source));
		Assert.False(eat.active);
		eat.AddActivator(source);
		// A destroyed activator stops counting. After the next frames the ability and its button
		// are off, although the source was never removed.
		Object.Destroy(source);
		Host.Run(0.1f);
		Assert.False(eat.active || eat.button.gameObject.activeSelf);
	}

	[Fact]
	public void DisablingAnAbilitysObjectSwitchesItOffUntilItIsEnabledAgain()
	{
		Player player = Spawn(typeof(Satiety), typeof(Endurance), typeof(MoveAbility), typeof(HowlAbility));
		HowlAbility howl = player.GetAbility<HowlAbility>();
		Satiety satiety = player.GetAbility<Satiety>();
		Host.Run(0.1f);
		howl.AddActivator(player);
		// Switching the ability objects off freezes them: satiety stops falling, and the howl
		// reads inactive with its button hidden although its activator stays. Turning them back on
		// restores both without a new activator, and satiety then falls by more than 0.4 in a
		// second.
		howl.gameObject.SetActive(false);
		satiety.gameObject.SetActive(false);
		float value = satiety.Value;
		Host.Run(1f);
		Assert.Equal(value, satiety.Value);
		Assert.False(howl.active || howl.button.gameObject.activeSelf);
		howl.gameObject.SetActive(true);
		satiety.gameObject.SetActive(true);
		Host.Run(1f);
		Assert.True(howl.active && howl.button.gameObject.activeSelf && satiety.Value < value - 0.4f);
	}

	#endregion

	#region Walking

	[Fact]
	public void TheJoystickWalksAndTurnsThePlayerBetweenIdleAndMoveSounds()
	{
		MoveAbility move = Spawn(typeof(MoveAbility)).GetAbility<MoveAbility>();
		move.idleSound = new AudioClip();
		move.moveSound = new AudioClip();
		// This call only learns the current sound id. The idle loop the move ability starts during
		// the run gets id + 1, and the walking loop started later gets id + 2.
		int id = SoundManager.PlaySound(null, 0f, true, null);
		Host.Run(0.5f);
		Audio idle = SoundManager.GetSoundAudio(id + 1);
		Assert.True(idle.clip == move.idleSound && !idle.paused);
		SceneBuilder.Joystick(1f, 1f);
		Host.Run(1f);
		Transform player = Player.Instance.transform;
		Assert.Equal(90f, player.eulerAngles.y, 0.5f);
		// After a second the player stands near (0.64, 0, 0.64), about 0.9 units out on the
		// diagonal between +X and +Z.
		Assert.True(Vector3.Distance(new Vector3(0.64f, 0f, 0.64f), player.position) < 0.05f);
		Audio moving = SoundManager.GetSoundAudio(id + 2);
		Assert.True(moving.clip == move.moveSound && !moving.paused && idle.paused);
		// Letting go pauses the walking loop and resumes the same idle sound object rather than
		// starting a new one.
		SceneBuilder.Joystick(0f, 0f);
		Host.Run(0.5f);
		Assert.True(moving.paused && !idle.paused);
	}

	[Fact]
	public void ABotWalksToItsPathTargetAndStopsThere()
	{
		SceneBuilder.Managers();
		Bot bot = SceneBuilder.Creature<Bot>("Bot", Vector3.zero, Animal.Side.Enemy, false, typeof(MoveAbility), typeof(PathFindAbility));
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(4f, 0f, 4f);
		bot.GetAbility<PathFindAbility>().target = target;
		Host.Run(8f);
		// The target is about 5.66 units away (4 on each axis); the bot halts 0.5 short of it
		// instead of reaching it.
		Assert.Equal(0.5f, Vector3.Distance(bot.transform.position, target.position), 0.05f);
	}

	[Fact]
	public void SpeedMultipliersMultiplyAndASourceReplacesItsOwn()
	{
		MoveAbility move = Spawn(typeof(MoveAbility)).GetAbility<MoveAbility>();
		// The player's 0.5 stays, while the move ability's own 3 is replaced by its 1.2. The speed
		// is 0.5 × 1.2 = 0.6, so a second of full stick moves 0.6 units; had the 3 stayed, it
		// would be 1.8.
		move.AddMultiplier(Player.Instance, 0.5f);
		move.AddMultiplier(move, 3f);
		move.AddMultiplier(move, 1.2f);
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(1f);
		Assert.Equal(0.6f, Player.Instance.transform.position.z, 0.01f);
	}

	#endregion

	#region Wall and water

	[Fact]
	public void WallMoveClimbsAWallAndTheFallButtonDropsThePlayerToTheGround()
	{
		Player player = Spawn(typeof(WallMoveAbility));
		player.gameObject.AddComponent<CapsuleCollider>();
		WallMoveAbility wall = player.GetAbility<WallMoveAbility>();
		// Mask 1 is layer 0, where the wall box made below sits.
		wall.raycastMask = 1;
		// The wall spans z 2.5 to 3.5 and y −1 to 3, so walking forward from the origin runs into
		// it.
		Box("Wall", new Vector3(0f, 1f, 3f), new Vector3(10f, 4f, 1f));
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(2.4f);
		// An x angle of 270, that is −90, pitches the player's forward to point up the wall.
		Assert.Equal(270f, player.transform.eulerAngles.x, 0.5f);
		Assert.True(player.transform.position.y > 1f && wall.buttonFall.activeSelf);
		SceneBuilder.Joystick(0f, 0f);
		wall.FallOff();
		Host.Run(0.5f);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
		Assert.Equal(0f, player.transform.eulerAngles.x, 0.5f);
		Assert.False(wall.buttonFall.activeSelf || player.useGravity);
	}

	[Fact]
	public void WaterSurfFloatsThePlayerOnWaterSlowerAndWithoutGravity()
	{
		Player player = Spawn(typeof(MoveAbility), typeof(WaterSurfAbility));
		// 1 << 4 is layer 4, Unity's built-in Water layer, which Water() assigns by name.
		player.GetAbility<WaterSurfAbility>().layerMask = 1 << 4;
		Water();
		Host.Run(2f);
		// The player settles within 0.16 of the water's top at y 0.5 and floats with gravity off.
		Assert.InRange(player.transform.position.y, 0.34f, 0.66f);
		Assert.False(player.useGravity);
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(1f);
		// A second of full stick moves only 0.3 units, against 1 on land, so swimming runs at 0.3
		// of the walking speed.
		Assert.Equal(0.3f, player.transform.position.z, 0.01f);
	}

	[Fact]
	public void LeavingTheWaterGivesBackSpeedGravityAndTheAbilitiesItSwitchedOff()
	{
		Player player = Spawn(typeof(Endurance), typeof(MoveAbility), typeof(JumpAbility), typeof(WaterSurfAbility));
		JumpAbility jump = player.GetAbility<JumpAbility>();
		WaterSurfAbility surf = player.GetAbility<WaterSurfAbility>();
		surf.layerMask = 1 << 4;
		// Only the jump is listed, so only the jump is switched off while in the water.
		surf.abilitiesToDeactivate = new Ability[] { jump };
		GameObject water = Water();
		Host.Run(0.5f);
		Assert.False(jump.active || jump.button.gameObject.activeSelf);
		// Destroying the water counts as leaving it: the jump, gravity and a speed multiplier of 1
		// come back, and the player lands at y 0.
		Object.Destroy(water);
		Host.Run(0.5f);
		Assert.True(jump.active && jump.button.gameObject.activeSelf && player.useGravity);
		Assert.Equal(1f, player.GetAbility<MoveAbility>().speedMultiplier);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
	}

	#endregion

	#region Jumps

	[Fact]
	public void AFrogWithABodyWalksAndItsJumpLiftsItOffTheGroundUntilItLands()
	{
		Player frog = SceneBuilder.Creature<Player>("Frog", Vector3.zero, Animal.Side.Ally, true, typeof(Endurance), typeof(MoveAbility), typeof(JumpAbility));
		// The frog's prefab holds a body and a capsule in place of a CharacterController.
		Object.Destroy(frog.GetComponent<CharacterController>());
		frog.gameObject.AddComponent<Rigidbody>();
		frog.gameObject.AddComponent<CapsuleCollider>();
		// One frame lets the queued Destroy of the CharacterController happen, so the copy made
		// below carries only the body and the capsule.
		Host.Frame(0.02f);
		SceneBuilder.Managers();
		frog = Object.Instantiate(frog);
		JumpAbility jump = frog.GetAbility<JumpAbility>();
		// Level 1 picks the second entry, so this jump uses a multiplier of 2.
		jump.perLevelMultiplier = new[] { 1f, 2f };
		jump.level = 1;
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(1f);
		Assert.Equal(0f, frog.transform.position.y, 3);
		Assert.Equal(1f, frog.transform.position.z, 0.05f);
		SceneBuilder.Joystick(0f, 0f);
		jump.Act();
		// The jump sets the velocity at once, before any frame, and costs 10 endurance, taking it
		// from 100 to 90.
		Assert.True(frog.rb.velocity == new Vector3(0f, 10f, 6f) && frog.GetAbility<Endurance>().Value == 90f);
		Host.Run(1f);
		// With 10 units per second upward and gravity of 9.81, the height after a second is 10 −
		// 9.81 / 2 ≈ 5.1, which fits the range; three seconds in, the frog has landed.
		Assert.InRange(frog.transform.position.y, 4.5f, 5.2f);
		Host.Run(2f);
		Assert.Equal(0f, frog.transform.position.y, 3);
	}

	[Fact]
	public void ALongJumpFliesUntilItLandsOrComesDownWhenItsEnduranceOrTimeEnds()
	{
		Player player = Spawn(typeof(Endurance), typeof(MoveAbility), typeof(LongJumpAbility), typeof(FlightSpeedAbility), typeof(FlightVectorAbility), typeof(FatigueAbility));
		player.GetAbility<FlightSpeedAbility>().currentSpeed = 10f;
		// Speed 10 at 45 degrees fits the landing z of 9.5 to 11 checked below. Such a throw goes
		// 100 / 9.81 ≈ 10.2 units and lasts about 1.44 s, inside the two seconds run.
		player.GetAbility<FlightVectorAbility>().currentVector = 45f;
		player.GetAbility<FatigueAbility>().currentFatigue = 30f;
		LongJumpAbility longJump = player.GetAbility<LongJumpAbility>();
		Endurance endurance = player.GetAbility<Endurance>();
		Host.Run(0.1f);
		longJump.Act();
		Host.Run(0.5f);
		Assert.True(player.transform.position.y > 1.5f && endurance.Value < 90f);
		// While flying, walking is switched off and the jump button is hidden.
		Assert.False(player.GetAbility<MoveAbility>().active || longJump.jumpButton.gameObject.activeSelf);
		Host.Run(1.5f);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
		Assert.InRange(player.transform.position.z, 9.5f, 11f);
		Assert.True(player.GetAbility<MoveAbility>().active && longJump.jumpButton.gameObject.activeSelf && player.useGravity);
		// A flight that ends in the air, its endurance spent or its time up, comes down as a landing does.
		endurance.regenRate = 0f;
		// With regeneration at 0, nothing tops up the 6 endurance during the flight, so it runs
		// out in the air.
		endurance.Value = 6f;
		longJump.Act();
		Host.Run(1f);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
		Assert.True(player.useGravity && player.cc.detectCollisions && longJump.jumpButton.gameObject.activeSelf);
		// A half-second cap ends the next flight by time, although endurance is full.
		longJump.maxJumpTime = 0.5f;
		endurance.Value = 100f;
		longJump.Act();
		Host.Run(1f);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
		float z = player.transform.position.z;
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(1f);
		// After the capped flight the player walks normally, one unit per second and still on the
		// ground, so no flight state is left over.
		Assert.Equal(z + 1f, player.transform.position.z, 0.05f);
		Assert.Equal(0f, player.transform.position.y, 0.05f);
	}

	#endregion

	#region Sprint, endurance, howl

	[Fact]
	public void SprintRunsFasterOnEnduranceAndAHowlRefillsItAfterAPause()
	{
		Player player = Spawn(typeof(Endurance), typeof(MoveAbility), typeof(SprintAbility), typeof(HowlAbility));
		SprintAbility sprint = player.GetAbility<SprintAbility>();
		HowlAbility howl = player.GetAbility<HowlAbility>();
		Endurance endurance = player.GetAbility<Endurance>();
		// One level with multiplier 2: a second of full stick covers 2 units, so two seconds reach
		// z 4, while endurance falls 5 per second, from 100 to 90.
		sprint.perLevelSpeedMultipliers = new[] { 2f };
		// The howl sets this cooldown's CD_multiplier when it acts; at level 4 the test expects 40
		// / 60.
		btnCd cooldown = howl.button.gameObject.AddComponent<btnCd>();
		howl.level = 4;
		Host.Run(0.1f);
		Assert.True(howl.active && howl.button.gameObject.activeSelf && howl.button.interactable);
		SceneBuilder.Joystick(0f, 1f);
		sprint.Enable();
		Host.Run(2f);
		Assert.Equal(4f, player.transform.position.z, 0.05f);
		Assert.Equal(90f, endurance.Value, 0.1f);
		// The howl button.
		howl.Act();
		Assert.Equal(100f, endurance.Value);
		Assert.Equal(40f / 60f, cooldown.CD_multiplier, 0.001f);
		Host.Run(2f);
		// For two seconds after the howl the player stays at z 4 with the stick still forward,
		// then moves on past z 5.
		Assert.Equal(4f, player.transform.position.z, 0.05f);
		Host.Run(2f);
		Assert.True(player.transform.position.z > 5f);
	}

	[Fact]
	public void SprintStopsNearZeroEnduranceAndWillNotStartAtZero()
	{
		Player player = Spawn(typeof(Endurance), typeof(MoveAbility), typeof(SprintAbility));
		SprintAbility sprint = player.GetAbility<SprintAbility>();
		sprint.perLevelSpeedMultipliers = new[] { 2f };
		// At 50 per second, the 100 endurance is gone in about two seconds, so the run below
		// outlasts the sprint.
		sprint.enduranceDecrease = 50f;
		Host.Run(0.1f);
		SceneBuilder.Joystick(0f, 1f);
		sprint.Enable();
		Assert.True(sprint.active && sprint.button.gameObject.activeSelf);
		Host.Run(2f);
		// The sprint ends on its own: it is off and not interactable, its button stays shown, and
		// the speed multiplier is back to 1.
		Assert.False(sprint.active || sprint.button.interactable);
		Assert.True(sprint.button.gameObject.activeSelf);
		Assert.Equal(1f, player.GetAbility<MoveAbility>().speedMultiplier);
		player.GetAbility<Endurance>().Value = 0f;
		// At zero endurance Enable does nothing; only a deactivator hides the button.
		sprint.Enable();
		Assert.False(sprint.active);
		sprint.AddDeactivator(player);
		Assert.False(sprint.button.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0f, 10f)]
	[InlineData(0.3f, 2.5f)]
	[InlineData(1f, 0f)]
	public void EnduranceRegeneratesStandingFasterThanWalkingAndNotWhileRunning(float stick, float perSecond)
	{
		Endurance endurance = Spawn(typeof(Endurance), typeof(MoveAbility)).GetAbility<Endurance>();
		endurance.Value = 50f;
		SceneBuilder.Joystick(0f, stick);
		Host.Run(1f);
		// Gain per second from 50: standing gives 10, a stick at 0.3 gives 2.5, and a full stick
		// gives none.
		Assert.Equal(50f + perSecond, endurance.Value, 0.3f);
	}

	[Fact]
	public void StatsStayWithinZeroAndMaxAndReportEveryChange()
	{
		Endurance endurance = Spawn(typeof(Endurance), typeof(MoveAbility)).GetAbility<Endurance>();
		var changes = new List<float>();
		endurance.ValueChanged += (stat, delta) => changes.Add(delta);
		// From 100, −30 gives 70 and reports −30. −500 clamps at 0 and reports only the −70
		// applied, 0 reports nothing, and +500 clamps at 100 and reports +100.
		endurance.Change(-30f);
		endurance.Change(-500f);
		endurance.Change(0f);
		endurance.Change(500f);
		Assert.Equal(new[] { -30f, -70f, 100f }, changes);
		Assert.Equal(100f, endurance.Value);
	}

	#endregion

	[Fact]
	public void HealthRegeneratesWhileFedAndStarvesAtZeroSatiety()
	{
		Player player = Spawn(typeof(Health), typeof(Satiety), typeof(RegenerationAbility));
		Health health = player.GetAbility<Health>();
		Satiety satiety = player.GetAbility<Satiety>();
		health.Value = 50f;
		Host.Run(4.1f);
		// Fed for 4.1 seconds, health rises from 50 to 52 while satiety falls from 100 to about
		// 98.
		Assert.Equal(52f, health.Value, 0.01f);
		Assert.Equal(98f, satiety.Value, 0.1f);
		satiety.Value = 0f;
		Host.Run(2f);
		// At zero satiety health falls instead, from 52 to 48 in two seconds.
		Assert.Equal(48f, health.Value, 0.05f);
	}
}
