using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GrowthTests : GameTest
{
	[Fact]
	public void AnAttackBreaksTheThingInReachAndAFlightContactTheThingHit()
	{
		SceneBuilder.Managers();
		var player = Hero(false, typeof(MoveAbility), typeof(AttackAbility), typeof(FlyAbility), typeof(BreakAbility));
		// One thing stands 1.5 ahead, within reach; the other stands 1.5 behind, and the player
		// backs into it.
		Breakeable front = Thing(new Vector3(0f, 0f, 1.5f)), back = Thing(new Vector3(0f, 0f, -1.5f));
		Host.Run(0.1f);
		player.GetAbility<AttackAbility>().Act();
		SceneBuilder.Joystick(0f, -1f);
		Host.Run(1f);
		Assert.Equal(0.1f, front.GetComponent<Rigidbody>().velocity.z, 3);
		// Off with its break speed and down onto the ground.
		Assert.Equal(1.6f, front.transform.position.z, 2);
		Assert.Equal(-0.5f, front.transform.position.y, 3);
		// The rear thing has a body after the player backs into it.
		Assert.NotNull(back.GetComponent<Rigidbody>());
		// After a minute the broken thing is gone.
		Host.Run(60f, 0.1f);
		Assert.False(front);
	}

	[Fact]
	public void AStrongThingBreaksOnceItsHealthIsSpentAndIsThenOnlyPushed()
	{
		SceneBuilder.Managers();
		var attack = Hero(false, typeof(AttackAbility), typeof(BreakAbility)).GetAbility<AttackAbility>();
		var thing = Thing(new Vector3(0f, 0f, 1.5f));
		// Each attack deals 10. 15 → 5 breaks nothing, 5 → −5 breaks the thing, and the third
		// attack only pushes it, leaving health at −5.
		thing.health = 15f;
		Host.Run(0.1f);
		attack.Act();
		Assert.Null(thing.GetComponent<Rigidbody>());
		attack.Act();
		var body = thing.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		attack.Act();
		Assert.Equal(0.1f, body.velocity.z, 3);
		Assert.Equal(-5f, thing.health);
	}

	[Fact]
	public void GrowingTakesTheNextStagesScaleAbilitiesStatsAndMaterial()
	{
		SceneBuilder.Managers();
		var look = new Material();
		// Stage 0 is half size with FlyAbility off. Stage 1 is 1.5 size with doubled stats and its
		// own material.
		var player = Aged(Hero(true, typeof(AgeAbility), typeof(FlyAbility), typeof(AttackAbility), typeof(Health)), Stage(0.5f, 0.5f, null, "FlyAbility"), Stage(1.5f, 2f, look));
		var age = player.GetAbility<AgeAbility>();
		Host.Run(0.1f);
		age.SetCustom(0);
		Assert.False(player.GetAbility<FlyAbility>().active);
		age.Grow();
		Assert.Equal(Vector3.one * 1.5f, player.transform.localScale);
		Assert.True(player.GetAbility<FlyAbility>().active);
		Assert.Equal(2f, player.GetAbility<AttackAbility>().damageMultiplier);
		// Doubled stats give a max health of 200.
		Assert.Equal(200f, player.GetAbility<Health>().maxValue);
		Assert.Same(look, player.GetComponentInChildren<MeshRenderer>().sharedMaterial);
		// Growing up sets the Mission_GrowUp preference to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_GrowUp"));
	}

	[Fact]
	public void GrowingPastTheLastStageWrapsToTheFirstAndGivesBackTheOwnLook()
	{
		SceneBuilder.Managers();
		var prefab = Hero(true, typeof(AgeAbility), typeof(FlyAbility), typeof(CustomizeMaterialAbility));
		var own = new Material();
		var skin = prefab.GetComponentInChildren<CustomizeMaterialAbility>();
		skin.materials = new[] { own };
		// Two stages, so two growths from stage 0 wrap back to it.
		var player = Aged(prefab, Stage(0.5f, 1f, null, "FlyAbility"), Stage(1f, 1f, new Material()));
		var age = player.GetAbility<AgeAbility>();
		// The renderer list is set on the live copy, so it points at the copy's own body mesh.
		player.GetAbility<CustomizeMaterialAbility>().renderers = new Renderer[] { player.GetComponentInChildren<MeshRenderer>() };
		Host.Run(0.1f);
		age.Grow();
		age.Grow();
		Assert.Equal(0, age.selected);
		Assert.Equal(0.5f, player.transform.localScale.x);
		Assert.False(player.GetAbility<FlyAbility>().active);
		// Back at stage 0, the own material from materials[0] replaces the stage look.
		Assert.Same(own, player.GetComponentInChildren<MeshRenderer>().sharedMaterial);
	}

	[Fact]
	public void ABornChildIsSavedAndAfterARestartComesBackAsTheParentsAlly()
	{
		var player = Family();
		player.GetAbility<MakeChildAbility>().Act();
		// A born child switches the make-child ability off.
		Assert.False(player.GetAbility<MakeChildAbility>().active);
		Restart();
		player = Family();
		var child = Object.FindObjectOfType<Bot>();
		Assert.Equal(Animal.Side.Ally, child.side);
		// After the restart, the child is the only ally the player has.
		Assert.Equal(new[] { child.GetAbility<AllyAbility>() }, player.GetAbility<GetAllysAbility>().allies);
	}

	[Fact]
	public void AChildGrowsUpInTimeAndAfterARestartStandsWhereItGrewUp()
	{
		var player = Family();
		player.GetAbility<MakeChildAbility>().Act();
		Host.Run(1.5f);
		var child = Object.FindObjectOfType<Bot>().transform;
		// With growUpTime 1, the child has grown to the 1.5 scale by 1.5 s.
		Assert.Equal(1.5f, child.localScale.x);
		Vector3 grewAt = child.position.XZ();
		Restart();
		player = Family();
		child = Object.FindObjectOfType<Bot>().transform;
		Assert.True(Vector3.Distance(grewAt, child.position.XZ()) < 0.02f);
		Assert.Equal(1.5f, child.localScale.x);
		// The grown child holds the very Age asset the parent names as its grow-up age.
		Assert.Same(player.GetAbility<ParentAbility>().growUpAge, child.GetComponentInChildren<AgeAbility>().currentAge);
		// Once it has become an ally it is no longer saved as a grown child.
		child.GetComponentInChildren<AllyAbility>().SetAlly(player);
		Restart();
		Family();
		Assert.Null(Object.FindObjectOfType<Bot>());
	}

	[Fact]
	public void OnlyTheLastChildStarvingToDeathTellsThePlayerAndNoDeadChildComesBackAfterARestart()
	{
		// Children start with 0 satiety and take 250 a second, so 100 health lasts about 0.4 s.
		// The first dies near 0.4 s and the second near 0.7 s.
		var player = Family(250f);
		var make = player.GetAbility<MakeChildAbility>();
		make.Act();
		Host.Run(0.3f);
		make.Act();
		Host.Run(0.3f);
		// At 0.6 s one child is dead but the other lives, so no message yet.
		Assert.Equal("", GameManager.Instance.infoText.text);
		Host.Run(0.3f);
		Assert.Equal("All your kids starved to death!", GameManager.Instance.infoText.text);
		// With all children dead, a new one can be made.
		Assert.True(make.active);
		// The dead children are not spawned again after a restart.
		Restart();
		Family();
		Assert.Null(Object.FindObjectOfType<Bot>());
	}

	[Fact]
	public void AtChildAgeAGhostAllyJoinsAndGoesWhenThePlayerGrows()
	{
		SceneBuilder.Managers();
		GamePrefabs.Prefabs.allies = new[] { Ally(true, Vector3.zero, typeof(AgeAbility)) };
		Age child = Stage(0.5f, 1f), ghostAge = Stage(0.7f, 1f);
		var prefab = Hero(true, typeof(AgeAbility), typeof(SummonGhostAbility));
		var summon = prefab.GetComponentInChildren<SummonGhostAbility>();
		// The child stage given to the summon is the one selected below, and selecting it brings
		// the ghost.
		summon.childPlayerAge = child;
		summon.allyGhostAge = ghostAge;
		var age = Aged(prefab, child, Stage(1f, 1f)).GetAbility<AgeAbility>();
		Host.Run(0.1f);
		age.SetCustom(0);
		var ghost = Object.FindObjectOfType<Bot>();
		Assert.Equal(Animal.Side.Ally, ghost.side);
		Assert.Equal(0.7f, ghost.transform.localScale.x);
		age.Grow();
		// Growing out of the child stage removes the ghost within a frame.
		Host.Frame(0.02f);
		Assert.False(ghost);
	}

	[Fact]
	public void StandingInTheSpawnerAfterThePressBringsAnAllyWithLevelledStats()
	{
		var player = Pack();
		var spawn = player.GetAbility<SpawnAlliesAbility>();
		Host.Run(0.1f);
		spawn.Act();
		Host.Run(10.5f);
		var ally = Object.FindObjectOfType<Bot>();
		Assert.Equal(Animal.Side.Ally, ally.side);
		// Level 2 stats are 100 + 2 × 20 = 140 health and 10 + 2 × 5 = 20 attack.
		Assert.Equal(140f, ally.GetAbility<Health>().maxValue);
		Assert.Equal(20f, ally.GetAbility<AttackAbility>().damage);
		Assert.Equal(1, player.GetAbility<SizeOfPackAbility>().spawned);
		Assert.Null(Object.FindObjectOfType<AlliesSpawner>());
	}

	[Fact]
	public void TheSpawnButtonIsOnOnlyWhileTheChargeIsFullAndThePackBelowItsLimit()
	{
		var player = Pack();
		var button = player.GetAbility<SpawnAlliesAbility>().button;
		var pack = player.GetAbility<SizeOfPackAbility>();
		Host.Run(0.1f);
		Assert.True(button.interactable);
		// A pack of one is full after one spawn.
		pack.spawned = 1;
		Host.Frame(0.02f);
		Assert.False(button.interactable);
		pack.spawned = 0;
		// A half charge keeps the button off until the charge fills during the 10.5 s run.
		player.GetAbility<SpawnAllies>().Value = 50f;
		Host.Frame(0.02f);
		Assert.False(button.interactable);
		Host.Run(10.5f);
		Assert.True(button.interactable);
	}

	[Fact]
	public void DamageSplashesBloodThatFadesButPoisonDoesNot()
	{
		SceneBuilder.Managers();
		GamePrefabs.Prefabs.useBlood = true;
		GamePrefabs.Prefabs.bloodParticles = new[] { Asset<ParticleSystem>().gameObject };
		var bot = SceneBuilder.Creature<Bot>("Bot", new Vector3(3f, 0f, 0f), Animal.Side.Enemy, false, typeof(Health), typeof(SplashBloodAbility));
		Host.Run(0.1f);
		var health = bot.GetAbility<Health>();
		// Poison damage splashes nothing; an attack splashes blood at the bot.
		health.ApplyDamage(null, "Poisoned", 1f);
		Assert.Null(Object.FindObjectOfType<ParticleSystem>());
		health.ApplyDamage(null, "attack", 1f);
		var blood = Object.FindObjectOfType<ParticleSystem>();
		Assert.Equal(bot.transform.position, blood.transform.position);
		// One hit, one splash: hiding it leaves none to find.
		blood.gameObject.SetActive(false);
		Assert.Null(Object.FindObjectOfType<ParticleSystem>());
		Host.Run(5.1f);
		// After five seconds the splash is destroyed.
		Assert.False(blood);
	}

	[Fact]
	public void DraggingTheCameraPanelTurnsTheRigAndTheCameraFollows()
	{
		var cam = Camera(out Transform rigX, out Transform rigY);
		Drag(90f, 10f);
		Host.Run(3f);
		// A 90 drag to the right turns the yaw by −90, which reads as 270.
		Assert.Equal(270f, rigX.localEulerAngles.y, 1);
		Assert.Equal(10f, rigY.localEulerAngles.x, 1);
		Assert.True(Vector3.Distance(cam.transform.position, cam.target.position) < 0.01f);
	}

	[Theory]
	[InlineData(60f, 40f)]
	[InlineData(-60f, 320f)]
	public void ThePitchStopsAtFortyDegreesEitherWay(float drag, float pitch)
	{
		Camera(out _, out Transform rigY);
		Drag(0f, drag);
		Host.Frame(0.02f);
		Assert.Equal(pitch, rigY.localEulerAngles.x, 1);
	}

	[Fact]
	public void AWallBetweenThePivotAndTheTargetHoldsTheCameraSixRadiiInFrontOfIt()
	{
		var cam = Camera(out _, out _);
		cam.useWallClip = true;
		cam.wallClipMask = 1 << 8;
		var wall = new GameObject("Wall");
		wall.layer = 8;
		wall.transform.position = new Vector3(0f, 1f, -3f);
		wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
		Host.Run(3f);
		// The wall's face is at z −2.9. The camera stops 1.8 in front of it, at −1.1, instead of
		// at the target's −4.
		Assert.Equal(-1.1f, cam.transform.position.z, 2);
	}

	[Fact]
	public void TheRecordsShowTheWalkTheKillAndTheAllyOfThePlayer()
	{
		SceneBuilder.Managers().settings.isAngryAnimal = true;
		var player = Hero(false, typeof(MoveAbility), typeof(AttackAbility));
		var prey = SceneBuilder.Creature<Bot>("Prey", new Vector3(0f, 0f, 1.5f), Animal.Side.Enemy, false, typeof(Health));
		var ally = Ally(false, new Vector3(4f, 0f, 0f));
		Host.Run(0.1f);
		prey.GetAbility<Health>().Value = 5f;
		player.GetAbility<AttackAbility>().Act();
		ally.GetAbility<AllyAbility>().SetAlly(player);
		SceneBuilder.Joystick(0f, -1f);
		Host.Run(3f);
		RecordsPanel records = UIController.Instance.recordsPanel;
		Assert.Equal("2 meters", records.distanceText.text);
		Assert.Equal("1 defeat", records.killedText.text);
		Assert.Equal("1 allies", records.spawnedText.text);
	}

	static Player Hero(bool prefab, params System.Type[] kit) => SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, prefab, kit);

	/// <summary>
	/// Allies start on the enemy side until AllyAbility makes them allies; more is appended to the
	/// kit.
	/// </summary>
	static Bot Ally(bool prefab, Vector3 at, params System.Type[] more) => SceneBuilder.Creature<Bot>("Bot", at, Animal.Side.Enemy, prefab,
		[typeof(Health), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AllyAbility), .. more]);

	static T Asset<T>() where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		Host.Asset(go);
		return go.AddComponent<T>();
	}

	static Age Stage(float scale, float stats, Material look = null, params string[] off)
	{
		var age = ScriptableObject.CreateInstance<Age>();
		age.Scale = scale;
		age.StatsMultiplier = stats;
		age.UniqueMaterial = look;
		// off names, by type name, the abilities switched off at this stage.
		age.AbilitiesTypesToDeactivate.AddRange(off);
		return age;
	}

	/// <summary>A live copy of the prefab, with a body mesh and these stages.</summary>
	static Player Aged(Player prefab, params Age[] ages)
	{
		// The body mesh goes on the prefab before copying, so the copy has a renderer whose
		// material can be checked.
		new GameObject("Body", typeof(MeshRenderer)).transform.SetParent(prefab.transform);
		prefab.GetComponentInChildren<AgeAbility>().ages = new List<Age>(ages);
		return Object.Instantiate(prefab);
	}

	static Breakeable Thing(Vector3 position)
	{
		var go = new GameObject("Thing", typeof(BoxCollider));
		go.transform.position = position;
		return go.AddComponent<Breakeable>();
	}

	/// <summary>A parent whose children grow up after a second, starving at that damage a second.</summary>
	static Player Family(float starving = 0f)
	{
		SceneBuilder.Managers();
		GamePrefabs.Prefabs.childGrowUpParticles = Asset<ParticleSystem>().gameObject;
		var child = Ally(true, Vector3.zero, typeof(ChildAbility), typeof(AgeAbility), typeof(Satiety));
		child.GetComponentInChildren<ChildAbility>().growUpTime = 1f;
		var satiety = child.GetComponentInChildren<Satiety>();
		satiety.starvingDamage = starving;
		// value is private, and starving children start with none.
		Set(satiety, "value", starving > 0f ? 0f : 100f);
		GamePrefabs.Prefabs.allies = new[] { child };
		var player = Hero(false, typeof(MakeChildAbility), typeof(GetAllysAbility), typeof(ParentAbility));
		player.GetAbility<ParentAbility>().growUpAge = Stage(1.5f, 1f);
		Host.Run(0.1f);
		return player;
	}

	/// <summary>A player that spawns allies: a pack of one at most, level 2 allies.</summary>
	Player Pack()
	{
		SceneBuilder.Managers();
		var player = Hero(false, typeof(AllyAttackAbility), typeof(AllyHealthAbility), typeof(SizeOfPackAbility), typeof(SpawnAllies), typeof(SpawnAlliesAbility));
		var spawn = player.GetAbility<SpawnAlliesAbility>();
		spawn.disableAbilityItself = false;
		spawn.spawnerPrefab = Asset<AlliesSpawner>();
		var box = spawn.spawnerPrefab.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		spawn.allyPrefab = Ally(true, Vector3.zero);
		// maxAllies is private; a single ally fills the pack.
		Set(player.GetAbility<SizeOfPackAbility>(), "maxAllies", 1);
		var health = player.GetAbility<AllyHealthAbility>();
		health.baseHealth = 100f;
		health.perLevelBonus = 20f;
		health.level = 2;
		var attack = player.GetAbility<AllyAttackAbility>();
		attack.baseAttack = 10f;
		attack.perLevelBonus = 5f;
		attack.level = 2;
		return player;
	}

	/// <summary>A player with a camera rig (pivot 1 up, camera point 4 behind), the panel and a following camera.</summary>
	static SmoothFollow Camera(out Transform rigX, out Transform rigY)
	{
		SceneBuilder.Managers();
		new GameObject("Panel", typeof(RectTransform), typeof(ControlsPanel));
		var player = Hero(false, typeof(MoveAbility), typeof(RotateCamAbility));
		var rotate = player.GetAbility<RotateCamAbility>();
		rigX = rotate.camRigX = new GameObject("RigX").transform;
		rigX.SetParent(player.transform, false);
		rigX.localPosition = Vector3.up;
		rigY = rotate.camRigY = new GameObject("RigY").transform;
		rigY.SetParent(rigX, false);
		var point = new GameObject("Point").transform;
		point.SetParent(rigY, false);
		point.localPosition = new Vector3(0f, 0f, -4f);
		var cam = new GameObject("Camera").AddComponent<SmoothFollow>();
		cam.target = point;
		// Wall checks start from the pitch rig, 1 above the player.
		cam.wallClipStartPos = rigY;
		cam.positionDamping = cam.rotationDamping = 5f;
		Host.Run(0.1f);
		return cam;
	}

	static void Drag(float x, float y)
	{
		// The drag follows a press, as a real touch does.
		ControlsPanel.Instance.OnPointerDown(new PointerEventData());
		ControlsPanel.Instance.OnDrag(new PointerEventData { delta = new Vector2(x, y) });
	}
}
